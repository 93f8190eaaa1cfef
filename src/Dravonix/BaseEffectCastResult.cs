/*
 * Abstract base for effect cast results. Subclasses implement Prepare, which receives the random
 * generator, board, player, dungeon state and trigger cell, and TakeEffect, which works through a
 * FightCoordinator. The constructor records the source and target cells, cards and monsters, and
 * GetVisualEffect packs those six sets into a VisualEffect.
 */
namespace Dravonix
{
    public abstract class BaseEffectCastResult : IEffectCastResult
    {
        public abstract void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger);
        public abstract void TakeEffect(FightCoordinator coord);

        /// <summary>
        /// Each set defaults to its type's default value, so a subclass passes only the sets it
        /// uses.
        /// </summary>
        protected BaseEffectCastResult(DataCellPosSet sourceCells = default(DataCellPosSet), DataCellPosSet cells = default(DataCellPosSet),
            DataIndexSet sourceCards = default(DataIndexSet), DataIndexSet cards = default(DataIndexSet),
            DataIndexSet sourceMonsters = default(DataIndexSet), DataIndexSet monsters = default(DataIndexSet))
        {
            // Every result starts with an effect; subclasses can clear this through the protected
            // setter.
            HasEffect = true;

            SourceCells = sourceCells;
            Cells = cells;

            SourceCards = sourceCards;
            Cards = cards;

            SourceMonsters = sourceMonsters;
            Monsters = monsters;
        }

        public bool HasEffect { get; protected set; }

        public DataCellPosSet SourceCells { get; protected set; }
        public DataCellPosSet Cells { get; protected set; }

        public DataIndexSet SourceCards { get; protected set; }
        public DataIndexSet Cards { get; protected set; }

        public DataIndexSet SourceMonsters { get; protected set; }
        public DataIndexSet Monsters { get; protected set; }

        public VisualEffectContext OverrideVisualEffect { get; protected set; }

        public VisualEffect GetVisualEffect(ConfVisualEffect conf, VisualEffect.Flag flag)
        {
            // Reads the current property values, so any sets a subclass reassigned after
            // construction are the ones used.
            return new VisualEffect(conf, flag, SourceCells, Cells, SourceCards, Cards, SourceMonsters, Monsters);
        }
    }
}
