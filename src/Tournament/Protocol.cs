/*
 * Declares the protobuf-net contracts of the tournament and mail exchanges: requests (Spin,
 * Reward, TotalMail, DelMail) paired with their answers (SpinResp, TotalRewardResp, TotalMailResp,
 * DelMailResp), plus the mail entry and the mail type enum. The ProtoMember numbers, not the field
 * names, identify fields in the encoded bytes, so they must stay as they are for both sides to
 * agree.
 */
using System.Collections.Generic;
using ProtoBuf;

// The game server's messages (protobuf bodies of the socket packets).
namespace Tournament.Protocol
{
    [ProtoContract]
    public class Spin
    {
        [ProtoMember(1)] public string tournamentid;
        [ProtoMember(2)] public string udid;
        [ProtoMember(3)] public string facebookId;
        [ProtoMember(4)] public long win;
    }

    [ProtoContract]
    public class SpinResp
    {
        [ProtoContract]
        public class Rank
        {
            /// <summary>
            /// Initialised to empty strings, so a rank whose message leaves an id out reads as
            /// empty rather than null.
            /// </summary>
            [ProtoMember(1)] public string udid = string.Empty;
            [ProtoMember(2)] public string facebookId = string.Empty;
            [ProtoMember(3)] public long rank;
            [ProtoMember(4)] public long score;
        }

        [ProtoMember(1)] public string tournamentid;
        [ProtoMember(2)] public int errorCode;
        [ProtoMember(3)] public int statusCode;
        [ProtoMember(4)] public int left_time;
        [ProtoMember(5)] public long pool;
        /// <summary>
        /// Both lists start empty, so an answer that carries no ranks still yields empty lists
        /// rather than null.
        /// </summary>
        [ProtoMember(6)] public List<Rank> ranks = new List<Rank>();
        [ProtoMember(7)] public List<Rank> topRanks = new List<Rank>();
    }

    [ProtoContract]
    public class Reward
    {
        [ProtoMember(1)] public string udid;
        [ProtoMember(2)] public string tournamentid;
    }

    /// <summary>
    /// No members, so it encodes to an empty body.
    /// </summary>
    [ProtoContract]
    public class TotalRewardResp
    {
    }

    [ProtoContract]
    public class MailInfo
    {
        [ProtoMember(1)] public string mailId;
        [ProtoMember(2)] public int type;
        [ProtoMember(3)] public string content;
        [ProtoMember(4)] public string rewardInfo;
    }

    [ProtoContract]
    public class TotalMail
    {
        [ProtoMember(1)] public string udid;
    }

    [ProtoContract]
    public class TotalMailResp
    {
        [ProtoMember(1)] public List<MailInfo> mails = new List<MailInfo>();
    }

    [ProtoContract]
    public class DelMail
    {
        [ProtoMember(1)] public string mailId;
        [ProtoMember(2)] public string udid;
        [ProtoMember(3)] public int type;
    }

    [ProtoContract]
    public class DelMailResp
    {
    }
}

namespace Tournament.SubCommand
{
    /// <summary>What a mail carries.</summary>
    public enum MailType
    {
        /// <summary>
        /// Set explicitly to 1, so no member of this enum has the value 0.
        /// </summary>
        GOLD = 1,
    }
}
