/*
 * Builds debug commands and sends them to the server. Every public method creates a fresh
 * TaskDebugCommand, queues one or more entries on it, and passes it to the network manager's
 * Commit, returning the WaitResult the caller waits on. The network manager is fetched in OnInit,
 * so OnInit must run before any Commit method is called. The bulk methods filter the local config
 * tables and queue every matching entry into one task, so a single commit carries the whole batch.
 */
namespace Dravonix
{
    public class DebugCommitMan : Bean<DebugCommitMan>
    {
        /// <summary>
        /// Set only in OnInit and null until then, so every Commit method depends on initialization
        /// having run first.
        /// </summary>
        NetworkMan net;

        public DebugCommitMan(){
        }

        public override void OnInit(){
            net = Bean<NetworkMan>.Instance;
        }

        /// <summary>
        /// Single-card variant: the id is passed straight through and is not looked up in
        /// Config.cards, unlike in the bulk creators below.
        /// </summary>
        public WaitResult<CommitResult> CommitCreateCard( int id, int level, bool mutant, int skillLevel, int evolve, bool equipOn ){
            var task = new TaskDebugCommand();
            task.QueueCreateCard( id, level, mutant, skillLevel, evolve, equipOn );
            return net.Commit( task );
        }

        /// <summary>
        /// Queues one create entry for each card id in Config.cards, skipping ids that CardMan
        /// reports as test cards. All cards get the same level, mutant, skill, evolve and equip
        /// settings. If every id is skipped, the task is still committed with nothing queued.
        /// </summary>
        public WaitResult<CommitResult> CommitCreateAllCards( int level, bool mutant, int skillLevel, int evolve, bool equipOn ){
            var task = new TaskDebugCommand();

            foreach( var item in Config.cards ){
                if (!Bean<CardMan>.Instance.IsTestCard(item.Key))
                    task.QueueCreateCard(item.Key, level, mutant, skillLevel, evolve, equipOn);
            }

            return net.Commit( task );
        }

        /// <summary>
        /// Same as CommitCreateAllCards with a star filter added: only non-test cards whose star
        /// from CardMan equals the argument are queued, so star 5 queues just the five-star cards.
        /// </summary>
        public WaitResult<CommitResult> CommitCreateCardsOfStar( int star, int level, bool mutant, int skillLevel, int evolve, bool equipOn ){
            var task = new TaskDebugCommand();

            foreach( var item in Config.cards ){
                if (!Bean<CardMan>.Instance.IsTestCard(item.Key) && Bean<CardMan>.Instance.GetCardStar(item.Key) == star )
                    task.QueueCreateCard(item.Key, level, mutant, skillLevel, evolve, equipOn);
            }

            return net.Commit( task );
        }

