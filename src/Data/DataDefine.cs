/*
 * Shared enums for slot machine data: daily mission kinds, symbol and bonus types, reel movement,
 * lock and offset modes, value categories, plus unlock, skip and tournament states.
 */
namespace Data
{
    #region SlotMachine

    public enum DailyMissionType
    {
        /// <summary>
        /// These explicit values 1–7 are what Test2 casts to int when it reports mission progress
        /// to the Lua DailyMissionManager.
        /// </summary>
        GetDailyBonus = 1,
        GetHourBonus = 2,
        PlayDifferentLevel = 3,
        GetBigWin = 4,
        Spin = 5,
        TournamentRank = 6,
        Buy = 7,
    }

    public enum SymbolType
    {
        NONE,
        /// <summary>
        /// NORMAL is an alias of NONE (both 0), so a normal symbol compares equal to NONE.
        /// </summary>
        NORMAL = NONE,
        WILD,          //万能
        WILDRESPIN,    //万能Respin
        WILDBONUS,
        WILDLOCK,      //万能锁住
        WILDLOCKRESPIN,//万能锁住Respin
    }

    public enum CompareType
    {
        ORDER,   //判断顺序
        UNORDER, //判断非顺序
        CONTAIN,
        ORDERLINE
    }


    public enum ComboLevel
    {
        Prime,
        Middle,
        Height

    }

    public enum MoveDirection
    {
        NONE,
        DOWN,
        UP,
        ALL,
        JUMP
    }
    public enum LockType
    {
        NONE,
        SINGLE,
        MULTI,
    }

    public enum RollType
    {
        NORMAL,
        MOVE
    }

    public enum OffsetType
    {
        NONE,
        MOVE,
        JUMP
    }
    public enum BonusType
    {
        DISH,
        WHEEL,
        SELFROLL,
        PICK,
        /// <summary>
        /// LOWEST and Multiple share PICK's value, so the three cannot be told apart at run time
        /// and ToString may print any of their names.
        /// </summary>
        LOWEST = PICK,
        Multiple = PICK,
    }
    #region Match

    public enum ValueType
    {
        BET,
        /// <summary>
        /// BASE is an alias of BET, so both are 0.
        /// </summary>
        BASE = BET,
        RESPIN,
        BONUS,
    }

    #endregion

    #endregion

    public enum SkipType
    {
        RATEUS,
        STORE,
        SALES,
        PLATFORM,
        OURGAMES,
    }

    public enum UnLockType
    {
        NormalLevel,
        VipLevel,
        ALL,
    }


    public enum SpecialType
    {
        NORMAL,
        WILD,
        SCATTER,
    }

    public enum TournamentStatus
    {
        /// <summary>
        /// Numbering starts at 1, so default(TournamentStatus), which is 0, matches no named
        /// status.
        /// </summary>
        NONE = 1,
        IN_PROGRESS = 2,
        WAIT_TO_BEGIN = 3,
    }
}
