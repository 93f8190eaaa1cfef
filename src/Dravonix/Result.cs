/*
 * Defines the status codes returned by game operations, with Success at 0, None at -1, and
 * failures grouped into numeric blocks by area: general errors (1xx), cancel (3xx), bundle loading
 * (4xx), commit (5xx), roles (6xx), cards (7xx), currency (9xx) and friends (10xx). Web-app,
 * update, dungeon, evolve, equipment, battle-cast, replay and validation codes follow from 2000
 * upward. Every member has an explicit value, so inserting or reordering members leaves existing
 * numbers unchanged, which matters wherever a code is stored or compared as an integer.
 */
namespace Dravonix
{
    /// <summary>
    /// Backed by int and not contiguous, so casting an arbitrary integer can produce a value that
    /// matches no named member.
    /// </summary>
    public enum Result
    {
        // error
        None = -1,
        /// <summary>
        /// The only zero member, so default(Result), such as an unassigned field, reads as Success
        /// rather than None.
        /// </summary>
        Success = 0,
        Failed = 101,
        ArgumentIsNull = 102,
        ListIsEmpty = 103,
        BadInternalState = 104,
        UnsupportedType = 105,
        BadCreation = 106,
        NetworkTaskLocalRunNotFinished = 107,
        SerializationFail = 108,
        ConfigNotExist = 109, // 配置文件不存在
        Assert = 110, // 分支不应该到达
        // leave
        Canceled = 301,

        // bundle
        FailedToLoadBundleFromBinary = 401,

        // commite
        NetworkIsInCommit = 501,

        // role
        RoleNotExist = 601,
        RoleAlreadyExist = 602,
        BadDataValue = 603,

        // card
        /// <summary>
        /// 卡牌序列号不可以为0
        /// </summary>
        CardSerialIsZero = 701,
        /// <summary>
        /// 卡牌序列号不存在
        /// </summary>
        CardSerialNotExist = 702,
        /// <summary>
        /// 卡牌序列号已存在
        /// </summary>
        CardSerialAlreadyExist = 703,
        /// <summary>
        /// ID是0
        /// </summary>
        CardIdIsZero = 704,
        /// <summary>
        /// 卡牌配置未找到
        /// </summary>
        CardConfigNotFound = 705,
        /// <summary>
        /// 卡牌不在队伍中
        /// </summary>
        CardNotInTeam = 706,
        /// <summary>
        /// 卡牌在队伍中
        /// </summary>
        CardAlreadyInTeam = 707,
        /// <summary>
        /// 卡牌马上要强化时，需要强化的卡牌不可能是马上要吃掉的卡牌，卡牌已经在材料中了
        /// </summary>
        CardAlreadyInMaterial = 708,
        /// <summary>
        /// 牌已经满级了
        /// </summary>
        CardIsNotUpgradable = 709,
        /// <summary>
        /// 牌无法进化
        /// </summary>
        CardCannotEvolve = 710,
        /// <summary>
        /// 卡牌数量满
        /// </summary>
        CardPackReachedMaxSize = 711,
        CardIdInvalid = 712,
        CardLevelInvalid = 713,

        // money
        /// <summary>
        /// 钻石不够
        /// </summary>
        NotEnoughCash = 901,
        /// <summary>
        /// 金币不够
        /// </summary>
        NotEnoughMoney = 902,
        /// <summary>
        /// 友情点不够
        /// </summary>
        NotEnoughFriendPoints = 903,
        /// <summary>
        /// 体力满
        /// </summary>
        SpIsFull = 904,
        /// <summary>
        /// 蛋或水不够
        /// </summary>
        NotEnoughCostItem = 905,
        /// <summary>
        /// The currency block jumps from 905 to 910, leaving 906 to 909 unnamed.
        /// </summary>
        TooManyLotteryRequests = 910,

        // friend
        /// <summary>
        /// 好友储藏已满
        /// </summary>
        FriendIsFull = 1001,
        /// <summary>
        /// 好友栏已满，无法接受申请
        /// </summary>
        FriendSizeReachedMaxSize = 1002,

        //---------------------------------------------
        // web app
        /// <summary>
        /// 服务器配置文件的MD5，和客户端不一致
        /// </summary>
        BadConfigSerializorMD5 = 2001,

        /// <summary>
        /// The 21xx block holds team-composition checks.
        /// </summary>
        TeamCostExceedRoleMax = 2101,
        TeamLeaderMustExist = 2102,

        // 更新
        UpdateNotComplete = 2201,
        /// <summary>
        /// The UpdateFail_ codes 2202 to 2209 each name the update step at which the update
        /// stopped.
        /// </summary>
        UpdateFail_ReadLocalVersion = 2202,
        UpdateFail_LoadServerVersion = 2203,
        UpdateFail_LoadServerFile = 2204,
        UpdateFail_BadServerFileMd5 = 2205,
        UpdateFail_WriteLocalFile = 2206,
        UpdateFail_UserCanceled = 2207,
        UpdateFail_ReadNewestClientVersion = 2208,
        UpdateFail_ServerClosed = 2209, // 停服

        /// <summary>
        /// The 23xx block covers dungeon entry and also carries the region codes 2309 to 2312.
        /// </summary>
        DungeonIdIsZero = 2301,
        DungeonNotExist = 2302,
        /// <summary>
        /// 没有体力
        /// </summary>
        NotEnoughSp = 2303,
        /// <summary>
        /// 副本未解放
        /// </summary>
        DungeonNotAccessible = 2304,
        /// <summary>
        /// 卡牌已满，无法通关
        /// </summary>
        CardIsFull = 2305,
        DungeonMissItem = 2306,
        DungeonMaxFightCount = 2307,
        DungeonNeedHigherLevel = 2308,