        /// <summary>
        /// Clearing all cards or all items queues one command, not one entry per card or item.
        /// </summary>
        public WaitResult<CommitResult> CommitClearAllCards(){
            var task = new TaskDebugCommand();
            task.QueueClearAllCards();
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitClearAllItems(){
            var task = new TaskDebugCommand();
            task.QueueClearAllItems();
            return net.Commit( task );
        }

        /// <summary>
        /// Walks every item config and queues the same count for each item whose item_type equals
        /// the given type. Items of other types are left out.
        /// </summary>
        public WaitResult<CommitResult> CommitAddAllItems( ConfItem.ItemType type, int count ){
            var task = new TaskDebugCommand();

            foreach( var item in Config.items.Values ){
                if( item.item_type == type ){
                    task.QueueAddItem( item.itemid, count);
                }
            }

            return net.Commit( task );
        }

        /// <summary>
        /// The id range is inclusive and ids without a config entry are skipped. For example, from
        /// 100 to 103 where 102 has no entry queues 100, 101 and 103. When from is greater than to,
        /// the loop never runs and an empty task is committed.
        /// </summary>
        public WaitResult<CommitResult> CommitAddSerialItems( int from, int to, int count ){
            var task = new TaskDebugCommand();

            for( int id = from; id <= to; id++ ){
                if( Config.items.ContainsKey( id ) ){
                    task.QueueAddItem( id, count );
                }
            }

            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitAddItem( int id, int count ){
            var task = new TaskDebugCommand();
            task.QueueAddItem( id, count );
            return net.Commit( task );
        }

        /// <summary>
        /// The Add methods below each queue one QueueIncreasedStatus entry with the given value and
        /// differ only in the IncStatusType they pass.
        /// </summary>
        public WaitResult<CommitResult> CommitAddMoney( int value ){
            var task = new TaskDebugCommand();
            task.QueueIncreasedStatus( TaskDebugCommand.IncStatusType.MONEY, value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitAddFriendPoint( int value ){
            var task = new TaskDebugCommand();
            task.QueueIncreasedStatus( TaskDebugCommand.IncStatusType.FRIEND_POINT, value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitAddCash( int value ){
            var task = new TaskDebugCommand();
            task.QueueIncreasedStatus( TaskDebugCommand.IncStatusType.CASH, value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitAddShopCash( int value ){
            var task = new TaskDebugCommand();
            task.QueueIncreasedStatus( TaskDebugCommand.IncStatusType.SHOP_CASH, value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitAddSp( int value ){
            var task = new TaskDebugCommand();
            task.QueueIncreasedStatus( TaskDebugCommand.IncStatusType.SP, value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitAddExp( int value ){
            var task = new TaskDebugCommand();
            task.QueueIncreasedStatus( TaskDebugCommand.IncStatusType.ROLE_EXP, value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitAddMedal( int value ){
            var task = new TaskDebugCommand();
            task.QueueIncreasedStatus( TaskDebugCommand.IncStatusType.MEDAL, value );
            return net.Commit( task );
        }

        /// <summary>
        /// Goes through QueueSetStatus with a SetStatusType rather than the increase path that the
        /// Add methods use.
        /// </summary>
        public WaitResult<CommitResult> CommitSetLevel( int value ){
            var task = new TaskDebugCommand();
            task.QueueSetStatus( TaskDebugCommand.SetStatusType.ROLE_LEVEL, value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitSetPackSize( int value ){
            var task = new TaskDebugCommand();
            task.QueueSetStatus( TaskDebugCommand.SetStatusType.CARD_PACK_SIZE, value );
            return net.Commit( task );
        }

        /// <summary>
        /// Only dungeons that DungeonMan does not report as cleared get a clear count of 1. Cleared
        /// ones are not queued, so their existing counts are left as they are.
        /// </summary>
        public WaitResult<CommitResult> CommitClearAllDungeons(){
            var task = new TaskDebugCommand();

            foreach( var item in Config.dungeons.Values ){
                var did = item.id;
                if( !Bean<DungeonMan>.Instance.IsCleared( did ) )
                    task.QueueSetDungeonClearCount( did, 1 );
            }

            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitSetDungeonClearCount( int id, int count ){
            var task = new TaskDebugCommand();
            task.QueueSetDungeonClearCount( id, count );
            return net.Commit( task );
        }

        /// <summary>
        /// Mirrors CommitClearAllDungeons, using the full-clear check and the full-clear count.
        /// </summary>
        public WaitResult<CommitResult> CommitFullClearAllDungeons(){
            var task = new TaskDebugCommand();

            foreach( var item in Config.dungeons.Values ){
                var did = item.id;
                if( !Bean<DungeonMan>.Instance.IsFullCleared( did ) )
                    task.QueueSetDungeonFullClearCount( did, 1 );
            }

            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitSetDungeonWorldProgress( int clearToDungeonId ){
            var task = new TaskDebugCommand();

            // Marks world dungeons as cleared in list order up to and including clearToDungeonId,
            // and uncleared after it. An argument of 0 starts the flag false, so every world
            // dungeon is queued with a count of 0.
            bool shouldClear = true;
            if (clearToDungeonId == 0)
                shouldClear = false;

            var list = Bean<MapMan>.Instance.GetWorldDungeons();
            foreach( var id in list ){
                task.QueueSetDungeonClearCount( id, shouldClear ? 1 : 0 );
                // The flag flips only after queueing, so the target itself still gets 1. For a
                // list A, B, C with target B, A and B get 1 and C gets 0. A nonzero id that is not
                // in the list never flips the flag, so every dungeon gets 1.
                if( id == clearToDungeonId )
                    shouldClear = false;
            }

            return net.Commit( task );
        }

        /// <summary>
        /// The login day, sign day, task and market commands each wrap one queued entry with its
        /// raw argument. No id or value is checked against config here.
        /// </summary>
        public WaitResult<CommitResult> CommitSetTotalLoginDay( int value ){
            var task = new TaskDebugCommand();
            task.QueueSetTotalLoginDay( value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitSetTotalSignDay( int value ){
            var task = new TaskDebugCommand();
            task.QueueSetTotalSignDay( value );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitForceTaskAccept( int taskId ){
            var task = new TaskDebugCommand();
            task.QueueForceTaskAccept( taskId );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitForceTaskFinish( int taskId ){
            var task = new TaskDebugCommand();
            task.QueueForceTaskFinish( taskId );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitForceRefreshDayTask( ){
            var task = new TaskDebugCommand();
            task.QueueForceRefreshDayTask();
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitForceRefreshWeekTask(){
            var task = new TaskDebugCommand();
            task.QueueForceRefreshWeekTask();
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitItemForgeTask( int itemId ){
            var task = new TaskDebugCommand();
            task.QueueItemForgeTask( itemId );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitForceRefreshMarket( ){
            var task = new TaskDebugCommand();
            task.QueueForceRefreshMarket();
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitCardEvolveTask( int cardId ){
            var task = new TaskDebugCommand();
            task.QueueCardEvolveTask( cardId );
            return net.Commit( task );
        }

        public WaitResult<CommitResult> CommitCardEquipAllTask( int cardId ){
            var task = new TaskDebugCommand();
            task.QueueCardEquipAllTask( cardId );
            return net.Commit( task );
        }
    }
}
