using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using LuaFramework;
using LuaFramework.Manager;
using ProtoBuf;
using Tournament.Protocol;
using UnityEngine;
using Xunit;

public class NetworkTests
{
    sealed class Recorder : IView
    {
        /// <summary>
        /// Messages are kept in arrival order, so an index into a name's bodies is its order of
        /// dispatch.
        /// </summary>
        public readonly List<IMessage> Got = new List<IMessage>();
        public readonly List<int> Threads = new List<int>();

        public void OnMessage(IMessage message)
        {
            Got.Add(message);
            Threads.Add(System.Threading.Thread.CurrentThread.ManagedThreadId);
        }

        public List<T> Bodies<T>(string name)
        {
            // This keeps only bodies of the given message name and casts each one. A body of
            // another type throws InvalidCastException.
            return Got.Where(m => m.Name == name).Select(m => (T)m.Body).ToList();
        }
    }

    static NetworkManager Net => AppFacade.Instance.GetManager<NetworkManager>(ManagerName.Network);
    static string Me => PlayerInfoManager.Instance.PlayerInfo.Udid;
    static long Gold => PlayerInfoManager.Instance.PlayerInfo.Gold;

    static Recorder StartInLobby(params string[] names)
    {
        GameRun.Start(GameRun.NewData());
        Assert.True(GameRun.RunToLobby(), string.Join("\n", GameRun.Log));
        var rec = new Recorder();
        // The recorder is registered only after the lobby is reached, so it sees nothing sent
        // during startup.
        AppFacade.Instance.Controller.RegisterViewCommand(rec, names);
        return rec;
    }

    static void Spin(string tournament, long win)
    {
        Net.SendMessage(new Spin { tournamentid = tournament, udid = Me, facebookId = string.Empty, win = win });
    }