        /// <summary>
        /// Region codes continue the dungeon numbering instead of opening their own block.
        /// </summary>
        RegionIdIsZero = 2309,
        RegionNotExist = 2310,
        RegionMaxFightCount = 2311,
        RegionNotAllowIn = 2312,

        // web api
        RetcodeNotZero = 2401,
        /// <summary>
        /// Sits with RetcodeNotZero in the 24xx web api block.
        /// </summary>
        ServerNotifyReboot = 2402,

        // 卡牌进化
        CardEvolveConfigNotFound = 2501,
        /// <summary>
        /// Card evolve failures are 2501 to 2505.
        /// </summary>
        CardEvolveMaxStar = 2502,
        CardEvolveEvovleConfigNotFound = 2503,
        CardEvolveItemNotEnough = 2504,
        CardEvolveNotEnoughMoney = 2505,

        // 卡牌升级
        /// <summary>
        /// 玩家金币不足
        /// </summary>
        CardLevelUpNotEnoughMoney = 2601,
        /// <summary>
        /// Card level-up failures are 2601 and 2602.
        /// </summary>
        CardLevelUpHasReachedMaxLevel = 2602,

        // 装备
        CardEquipEvolveMax = 2650,
        CardEquipEvolveMaterialLost = 2651,
        CardEquipEvolveNotEnoughMoney = 2552,

        /// <summary>
        /// The equipment item and forge failures run from 2553 to 2557.
        /// </summary>
        ItemIsNotEquipOrEquipMaterial = 2553,
        EquipCannotFromForge = 2554,
        EquipForgeMaterialLost = 2555,
        EquipForgeMoneyNotEnough = 2556,
        EquipForgeMaterialAllGot = 2557,

        // 每日0点奖励
        DailyReboot = 2701,

        // 监测是否因为时间长停留登录导致玩法失效
        DailySpanDayReLogin = 2702,

        // gift code
        GiftCodeNotConformToRule = 2801,


        // item use
        ItemUse_SpIsFull = 2901,
        ItemUse_Not_Usable = 2902,



        //---------------------------------------------
        // 战斗表演相关
        CastFail_NoSkill = 3001,
        /// <summary>
        /// The CastFail_ codes 3001 to 3009 give the reason a battle skill cast was refused.
        /// </summary>
        CastFail_SkillDiabled = 3002,
        CastFail_NoCard = 3003,
        CastFail_CdStopped = 3004,
        CastFail_CountEmpty = 3005,
        CastFail_WaitCd = 3006,
        CastFail_Ready_NoEffect = 3007,
        CastFail_BadCellPos = 3008,
        CastFail_DungeonFinishedOrKilled = 3009,
        /// <summary>
        /// The board swap failure stands apart at 3020, away from the cast codes.
        /// </summary>
        CellMoveFail_InvalidSwap = 3020,

        //---------------------------------------------
        // 最大值
        BuyMoneyReachedMaxSize = 3101,

        #region vip
        /// <summary>
        /// The VIP award codes are 3201 and 3202.
        /// </summary>
        VipAward_NeddCharge = 3201,
        VipAward_GotIt = 3202,
        #endregion vip

        //---------------------------------------------
        // replay相关
        ReplayXMLIsEmpty = 3301,
        /// <summary>
        /// The replay block 33xx starts with input parsing failures.
        /// </summary>
        ReplayXMLDeserializeFailed = 3302,
        ReplayInvalid = 3303,
        ReplaySerailzeFail_InputInEmpty = 3305,

        /// <summary>
        /// 3306 to 3309 flag missing top-level replay parts.
        /// </summary>
        ReplayInvalid_TeamIsNull = 3306,
        ReplayInvalid_DungeonIsNull = 3307,
        ReplayInvalid_LogIsNull = 3308,
        ReplayInvalid_ResultIsNull = 3309,

        /// <summary>
        /// 3310 to 3314 flag problems inside team members and recorded actions.
        /// </summary>
        ReplayInvalid_MemberIsNull = 3310,
        ReplayInvalid_MemberIndexMismatch = 3311,
        ReplayInvalid_MemberMemberCountIsZero = 3312,
        ReplayInvalid_BattleAndDropsIsNull = 3313,
        ReplayInvalid_ActionsAreInvalid = 3314,

        /// <summary>
        /// 3320 to 3322 flag config mismatches and replay desync.
        /// </summary>
        ReplayInvalid_MultiConfigInvolved = 3320,
        ReplayInvalid_GameLogicConfigDifferent = 3321,
        ReplayInvalid_Desync = 3322,

        /// <summary>
        /// Playback start position failure, kept apart at 3330.
        /// </summary>
        ReplayFail_BeginStepOutOfRange = 3330,

        #region 验算结果
        // 验证失败
        ValidationFail = 3400,
        /// <summary>
        /// The specific causes 3401 to 3408 refine the generic 3400 above.
        /// </summary>
        ValidationFail_Internal = 3401, // <- 内部错误
        ValidationFail_ReplayBroken = 3402, // 客户端上传的战斗数据本身损坏
        ValidationFail_UseOfGMCommand = 3403, // 使用了GM命令
        ValidationFail_VersionMissMatch = 3404, // 客户端版本号不对
        ValidationFail_ClientCrash = 3405, // 客户端Crash了，需要记录日志
        ValidationFail_ClientDesync = 3406, // 客户端与服务器不同步
        ValidationFail_ServerCrash = 3407, // 服务器Crash了，需要记录日志
        ValidationFail_ServerDesync = 3408, // 服务器与客户端不同步, 需要记录日志
        #endregion 验算结果

    }
}
