// Stand-in for the tournament/mail game server behind AppConst.SocketAddress/SocketPort. It listens
// on 127.0.0.1 and speaks the game's packets (NetworkManager.ReadPacket/WritePacket: the message
// name, then the Tournament.Protocol body). It is built into the host (it needs the game's
// messages), and its clock is the engine's, so the host's "wait" moves tournaments on.
//   Spin      the win counts for the tournament its tournamentid names (a round begins with the first
//             Spin after the last one's wait); answers ResSpin: in the round status 2 (IN_PROGRESS),
//             seconds left, pool (the sum of the wins), the ranks about the player, the top five; in
//             the wait after it status 3 (WAIT_TO_BEGIN) with the player's final rank. Unranked
//             (no win yet) is rank -1.
//   (end)     when a round's time is up, each ranked player whose place pays gets a reward mail
//             (rewardInfo {tourReward, rank}), and a connected one the new list (ResTotalMail).
//   Reward    the reward of that round was granted in the game: its mail goes (new list pushed),
//             answers ResTotalReward.
//   TotalMail answers ResTotalMail, the player's mails.   DelMail deletes one, answers ResDelMail; a
//             collected reward mail pays its round, so the player's Spins in the round's wait then get
//             the final rank with score 0 (nothing more to pay).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Data;
using LuaFramework;
using LuaFramework.Manager;
using ProtoBuf;
using Tournament.Protocol;

public sealed class GameServer : IDisposable
{
    public const int RoundSeconds = 300;
    public const int WaitSeconds = 60;

    /// <summary>The share of the pool by place (1st, 2nd, ...), as the game's tournament config pays.</summary>
    static readonly float[] sShares = { 0.3f, 0.15f, 0.15f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f };

    sealed class Round
    {
        public string Id;
        public double End;
        public bool Closed;
        public long Pool;
        public readonly List<SpinResp.Rank> Players = new List<SpinResp.Rank>();
    }

    sealed class Mail
    {
        public string Round;
        public MailInfo Info;
    }

    readonly TcpListener mListener;
    readonly Timer mTimer;
    readonly List<TcpClient> mClients = new List<TcpClient>();
    readonly Dictionary<string, Round> mRounds = new Dictionary<string, Round>();
    readonly Dictionary<string, List<Mail>> mMails = new Dictionary<string, List<Mail>>();
    readonly Dictionary<string, Stream> mOnline = new Dictionary<string, Stream>();
    readonly HashSet<string> mPaid = new HashSet<string>();
    int mCount;

    public int Port { get; }

    public GameServer()
    {
        mListener = new TcpListener(IPAddress.Loopback, 0);
        mListener.Start();
        Port = ((IPEndPoint)mListener.LocalEndpoint).Port;
        new Thread(Accept) { IsBackground = true }.Start();
        mTimer = new Timer(_ => { lock (this) Tick(); }, null, 50, 50);
    }

    /// <summary>Ends the rounds whose time is up.</summary>
    void Tick()
    {
        foreach (Round r in mRounds.Values) if (!r.Closed && Now >= r.End) Close(r);
    }

    static double Now => UnityEngine.Time.realtimeSinceStartup;

