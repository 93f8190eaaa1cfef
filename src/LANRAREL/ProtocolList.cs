/*
 * Builds the link between numeric message codes and the message classes of LANRAREL.Realm by
 * passing each code, together with one new instance of its class, to
 * LANRAREL.IO.Protocol.Register. All the work happens in one static method that makes 98 Register
 * calls, one per class, and each code appears only once. A class and its _Re counterpart usually
 * hold consecutive codes, such as TaskFinish at 112 and TaskFinish_Re at 113. Classes such as
 * KeepAlive, ErrorInfo and BattleSynchronize have no counterpart. The calls follow no numeric
 * order.
 */
namespace LANRAREL
{
    /// <summary>
    /// Has no fields and no instance behavior; callers use the static RegisterProtocols directly.
    /// </summary>
    public class ProtocolList
    {
        /// <summary>
        /// Empty, since RegisterProtocols needs no instance and so nothing is set up here.
        /// </summary>
        public ProtocolList()
        {
        }
        /// <summary>
        /// Each line below hands Register a code and a freshly constructed instance, so each
        /// class's constructor runs once per call of this method and allocates that instance's
        /// default fields, such as empty vectors. Nothing here records that the method has already
        /// run. Calling it again repeats all 98 calls with new instances, and the result then
        /// depends on how Register treats a code it has already been given.
        /// </summary>
        public static void RegisterProtocols()
        {
            // The code passed must equal the PROTOCOL_TYPE the class hands to its own base
            // constructor, or the class would be registered under one number while carrying
            // another. For example, TaskFinish_Re declares 113 and is registered with 113, and
            // WarnInfo declares 3 and is registered with 3.
            LANRAREL.IO.Protocol.Register(69, new LANRAREL.Realm.MailRead_Re());
            LANRAREL.IO.Protocol.Register(65, new LANRAREL.Realm.MailSend_Re());
            LANRAREL.IO.Protocol.Register(28, new LANRAREL.Realm.CardUpgrade_Re());
            LANRAREL.IO.Protocol.Register(40, new LANRAREL.Realm.CardLottery_Re());
            LANRAREL.IO.Protocol.Register(42, new LANRAREL.Realm.BuySomeValue_Re());
            LANRAREL.IO.Protocol.Register(56, new LANRAREL.Realm.FriendDelete());
            LANRAREL.IO.Protocol.Register(30, new LANRAREL.Realm.CardEvolve_Re());
            LANRAREL.IO.Protocol.Register(52, new LANRAREL.Realm.FriendApply());
            LANRAREL.IO.Protocol.Register(18, new LANRAREL.Realm.Login_Re());
            LANRAREL.IO.Protocol.Register(66, new LANRAREL.Realm.MailDelete());
            LANRAREL.IO.Protocol.Register(107, new LANRAREL.Realm.CardSummon_Re());
            LANRAREL.IO.Protocol.Register(100, new LANRAREL.Realm.BroadcastGet());
            LANRAREL.IO.Protocol.Register(16, new LANRAREL.Realm.CommitEnd());
            LANRAREL.IO.Protocol.Register(105, new LANRAREL.Realm.TutorialSet_Re());
            LANRAREL.IO.Protocol.Register(55, new LANRAREL.Realm.FriendAgree_Re());
            LANRAREL.IO.Protocol.Register(76, new LANRAREL.Realm.MuchAward());
            LANRAREL.IO.Protocol.Register(5, new LANRAREL.Realm.ServerNotify());
            LANRAREL.IO.Protocol.Register(39, new LANRAREL.Realm.CardLottery());
            LANRAREL.IO.Protocol.Register(11, new LANRAREL.Realm.Challenge());
            LANRAREL.IO.Protocol.Register(29, new LANRAREL.Realm.CardEvolve());
            LANRAREL.IO.Protocol.Register(33, new LANRAREL.Realm.DungeonEnter());
            // 1001 lies far outside the 1 to 119 range that holds most codes here. Codes are plain
            // ints, so they need not be contiguous, and gaps such as 6 to 10 are simply unused in
            // this list.
            LANRAREL.IO.Protocol.Register(1001, new LANRAREL.Realm.BattleSynchronize());
            LANRAREL.IO.Protocol.Register(3, new LANRAREL.Realm.WarnInfo());
            LANRAREL.IO.Protocol.Register(72, new LANRAREL.Realm.ItemForge());
            LANRAREL.IO.Protocol.Register(118, new LANRAREL.Realm.MarketBuy());
            LANRAREL.IO.Protocol.Register(111, new LANRAREL.Realm.TaskAccept_Re());
            LANRAREL.IO.Protocol.Register(83, new LANRAREL.Realm.ItemSell_Re());
            LANRAREL.IO.Protocol.Register(51, new LANRAREL.Realm.FriendFind_Re());
            LANRAREL.IO.Protocol.Register(70, new LANRAREL.Realm.MailGetAttachment());
            LANRAREL.IO.Protocol.Register(85, new LANRAREL.Realm.DungeonResurge_Re());
            LANRAREL.IO.Protocol.Register(110, new LANRAREL.Realm.TaskAccept());
            LANRAREL.IO.Protocol.Register(14, new LANRAREL.Realm.OnlineAnnounce());
            LANRAREL.IO.Protocol.Register(77, new LANRAREL.Realm.MuchAward_Re());
            LANRAREL.IO.Protocol.Register(31, new LANRAREL.Realm.CardItemEvolve());
            LANRAREL.IO.Protocol.Register(94, new LANRAREL.Realm.InviteCodeGenerate());
            LANRAREL.IO.Protocol.Register(13, new LANRAREL.Realm.KeyExchange());
            LANRAREL.IO.Protocol.Register(109, new LANRAREL.Realm.TopList_Re());
            LANRAREL.IO.Protocol.Register(79, new LANRAREL.Realm.ItemEquip_Re());
            LANRAREL.IO.Protocol.Register(75, new LANRAREL.Realm.ItemUse_Re());
            LANRAREL.IO.Protocol.Register(38, new LANRAREL.Realm.DungeonOver_Re());
            LANRAREL.IO.Protocol.Register(43, new LANRAREL.Realm.DungeonWipe());
            LANRAREL.IO.Protocol.Register(48, new LANRAREL.Realm.FriendList());
            LANRAREL.IO.Protocol.Register(119, new LANRAREL.Realm.MarketBuy_Re());
            LANRAREL.IO.Protocol.Register(62, new LANRAREL.Realm.MailList());
            LANRAREL.IO.Protocol.Register(22, new LANRAREL.Realm.RoleDelete_Re());
            LANRAREL.IO.Protocol.Register(58, new LANRAREL.Realm.FriendRecommend());
            LANRAREL.IO.Protocol.Register(41, new LANRAREL.Realm.BuySomeValue());
            LANRAREL.IO.Protocol.Register(21, new LANRAREL.Realm.RoleDelete());
            // TaskFinish_Re at 113 pairs with TaskFinish at 112, which is registered further down;
            // a class's place in this list is independent of its partner's.
            LANRAREL.IO.Protocol.Register(113, new LANRAREL.Realm.TaskFinish_Re());
            LANRAREL.IO.Protocol.Register(63, new LANRAREL.Realm.MailList_Re());
            LANRAREL.IO.Protocol.Register(73, new LANRAREL.Realm.ItemForge_Re());
            LANRAREL.IO.Protocol.Register(34, new LANRAREL.Realm.DungeonEnter_Re());
            LANRAREL.IO.Protocol.Register(57, new LANRAREL.Realm.FriendDelete_Re());
            LANRAREL.IO.Protocol.Register(44, new LANRAREL.Realm.DungeonWipe_Re());
            LANRAREL.IO.Protocol.Register(101, new LANRAREL.Realm.BroadcastGet_Re());
            LANRAREL.IO.Protocol.Register(4, new LANRAREL.Realm.DataNotify());
            LANRAREL.IO.Protocol.Register(80, new LANRAREL.Realm.Billing());
            LANRAREL.IO.Protocol.Register(54, new LANRAREL.Realm.FriendAgree());
            LANRAREL.IO.Protocol.Register(114, new LANRAREL.Realm.SimulateDungeonOver());
            // TopList at 108 has no fields of its own, so the instance registered here carries
            // only its code.
            LANRAREL.IO.Protocol.Register(108, new LANRAREL.Realm.TopList());
            LANRAREL.IO.Protocol.Register(50, new LANRAREL.Realm.FriendFind());
            LANRAREL.IO.Protocol.Register(97, new LANRAREL.Realm.ActivityGet_Re());
            LANRAREL.IO.Protocol.Register(1, new LANRAREL.Realm.KeepAlive());
            LANRAREL.IO.Protocol.Register(59, new LANRAREL.Realm.FriendRecommend_Re());
            LANRAREL.IO.Protocol.Register(68, new LANRAREL.Realm.MailRead());
            LANRAREL.IO.Protocol.Register(12, new LANRAREL.Realm.Response());
            LANRAREL.IO.Protocol.Register(74, new LANRAREL.Realm.ItemUse());
            LANRAREL.IO.Protocol.Register(78, new LANRAREL.Realm.ItemEquip());
            LANRAREL.IO.Protocol.Register(64, new LANRAREL.Realm.MailSend());
            LANRAREL.IO.Protocol.Register(84, new LANRAREL.Realm.DungeonResurge());
            // 10002 is registered before 10001 near the end of the list, which again shows that
            // the order of calls does not follow the codes.
            LANRAREL.IO.Protocol.Register(10002, new LANRAREL.Realm.DebugCommand_Re());
            LANRAREL.IO.Protocol.Register(106, new LANRAREL.Realm.CardSummon());
            LANRAREL.IO.Protocol.Register(15, new LANRAREL.Realm.CommitBegin());
            LANRAREL.IO.Protocol.Register(115, new LANRAREL.Realm.SimulateDungeonOver_Re());
            LANRAREL.IO.Protocol.Register(20, new LANRAREL.Realm.RoleCreate_Re());
            LANRAREL.IO.Protocol.Register(71, new LANRAREL.Realm.MailGetAttachment_Re());
            LANRAREL.IO.Protocol.Register(36, new LANRAREL.Realm.DungeonLeave_Re());
            LANRAREL.IO.Protocol.Register(112, new LANRAREL.Realm.TaskFinish());
            LANRAREL.IO.Protocol.Register(49, new LANRAREL.Realm.FriendList_Re());
            LANRAREL.IO.Protocol.Register(37, new LANRAREL.Realm.DungeonOver());
            LANRAREL.IO.Protocol.Register(67, new LANRAREL.Realm.MailDelete_Re());
            LANRAREL.IO.Protocol.Register(92, new LANRAREL.Realm.GiftCodeVerify());
            LANRAREL.IO.Protocol.Register(96, new LANRAREL.Realm.ActivityGet());
            LANRAREL.IO.Protocol.Register(117, new LANRAREL.Realm.MarketList_Re());
            LANRAREL.IO.Protocol.Register(82, new LANRAREL.Realm.ItemSell());
            LANRAREL.IO.Protocol.Register(116, new LANRAREL.Realm.MarketList());
            LANRAREL.IO.Protocol.Register(27, new LANRAREL.Realm.CardUpgrade());
            LANRAREL.IO.Protocol.Register(19, new LANRAREL.Realm.RoleCreate());
            LANRAREL.IO.Protocol.Register(17, new LANRAREL.Realm.Login());
            LANRAREL.IO.Protocol.Register(35, new LANRAREL.Realm.DungeonLeave());
            LANRAREL.IO.Protocol.Register(104, new LANRAREL.Realm.TutorialSet());
            LANRAREL.IO.Protocol.Register(10001, new LANRAREL.Realm.DebugCommand());
            LANRAREL.IO.Protocol.Register(32, new LANRAREL.Realm.CardItemEvolve_Re());
            LANRAREL.IO.Protocol.Register(95, new LANRAREL.Realm.InviteCodeGenerate_Re());
            LANRAREL.IO.Protocol.Register(53, new LANRAREL.Realm.FriendApply_Re());
            LANRAREL.IO.Protocol.Register(93, new LANRAREL.Realm.GiftCodeVerify_Re());
            // ErrorInfo takes 2 and WarnInfo 3, next to KeepAlive at 1; none of the five lowest
            // codes has an _Re partner.
            LANRAREL.IO.Protocol.Register(2, new LANRAREL.Realm.ErrorInfo());
            LANRAREL.IO.Protocol.Register(81, new LANRAREL.Realm.Billing_Re());
        }
    }
}
