namespace Dravonix
{
    /// <summary>
    /// An effect is resolved with Prepare first. It only applies through TakeEffect, and HasEffect
    /// tells whether it has anything to apply.
    /// </summary>
    public interface IEffectCastResult
    {
        void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger);
        bool HasEffect { get; }
        void TakeEffect(FightCoordinator coord);
        //if one card cast multiple skills, every skill can play attack animation individually, we must record them one by one
        DataCellPosSet SourceCells { get; }
        //if we deal with multiple cells together, all of them should change state at once
        DataCellPosSet Cells { get; }
        DataIndexSet SourceCards { get; }
        DataIndexSet Cards { get; }
        DataIndexSet SourceMonsters { get; }
        DataIndexSet Monsters { get; }
        VisualEffectContext OverrideVisualEffect { get; }
        /// <summary>
        /// The flag defaults to the zero value of VisualEffect.Flag.
        /// </summary>
        VisualEffect GetVisualEffect(ConfVisualEffect conf, VisualEffect.Flag flag = default(VisualEffect.Flag));
    }
}