    void Accept()
    {
        try
        {
            while (true)
            {
                TcpClient client = mListener.AcceptTcpClient();
                lock (this) mClients.Add(client);
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }
        catch (Exception) { }
    }

    void Serve(TcpClient client)
    {
        try
        {
            Stream stream = client.GetStream();
            ByteBuffer packet;
            while ((packet = NetworkManager.ReadPacket(stream)) != null)
            {
                string name = packet.ReadString();
                using (var body = new MemoryStream(packet.ReadBytes())) lock (this) Handle(stream, name, body);
            }
        }
        catch (Exception) { }
    }

    void Handle(Stream stream, string name, Stream body)
    {
        Tick();
        switch (name)
        {
            case "Spin":
                Spin spin = Serializer.Deserialize<Spin>(body);
                mOnline[spin.udid] = stream;
                Send(stream, NotiConst.NET_RES_SPIN, OnSpin(spin));
                break;
            case "Reward":
                Reward reward = Serializer.Deserialize<Reward>(body);
                mOnline[reward.udid] = stream;
                MailsOf(reward.udid).RemoveAll(m => m.Round == reward.tournamentid);
                Send(stream, NotiConst.NET_RES_TOTALREWARD, new TotalRewardResp());
                SendMails(reward.udid);
                break;
            case "TotalMail":
                TotalMail total = Serializer.Deserialize<TotalMail>(body);
                mOnline[total.udid] = stream;
                SendMails(total.udid);
                break;
            case "DelMail":
                DelMail del = Serializer.Deserialize<DelMail>(body);
                foreach (Mail m in MailsOf(del.udid).Where(m => m.Info.mailId == del.mailId)) mPaid.Add(m.Round + " " + del.udid);
                MailsOf(del.udid).RemoveAll(m => m.Info.mailId == del.mailId);
                Send(stream, NotiConst.NET_RES_DelMail, new DelMailResp());
                break;
        }
    }

    SpinResp OnSpin(Spin spin)
    {
        double now = Now;
        Round round;
        if (!mRounds.TryGetValue(spin.tournamentid, out round) || now >= round.End + WaitSeconds)
        {
            round = new Round { Id = spin.tournamentid + "#" + ++mCount, End = now + RoundSeconds };
            mRounds[spin.tournamentid] = round;
        }
        bool running = now < round.End;
        SpinResp.Rank me = round.Players.Find(p => p.udid == spin.udid);
        if (running)
        {
            if (me == null)
            {
                me = new SpinResp.Rank { udid = spin.udid, facebookId = spin.facebookId ?? string.Empty };
                round.Players.Add(me);
            }
            me.score += spin.win;
            round.Pool += spin.win;
        }
        List<SpinResp.Rank> ranked = Rank(round);
        var resp = new SpinResp
        {
            tournamentid = round.Id,
            errorCode = 1,
            statusCode = (int)(running ? TournamentStatus.IN_PROGRESS : TournamentStatus.WAIT_TO_BEGIN),
            left_time = (int)Math.Ceiling(running ? round.End - now : round.End + WaitSeconds - now),
            pool = round.Pool,
        };
        int at = ranked.FindIndex(p => p.udid == spin.udid);
        if (at < 0) resp.ranks.Add(new SpinResp.Rank { udid = spin.udid, facebookId = spin.facebookId ?? string.Empty, rank = -1, score = me == null ? 0 : me.score });
        else if (running) resp.ranks.AddRange(ranked.Skip(Math.Max(0, at - 1)).Take(at == 0 ? 2 : 3));
        else resp.ranks.Add(mPaid.Contains(round.Id + " " + spin.udid) ? new SpinResp.Rank { udid = spin.udid, facebookId = ranked[at].facebookId, rank = ranked[at].rank } : ranked[at]);
        resp.topRanks.AddRange(ranked.Take(5));
        return resp;
    }

    /// <summary>The players with a score, best first, numbered from 1.</summary>
    static List<SpinResp.Rank> Rank(Round round)
    {
        List<SpinResp.Rank> ranked = round.Players.Where(p => p.score > 0).OrderByDescending(p => p.score).ToList();
        for (int i = 0; i < ranked.Count; i++) ranked[i].rank = i + 1;
        return ranked;
    }

    void Close(Round round)
    {
        round.Closed = true;
        foreach (SpinResp.Rank p in Rank(round))
        {
            long reward = p.rank <= sShares.Length ? (long)(round.Pool * sShares[p.rank - 1]) : 0;
            if (reward <= 0) continue;
            MailsOf(p.udid).Add(new Mail
            {
                Round = round.Id,
                Info = new MailInfo
                {
                    mailId = "mail" + ++mCount,
                    type = (int)UIMailboxCell.MailType.MAIL_TYPE_TOURNAMENT,
                    content = "You took the {0} place in the tournament. Here is your reward!",
                    rewardInfo = "{\"tourReward\":\"" + reward + "\",\"rank\":" + p.rank + "}",
                },
            });
            SendMails(p.udid);
        }
    }

    List<Mail> MailsOf(string udid)
    {
        List<Mail> mails;
        if (!mMails.TryGetValue(udid, out mails)) mMails[udid] = mails = new List<Mail>();
        return mails;
    }

    void SendMails(string udid)
    {
        Stream stream;
        if (!mOnline.TryGetValue(udid, out stream)) return;
        var resp = new TotalMailResp();
        resp.mails.AddRange(MailsOf(udid).Select(m => m.Info));
        Send(stream, NotiConst.NET_RES_TOTALMAIL, resp);
    }

    void Send(Stream stream, string name, object message)
    {
        try
        {
            NetworkManager.WritePacket(stream, name, message);
        }
        catch (Exception) { }
    }

    public void Dispose()
    {
        mTimer.Dispose();
        mListener.Stop();
        lock (this) foreach (TcpClient client in mClients) client.Close();
    }
}
