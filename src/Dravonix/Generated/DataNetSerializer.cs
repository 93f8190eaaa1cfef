/*
 * Reads and writes a DataNet: after a presence byte it chains the serializers of twenty-four
 * nested systems plus one plain int, in a single order that Read and Write share. Each nested call
 * consumes exactly what its Write produced, so the stream holds the parts end to end with no
 * separators.
 */
namespace Dravonix.Generated
{
    public class DataNetSerializer
    {
        public static DataNet Read(System.IO.BinaryReader o)
        {
            if (!o.ReadBoolean()) return null;
            // No field carries a length or tag, so each value is found purely by position; adding,
            // removing or reordering a field on one side only shifts every later field and yields
            // wrong values or an EndOfStreamException.
            return new DataNet{ activities = DataDungeonActivitiesSerializer.Read(o), card = DataCardSystemSerializer.Read(o), cardgallery = DataCardGallerySerializer.Read(o), chapterawards = DataChapterAwardsSerializer.Read(o), dungeons = DataDungeonHistorySerializer.Read(o), fightFriendRecommand = DataFriendRecommandSerializer.Read(o), friend = DataFriendListSerializer.Read(o), inviteCode = DataInviteCodeSerializer.Read(o), items = DataItemSystemSerializer.Read(o), logindays = DataLoginAwardDaysSerializer.Read(o), loginfriendpoint = DataLoginAddFriendPointSerializer.Read(o), lottery = DataLotterySerializer.Read(o), mails = DataMailSystemSerializer.Read(o), market = DataMarketSerializer.Read(o), ranking = DataRankingSerializer.Read(o), regions = DataRegionHistorySerializer.Read(o), role = DataRoleSystemSerializer.Read(o), serial = DataSerialSerializer.Read(o), server = DataServerSerializer.Read(o), server_in_fight_dungeon_id = o.ReadInt32(), signindays = DataSignInDaysSerializer.Read(o), task = DataTaskSerializer.Read(o), team = DataTeamSystemSerializer.Read(o), tutorials = DataTutorialHistorySerializer.Read(o), vip = DataVipSerializer.Read(o) };
        }

        public static void Write(System.IO.BinaryWriter o, DataNet d)
        {
            o.Write(d != null);
            // A null DataNet stops after the single zero byte; a non-null one always emits all
            // twenty-five parts in turn.
            if (d == null) return;
            DataDungeonActivitiesSerializer.Write(o, d.activities);
            DataCardSystemSerializer.Write(o, d.card);
            DataCardGallerySerializer.Write(o, d.cardgallery);
            DataChapterAwardsSerializer.Write(o, d.chapterawards);
            DataDungeonHistorySerializer.Write(o, d.dungeons);
            DataFriendRecommandSerializer.Write(o, d.fightFriendRecommand);
            DataFriendListSerializer.Write(o, d.friend);
            DataInviteCodeSerializer.Write(o, d.inviteCode);
            DataItemSystemSerializer.Write(o, d.items);
            DataLoginAwardDaysSerializer.Write(o, d.logindays);
            DataLoginAddFriendPointSerializer.Write(o, d.loginfriendpoint);
            // The lottery entry contributes only its presence byte, since DataLotterySerializer
            // writes no fields.
            DataLotterySerializer.Write(o, d.lottery);
            DataMailSystemSerializer.Write(o, d.mails);
            DataMarketSerializer.Write(o, d.market);
            DataRankingSerializer.Write(o, d.ranking);
            DataRegionHistorySerializer.Write(o, d.regions);
            DataRoleSystemSerializer.Write(o, d.role);
            // serial here is a nested DataSerial handled by its own serializer, not a plain
            // number.
            DataSerialSerializer.Write(o, d.serial);
            DataServerSerializer.Write(o, d.server);
            // The one bare value in the sequence: 4 bytes written directly, with no presence byte,
            // between server and signindays.
            o.Write(d.server_in_fight_dungeon_id);
            DataSignInDaysSerializer.Write(o, d.signindays);
            DataTaskSerializer.Write(o, d.task);
            DataTeamSystemSerializer.Write(o, d.team);
            DataTutorialHistorySerializer.Write(o, d.tutorials);
            DataVipSerializer.Write(o, d.vip);
        }
    }
}
