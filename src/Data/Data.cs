/*
 * Defines the serializable data shapes used around spins: generated, analysed and visible spin
 * results, level configuration, pay-line and bonus results, server response wrappers, and store,
 * tournament and user entries. Every class here holds only public fields and has no methods, so
 * all behaviour lives in the code that fills and reads them. Section is the hub of level
 * configuration, nesting Wheels, PayLine, PayTable, Symbol, Bonus and effect settings. Record
 * groups one GenerateRecord, one AnalyseRecord and three VisibleRecord instances. Each class is
 * marked Serializable so Unity's serializer includes its public fields, and list fields start as
 * empty lists rather than null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Data {
    //转轮表现结果
    [Serializable]
    public class Record
    {
        /// <summary>
        /// Created eagerly so a new Record never starts with a null part; the generation data, the
        /// analysis and the visible snapshots are separate objects.
        /// </summary>
        public GenerateRecord generateRecord = new GenerateRecord();
        public AnalyseRecord analyseRecord = new AnalyseRecord();
        /// <summary>
        /// currRecord, nextRecord and lastRecord share the VisibleRecord type, and nothing in
        /// Record copies one into another, so any rotation between them is done by the code that
        /// uses Record.
        /// </summary>
        public VisibleRecord currRecord = new VisibleRecord();
        public VisibleRecord nextRecord = new VisibleRecord();
        public VisibleRecord lastRecord = new VisibleRecord();
    }

    //真实的解析结果
    [Serializable]
    public class AnalyseRecord
    {
        //是否中奖
        public bool isMatch;
        //压注的总奖励
        public long totalBetPays;
        //免费转大轮次数
        public int freespinTimes;        
        //是否大转轮中Respin(红利盘和免费转特殊Respin)
        public bool isRespinWin;
        //是否有红利盘
        public bool isBonus;
        //红利玩法种类
        public BonusType bonusType;
        //红利盘压注
        public int bonusBet;
        //是否有赔率
        public bool isPaytable;
        //赔付线(用于展示压注金额,Symbol动画表现,连线表现等)
        public List<HitInfo> hitInfoList = new List<HitInfo>();
        //连线中奖的赔付组合(用于连线表现)
        public List<ComboInfo> comboInfoList = new List<ComboInfo>();
        //闪烁的图片(用于Symbol动画表现)
        public List<int> flashList = new List<int>();
        //锁定列的Id(用于Lock bonus)
        public List<int> lockIdList = new List<int>();
        //锁定列的值(用于Lock bonus)
        public List<int> lockValList = new List<int>();
    }    
    
    //生成转轮记录
    [Serializable]
    public class GenerateRecord
    {
        public int ret;
        public int freespinIdx;
        /// <summary>
        /// isGiveFreespin, isChoose, isInheritor, isFreespin and isInvalid are independent flags;
        /// nothing here stops any combination of them from being set together.
        /// </summary>
        public bool isGiveFreespin;
        public bool isChoose;
        public bool isInheritor;
        public bool isFreespin;
        public bool isInvalid;
        /// <summary>
        /// Uses the same OffsetType enum as Section.offsetType and carries it with the generated
        /// spin.
        /// </summary>
        public OffsetType offsetType;
        /// <summary>
        /// randomList and originList have the same names and element type as the lists in
        /// VisibleRecord; both start empty.
        /// </summary>
        public List<int> randomList = new List<int>();
        public List<int> originList = new List<int>();
    }

    //可视的解析结果
    [Serializable]
    public class VisibleRecord
    {        
        //奖励
        public long totalPays;
        //freespin次数
        public int freespinTimes;
        //是否大转轮中Respin(红利盘和免费转特殊Respin)
        public bool isRespinWin;
        //是否中奖
        public bool isMatch;
        //是否有红利盘
        public bool isBonus;
        //红利玩法种类
        public BonusType bonusType;
        //红利盘压注
        public int bonusBet;
        //红利关卡
        public Bonus bonus;
        //是否有赔率
        public bool isPaytable;
        //随机轮盘
        public List<int> randomList = new List<int>();
        //原轮盘
        public List<int> originList = new List<int>();
        //锁定列的Id
        public List<int> lockIdList = new List<int>();
        //锁定列的值
        public List<int> lockValList = new List<int>();
        //包含symbol信息的赔付线
        public List<HitInfo> hitInfoList = new List<HitInfo>();
        //有连线的赔付组合
        public List<ComboInfo> comboInfoList = new List<ComboInfo>();
        //闪烁的图片(用于Symbol动画表现)
        public List<int> flashList = new List<int>();
    }

    //拉取Spin数据的结果
    [Serializable]
    public class ResponseSpin
    {
        /// <summary>
        /// Wrapper with a single string field; serializers that match fields by name, such as
        /// Unity's JsonUtility, fill it only when the source key is exactly spin, so renaming the
        /// field stops it from being read.
        /// </summary>
        public string spin;
    }

    //拉取Reward数据的结果
    [Serializable]
    public class ResponseReward
    {
        /// <summary>
        /// Same single-string wrapper pattern as ResponseSpin; the field name is the key a
        /// name-matching serializer looks for.
        /// </summary>
        public string reward;
    }

    //拉取DelReward数据的结果
    [Serializable]
    public class ResponseDelReward
    {
        /// <summary>
        /// Same single-string wrapper pattern; the key read is delReward.
        /// </summary>
        public string delReward;
    }

    //拉取TotalPublicReward数据的结果
    [Serializable]
    public class ResponseTotalReward
    {
        /// <summary>
        /// Same single-string wrapper pattern; the key read is totalReward.
        /// </summary>
        public string totalReward;
    }

    //拉取TotalMail数据的结果
    [Serializable]
    public class ResponseTotalMail
    {
        /// <summary>
        /// Same single-string wrapper pattern; the key read is totalMail.
        /// </summary>
        public string totalMail;
    }

    //拉取DelMail数据的结果
    [Serializable]
    public class ResponseDelMail
    {
        /// <summary>
        /// Same single-string wrapper pattern; the key read is delMail.
        /// </summary>
        public string delMail;
    }

    //公告信息
    [Serializable]
    public class RewardInfo
    {
        /// <summary>
        /// Pairs a reward text with a single rank, whereas RankReward describes rank ranges with
        /// beginRank and endRank.
        /// </summary>
        public string tourReward;
        public int rank;
    }

    //单轮阻拦条件
    [Serializable]
    public class RollWheel
    {
        /// <summary>
        /// Section.rollWheelList holds these; nothing here ties the length of that list to
        /// Section.wheelNum.
        /// </summary>
        public RollType rollType;
        public float delayTime;
    }

    //屏幕特效
    [Serializable]
    public class ScreenEffect
    {
        /// <summary>
        /// Three effect names stored as strings, one for each tier: little, big and special.
        /// </summary>
        public string little;
        public string big;
        public string special;
    }

    //关卡
    [Serializable]
    public class Section
    {
        //关卡Id
        public int id;
        //关卡名称
        public string name;
        //关卡类型
        public string slotType;
        //轮子数量
        public int wheelNum;
        //大转盘表现大小
        public bool useBigPlane;
        //轮子阻拦条件
        public List<RollWheel> rollWheelList = new List<RollWheel>();
        //转轮设置
        public Wheels wheels;
        //关卡场景
        public string scenePrefab;
        //转动轮子音效
        public List<string> runWheelMusic = new List<string>();
        //关卡背景音乐
        public string bgMusic;
        //结算赔率
        public List<SpinRate> requireWins = new List<SpinRate>();
        //赔率表
        public List<PayTable> paytables = new List<PayTable>();
        //连续spin的时间间隔
        public float spinGapTime;
        //基础投注
        public List<long> bets = new List<long>();
        //赔付线路
        public List<PayLine> payLines = new List<PayLine>();
        //赔付条件
        public ExtractRule extractRule;
        //Symbol列表
        public List<Symbol> symbols = new List<Symbol>();

        //调整轮盘配置的全局文件
        public string sectionPath;

        //转轮背景
        public string wheelBg;
        //大赢标准
        public int bigWin;
        //超大赢标准
        public int magWin;
        //respin停留的时长
        public float respinTime;

        //是否是红利轮盘
        public bool isBonusWheel;

        //不中Freespin压注
        public List<int> bonusWeight = new List<int>();
        //转轮滚动时间
        public List<float> rollTime = new List<float>();
        //滚出窗口位置
        public float offset;
        //被修改的轮盘
        public List<int> modifyList = new List<int>();

        //边框特效
        public MarginEffect marginEffect;
        //屏幕特效
        public ScreenEffect screenEffect;
        //赔付条件灯光表现
        public List<Combo> combos = new List<Combo>();
        //边角闪烁灯光
        public LightEffect lightEffect;
        //红利盘
        public List<Bonus> bonus = new List<Bonus>();
        //特殊轮盘
        public List<Special> specials = new List<Special>();
        //不完整组合盘面
        public List<WithoutTable> withoutTables = new List<WithoutTable>();
        //免费转大轮时的Paytable
        public List<int> freespinPaytable = new List<int>();
        //不完整组合盘面
        public List<int> withoutTable = new List<int>();

        //是Freespin或红利
        public bool isFreespin;
        //是否全屏收奖
        public bool isWinFullScreen;
        //固定锁定列
        public LockType lockType;
        //红利表现
        public BonusEffect bonusEffect;
        //中奖条件偏移量
        public OffsetType offsetType;

        //临近赔付条件(现在是赔率表显示连线临近中几个symbol)
        public List<Win> almostwin = new List<Win>();

        //是否显示灯柱
        public bool isLampPole;
        //两边的灯光
        public string frameLeft;
        //是否使用快速表现过程
        public bool isFastShowItem;

        //赔率表贴图宽度
        public int paytableTexWidth;
        //赔率表贴图高度
        public int paytableTexHeight;

        //冰锁住的音效
        public string iceLockSound;
        //山玛雅平原锁住的音效
        public string mayaLockSound;

        //箭头偏移
        public float arrowOffset;
        //是否反向滚动
        public bool isBeginOff;
    }

    //奖励部分
    [Serializable]
    public class SignInfo
    {        
        /// <summary>
        /// Rewards are a bare list of ints with no keys, so position in the list is the only thing
        /// that tells entries apart.
        /// </summary>
        public List<int> rewardList = new List<int>();
    }

    //节目单
    [Serializable]
    public class SliderItem
    {
        /// <summary>
        /// One entry of SliderInfo.SliderInfoList, identified by id and carrying a SkipType value.
        /// </summary>
        public int id;
        public string name;
        public SkipType skipType;
    }

    //节目单
    [Serializable]
    public class SliderInfo
    {
        //滚动时间间隔
        public float timeInterval;
        //可获得活动金币比例
        public int rateReward;
        //节目单列表
        public List<SliderItem> SliderInfoList= new List<SliderItem>();
    }

    //特殊轮盘
    [Serializable]
    public class Special
    {
        //特殊轮盘Id
        public int id;
        //盘面
        public List<int> symbolResult = new List<int>();
        //出现几率
        public List<int> appearRate = new List<int>();
    }

    //Spin概率
    [Serializable]
    public class SpinRate
    {
        //Spin表现列表
        public List<int> spinList = new List<int>();
        //Spin表现概率
        public List<int> spinRate = new List<int>();
    }

    //连线赔付信息
    [Serializable]
    public class ComboInfo
    {
        //是否是连线赔付
        public bool isCombo;
        //赔付线
        public PayLine line;
        //赔付组合
        public Combo combo;
    }

    //Symbol结果
    [Serializable]
    public class PaytableResult
    {
        //是否中奖
        public bool isMatch;
        //是否Bonus玩法
        public bool isBonus;
        //赔付的金额
        public int pays;
        //Respin次数
        public int respin;
        //玩法类型
        public BonusType bonusType;
        //是否大转轮中Respin
        public bool isRespinWin;
        //解析出来的赔付组合
        public PayTable paytable;
        //是否有赔率
        public bool isPaytable;
        //是否全是Wild
        public bool isPureWild;
        //锁定的列
        public List<int> locks = new List<int>();
        //闪动的Symbol
        public List<int> flashIcons = new List<int>();
    }

    //赔付线信息
    [Serializable]
    public class HitInfo
    {
        //赔付线路
        public PayLine hitLine;
        //赔付组合
        public PayTable paytable;
        //真实的Symbol表现
        public List<int> realResult = new List<int>();
        //闪动的Symbol
        public List<int> flashIcons = new List<int>();
        //是否有赔率
        public bool isPaytable;
        //赔付的金额
        public long pays;
    }

    //无效果则进行的额外投注
    [Serializable]
    public class ExtractEvent
    {
        //是否Bonus玩法
        public bool isBonus;
        //Respin次数
        public int respin;
        //锁定的列
        public List<int> locks = new List<int>();
        //锁定的值
        public List<int> lockValues = new List<int>();
        //投放是否需要条件限制
        public bool isCheck;
        //玩法类型
        public BonusType bonusType;
    }

    //进行额外投注后的结果
    [Serializable]
    public class BonusResult
    {
        //额外投注的赔率
        public int winBet;
        //额外投注的价格
        public int cost;
        //包含Id,offset,size,volume等属性的bonus
        public Bonus bonus;
        //Bonus的玩法类型
        public BonusType bonusType;
        //是否是额外投注
        public bool isBonus;
        //Bonus压注Idx
        public int bonusIdx;
        //Bonus压注值
        public int bonusBet;
    }

    //Respin结果
    [Serializable]
    public class RespinResult
    {
        //锁住的列
        public List<int> lockIds = new List<int>();
        //锁值
        public List<int> vals = new List<int>();
        //freespin的次数
        public int times;
        //投注价格
        public int cost;
        //是否要满足条件才投放
        public bool isCheck;
        //额外的玩法类型
        public BonusType bonusType;
    }

    //表现上出现的金币效果
    [Serializable]
    public class ShowRecord
    {
        //Respin阶段
        public RespinResult respin = new RespinResult();
        //Bonus阶段
        public BonusResult bonus = new BonusResult();
    }

    //商店物品
    [Serializable]
    public class StoreItem
    {
        /// <summary>
        /// cost and firstBuyBonus are floats, while baseGold and vipPoint are ints, so a price can
        /// hold a fraction but the granted gold and points cannot.
        /// </summary>
        public int id;
        public float cost;
        public int baseGold;
        public string buyKey;
        public float firstBuyBonus;
        public string icon;
        public int vipPoint;
    }     

    //商店物品列表
    [Serializable]
    public class AllStoreItem
    {
        /// <summary>
        /// Wraps the item list in an object so that serializers which need a root object, such as
        /// Unity's JsonUtility, can read the whole list.
        /// </summary>
        public List<StoreItem> allStoreItem = new List<StoreItem>();
    }

    //赔率表的一个symbol
    [Serializable]
    public class Symbol
    {
        //symbolId
        public int id;
        //symbol名称
        public string name;
        //symbol赔率
        public int multiplier;

        //symbol玩法标记
        public SymbolType symbolType;
        //symbol特殊玩法类型(bonus等)
        public SpecialType specialType;
        //是否有替换的symbol(Wild特殊玩法专用)
        public bool isReplace;
        //多个替换的symbol(Wild特殊玩法专用)
        public SpinRate replaceList;
        //移动方向(bonus特殊玩法专用)
        public MoveDirection moveDirection;

        //贴图路径
        public string pic;
        //动画路径
        public string anim;

        //特殊玩法奖励的key
        public List<int> rewardKeys = new List<int>();
        //特殊玩法奖励的值
        public List<int> rewardValues = new List<int>();

        //bonus玩法类型
        public BonusType bonusType;        
        
        //是否参与judge中大转轮中Respin的计算
        public bool isRespinWin;
        //是否有图标替换
        public bool isSpecialIcon;
        
        //值的计算类型
        public ValueType valueType;
    }

    //XX赛事下各锦标赛等级信息
    [Serializable]
    public class Tournament
    {
        //锦标赛奖励
        public List<RankReward> rank = new List<RankReward>();        
        //投注等级
        public List<BetLevel> betLevels = new List<BetLevel>();
    }

    //用户信息
    [Serializable]
    public class User
    {
        /// <summary>
        /// id is a string here, unlike the int ids used by the configuration types in this
        /// namespace.
        /// </summary>
        public string id;
        public string name;
        public string icon;
    }

    //查询用户信息
    [Serializable]
    public class UserIDImage
    {
        /// <summary>
        /// Both fields are plain strings, and no format is enforced on either of them here.
        /// </summary>
        public string userId;
        public string url;
    }

    //Vector3
    [Serializable]
    public class Vector3f
    {
        /// <summary>
        /// A float triple declared as a class, unlike UnityEngine.Vector3 which is a struct, so
        /// pos, rot and scale fields of this type stay null until they are assigned or
        /// deserialized.
        /// </summary>
        public float x;
        public float y;
        public float z;
    }
}