    static T Request<T>(string name, object message, int port)
    {
        // The reply is read as one packet: a name string, which is skipped, then the protobuf
        // bytes of the body. Disposing the client closes the connection after each call.
        using (var client = new TcpClient("127.0.0.1", port))
        {
            NetworkManager.WritePacket(client.GetStream(), name, message);
            ByteBuffer reply = NetworkManager.ReadPacket(client.GetStream());
            reply.ReadString();
            return Serializer.Deserialize<T>(new MemoryStream(reply.ReadBytes()));
        }
    }

    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        // The path is passed as the failure message, so a missing object names itself.
        Assert.True(go != null, path);
        go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Run(1f);
    }

    static List<UIMailboxCell> Cells()
    {
        Transform table = GameObject.Find("GUI/Camera/UI_Mailbox/content/mail/OWTableView/view/table").transform;
        // Only active children of the mail table count as shown cells.
        return Enumerable.Range(0, table.childCount).Select(i => table.GetChild(i).GetComponent<UIMailboxCell>()).Where(c => c.gameObject.activeSelf).ToList();
    }

    [Fact]
    public void SpinsRankThePlayerAndTheEndedTournamentIsRewardedOnce()
    {
        Recorder rec = StartInLobby("ResSpin", "ResTotalReward");
        // The spins are sent only once the connection is up.
        Assert.True(Engine.RunUntil(() => Util.NetAvailable, 20f));

        // The rank is traced through the spins. The player's 400 gives rank 1 with 400 points. The
        // other player's 600 then leads, and the player's 100 brings them to 400 + 100 = 500, rank
        // 2. The pool is the sum of the wins: 400 + 600 + 100 = 1100.
        Spin("low", 400);
        Assert.True(Engine.RunUntil(() => rec.Got.Count == 1, 20f));
        Request<SpinResp>("Spin", new Spin { tournamentid = "low", udid = "other-player", win = 600 }, GameRun.GameServer.Port);
        Spin("low", 100);
        Assert.True(Engine.RunUntil(() => rec.Got.Count == 2, 20f));

        SpinResp first = rec.Bodies<SpinResp>("ResSpin")[0], second = rec.Bodies<SpinResp>("ResSpin")[1];
        Assert.Equal(new long[] { 1, 400 }, new[] { first.ranks.Single().rank, first.ranks.Single().score });
        Assert.Equal(1, second.errorCode);
        Assert.Equal(2, second.statusCode);
        Assert.Equal(1100, second.pool);
        Assert.InRange(second.left_time, 1, GameServer.RoundSeconds);
        Assert.Equal(new[] { "other-player:1:600", Me + ":2:500" }, second.ranks.Select(r => r.udid + ":" + r.rank + ":" + r.score));
        Assert.Equal(new[] { "other-player", Me }, second.topRanks.Select(r => r.udid));

        // The round ends: the reward mail comes, and a spin now gets the final rank, not counted.
        Engine.Run(GameServer.RoundSeconds);
        // The reward of 165 is 15% of the 1100 pool, for rank 2.
        Assert.True(Engine.RunUntil(() => DataManager.Instance.GetMailInfos().Count == 1, 20f));
        Assert.Equal("{\"tourReward\":\"165\",\"rank\":2}", DataManager.Instance.GetMailInfos()[0].rewardInfo);
        // The spin after the round ends adds nothing. The pool stays 1100, the score stays 500 and
        // the tournament id is unchanged.
        Spin("low", 50);
        Assert.True(Engine.RunUntil(() => rec.Got.Count == 3, 20f));
        SpinResp ended = rec.Bodies<SpinResp>("ResSpin")[2];
        Assert.Equal(3, ended.statusCode);
        Assert.Equal(1100, ended.pool);
        Assert.Equal(second.tournamentid, ended.tournamentid);
        Assert.Equal(Me + ":2:500", ended.ranks.Select(r => r.udid + ":" + r.rank + ":" + r.score).Single());
        // This id is the tournament the reward view pays for.
        PlayerInfoManager.Instance.PlayerInfo._gateInfo.RewardTournamentID = ended.tournamentid;

        // The reward view grants the place's share once and tells the server, which drops the mail.
        var view = new GameObject("reward");
        // The components are added while the object is inactive, so their label fields are wired
        // before it is enabled.
        view.SetActive(false);
        UIRankReward reward = view.AddComponent<UIRankReward>();
        reward.mObjNextIn = new GameObject("next");
        reward.mObjNoRank = new GameObject("norank");
        reward.mObjWin = new GameObject("win");
        reward.mLabLast = reward.mObjNextIn.AddComponent<UILabel>();
        reward.mLabDownTimer = view.AddComponent<UILabel>();
        reward.mLabReward = reward.mObjWin.AddComponent<UILabel>();
        reward.mLabWinRank = reward.mObjNoRank.AddComponent<UILabel>();
        view.SetActive(true);
        long gold = Gold;
        // RefreshUI is called twice on the same result, but gold rises by 165 only once.
        reward.RefreshUI(ended);
        reward.RefreshUI(ended);
        Assert.Equal(gold + 165, Gold);
        // The view reports the payment, and the server answers with ResTotalReward and removes the
        // mail.
        Assert.True(Engine.RunUntil(() => rec.Got.Any(m => m.Name == "ResTotalReward") && DataManager.Instance.GetMailInfos().Count == 0, 20f));

        // A reward mail collected in the lobby pays the round: a spin in its wait shows nothing more to pay.
        int port = GameRun.GameServer.Port;
        // The other player's own mail is read and deleted through separate connections. Their next
        // spin then reports rank 1 with a score of 0.
        MailInfo mail = Request<TotalMailResp>("TotalMail", new TotalMail { udid = "other-player" }, port).mails.Single();
        Request<DelMailResp>("DelMail", new DelMail { mailId = mail.mailId, udid = "other-player" }, port);
        SpinResp.Rank paid = Request<SpinResp>("Spin", new Spin { tournamentid = "low", udid = "other-player" }, port).ranks.Single();
        Assert.Equal(new long[] { 1, 0 }, new[] { paid.rank, paid.score });
    }

    [Fact]
    public void MailboxListsRewardMailsAndCollectDeletesThemOnTheServer()
    {
        StartInLobby();
        Assert.True(Engine.RunUntil(() => Util.NetAvailable, 20f));
        // The two tournaments each have one player. Each mail pays 30% of its pool: 1000 gives 300
        // and 2000 gives 600.
        Spin("low", 1000);
        Spin("high", 2000);
        Engine.Run(GameServer.RoundSeconds);
        Assert.True(Engine.RunUntil(() => DataManager.Instance.GetMailInfos().Count == 2, 20f));

        Click("GUI/Camera/UI_Center/mail");
        List<UIMailboxCell> cells = Cells();
        Assert.Equal(new[] { "300", "600" }, cells.Select(c => c.coinsLabel.text));
        Assert.Contains("[00fffc]1st[-]", cells[0].descLabel.text);

        long gold = Gold;
        // Collecting one cell pays 300 at once. The server's mail list drops to one only after the
        // delete reaches it.
        cells[0].collectBtn.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Run(1f);
        Assert.Equal(gold + 300, Gold);
        Assert.True(Engine.RunUntil(() => Request<TotalMailResp>("TotalMail", new TotalMail { udid = Me }, GameRun.GameServer.Port).mails.Count == 1, 20f));

        Click("GUI/Camera/UI_Mailbox/content/inbox_collectallbutton_normal");
        // Collecting all pays the remaining 600, for a total of 300 + 600 = 900. It empties the
        // local list, shows the gray empty state, and clears the server's list.
        Assert.Equal(gold + 900, Gold);
        Assert.Empty(DataManager.Instance.GetMailInfos());
        Assert.True(GameObject.Find("GUI/Camera/UI_Mailbox/content/inbox_gray") != null);
        Assert.True(Engine.RunUntil(() => Request<TotalMailResp>("TotalMail", new TotalMail { udid = Me }, GameRun.GameServer.Port).mails.Count == 0, 20f));
    }

    [Fact]
    public void MailboxShowsTheRewardOfACodeMail()
    {
        StartInLobby();
        Assert.True(Engine.RunUntil(() => Util.NetAvailable, 20f));
        Engine.Run(1f);
        // The mail is added only to the local list. Its coins label is read from the tourReward in
        // rewardInfo.
        DataManager.Instance.GetMailInfos().Add(new MailInfo { mailId = "code1", type = 2, content = "A gift", rewardInfo = "{\"tourReward\":\"50\",\"rank\":0}" });
        Click("GUI/Camera/UI_Center/mail");
        Assert.Equal("50", Cells().Single().coinsLabel.text);
    }

    static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    static void SpinInMachine()
    {
        GameObject spin = GameObject.Find("GUI/Camera/UI_Section/bottom/spin");
        // The spin button is pressed and released after 0.1 s. The 5 s run lets the reels stop and
        // any payout finish.
        spin.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        Engine.Run(0.1f);
        spin.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        Engine.Run(5f);
    }

    [Fact]
    public void SpinsInAMachineFillTheTournamentPanelAndTheEndedRoundPaysTheRankOnce()
    {
        const string Panel = "GUI/Camera/UI_Section/top/UITournament(Clone)/panel/";
        GameRun.EnterLobby(GameRun.NewData());
        Assert.True(Engine.RunUntil(() => Util.NetAvailable, 20f));
        Click("GUI/Camera/UI_Center/machines/view/table/UI_Center_Cell_1(Clone)/machine");
        Assert.True(Engine.RunUntil(() => GameObject.Find("GUI/Camera/UI_Section/bottom/spin") != null, 30f));
        foreach (Data.Wheel wheel in DataManager.Instance.GetSection().wheels.wheelList)
        {
            // Every reel is weighted only to its first symbol, so each spin lands on the same
            // winning board.
            wheel.weightBase = wheel.symbolList.Select((symbol, i) => i == 0 ? 1 : 0).ToList();
        }

        // Each spin wins 200 at a bet of 100.
        SpinInMachine();
        Click(Panel + "rank/prizeBtn");
        // The pool is 200, from this player's one win of 200. The prize row for ranks 2 to 3 shows
        // 30, which is 15% of 200.
        Assert.Equal(new[] { "200", "1st", "PTS: 200", "#2~3", "30" }, new[] { "pool", "mRankList[0]/mLabRank", "mRankList[0]/mLabScore", "prize/mPrizeObjDict[1]/Label3", "prize/mPrizeObjDict[1]/Label1" }.Select(p => Text(Panel + "rank/" + p)));
        Assert.Equal("1st", Text("GUI/Camera/UI_Section/top/tour/rank"));
        Assert.StartsWith("04:5", Text(Panel + "rank/time"));

        // The round ends in the machine (its mail comes); the next spins get the final rank: 30% of the pool, once.
        Engine.Run(GameServer.RoundSeconds);
        Assert.True(Engine.RunUntil(() => DataManager.Instance.GetMailInfos().Count == 1, 20f));
        long gold = Gold;
        SpinInMachine();
        // The next spin costs 100, wins 200, and adds the final reward of 60, which is 30% of the
        // 200 pool.
        Assert.Equal(gold - 100 + 200 + 60, Gold);
        Assert.Equal("60", Text(Panel + "reward/win/reward"));
        Assert.Equal("60", Text("GUI/Camera/UI_Dialog/content/coins"));
        SpinInMachine();
        // The second spin adds only its net 100, so the reward of 60 is counted once across both
        // spins.
        Assert.Equal(gold + 2 * (200 - 100) + 60, Gold);
        Assert.True(Engine.RunUntil(() => DataManager.Instance.GetMailInfos().Count == 0, 20f));
        // Neither exceptions nor errors may appear in the log during the whole flow.
        Assert.DoesNotContain(GameRun.Log, l => l.StartsWith("Exception") || l.StartsWith("Error"));
    }

    [Fact]
    public void PacketsAreFramedAndRepliesDispatchedWholeOnTheMainThread()
    {
        // Port 0 lets the system choose a free port. The game is then pointed at it after Start
        // but before the run, so its connection reaches this listener.
        var listener = new TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        GameRun.Start(GameRun.NewData());
        AppConst.SocketPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
        Assert.True(GameRun.RunToLobby(), string.Join("\n", GameRun.Log));
        var rec = new Recorder();
        AppFacade.Instance.Controller.RegisterViewCommand(rec, new[] { "DispatchMessage", "ResSpin", "ResTotalMail" });
        Assert.True(Engine.RunUntil(() => Util.NetAvailable, 20f));

        using (TcpClient server = listener.AcceptTcpClient())
        {
            // The first request: a big-endian length, then the name and the protobuf body.
            Stream stream = server.GetStream();
            byte[] head = new byte[4];
            stream.ReadExactly(head);
            // The four header bytes form a big-endian length. For example, 00 00 01 02 gives 258.
            byte[] body = new byte[head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]];
            stream.ReadExactly(body);
            var request = new ByteBuffer(body);
            Assert.Equal("TotalMail", request.ReadString());
            Assert.Equal(Me, Serializer.Deserialize<TotalMail>(new MemoryStream(request.ReadBytes())).udid);

            var mails = new TotalMailResp();
            mails.mails.Add(new MailInfo { mailId = "m1", type = 1, content = "{0}", rewardInfo = "{\"tourReward\":\"70\",\"rank\":4}" });
            var packets = new MemoryStream();
            NetworkManager.WritePacket(packets, "ResTotalMail", mails);
            NetworkManager.WritePacket(packets, "ResSpin", new SpinResp { tournamentid = "a", pool = 1 });
            NetworkManager.WritePacket(packets, "ResSpin", new SpinResp { tournamentid = "b", pool = 2 });
            byte[] all = packets.ToArray();
            // Holding back the last 3 bytes leaves the final ResSpin packet incomplete. Only the
            // packet before it may be dispatched until those bytes are sent.
            int split = all.Length - 3;
            stream.Write(all, 0, split);
            // This waits at most 1 s and asserts nothing itself. The assertion on the next line
            // checks that exactly one ResSpin has arrived.
            Engine.RunUntil(() => rec.Got.Count(m => m.Name == "ResSpin") == 1, 1f);
            Assert.Single(rec.Bodies<SpinResp>("ResSpin"));
            stream.Write(all, split, 3);
            Assert.True(Engine.RunUntil(() => rec.Got.Count(m => m.Name == "ResSpin") == 2, 20f));
        }
        // Disposing the accepted client closes the server side, which must take the network down.
        Assert.True(Engine.RunUntil(() => !Util.NetAvailable, 20f));

        Assert.Equal(new[] { "a", "b" }, rec.Bodies<SpinResp>("ResSpin").Select(r => r.tournamentid));
        Assert.Equal("m1", DataManager.Instance.GetMailInfos().Single().mailId);
        // Every dispatch ran on the thread that runs the engine's frames, which is this test's
        // thread.
        Assert.All(rec.Threads, id => Assert.Equal(System.Threading.Thread.CurrentThread.ManagedThreadId, id));
        Assert.Equal(Protocal.Disconnect, rec.Bodies<object>("DispatchMessage").Last());

        // With the connection down, a mail is not collected.
        long gold = Gold;
        // Both gold and the mail must stay unchanged, and the dialog shows the network message.
        Engine.Run(2f);
        Click("GUI/Camera/UI_Center/mail");
        Cells()[0].collectBtn.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        Engine.Run(1f);
        Assert.Equal(gold, Gold);
        Assert.Single(DataManager.Instance.GetMailInfos());
        Assert.Equal("Please check your network and try again", GameObject.Find("GUI/Camera/UI_Common_Dialog/content/text").GetComponent<UILabel>().text);

        // A server that cannot be reached ends the connection as an exception.
        listener.Stop();
        // With the listener stopped, the connect attempt fails. The last dispatched message must
        // then be Protocal.Exception.
        Net.SendConnect();
        Assert.True(Engine.RunUntil(() => rec.Bodies<object>("DispatchMessage").Last().Equals(Protocal.Exception), 20f));
    }

    [Fact]
    public void BigEndianFloatHasItsBytesSwapped()
    {
        // The bits of 1.5f are 0x3FC00000. On a little-endian host, GetBytes of the swapped value
        // therefore yields 3F C0 00 00 in that order.
        Assert.Equal(new byte[] { 0x3F, 0xC0, 0, 0 }, System.BitConverter.GetBytes(Converter.GetBigEndian(1.5f)));
    }
}
