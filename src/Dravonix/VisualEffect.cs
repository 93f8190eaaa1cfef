/*
 * Carries one visual effect request: the effect config, how it is played, and the cells, cards and
 * monsters it starts from and lands on. All fields are readonly and set only by the constructor.
 * Omitted arguments leave each set at its default value and the flag at PlayOnce.
 */
namespace Dravonix
{
    public struct VisualEffect
    {
        /// <summary>
        /// PlayOnce is the constructor's default; AddPersist and RemovePersist are the other
        /// choices.
        /// </summary>
        public enum Flag : int
        {
            PlayOnce,
            AddPersist,
            RemovePersist,
        }

        public readonly Flag flag;
        public readonly ConfVisualEffect effect;
        public readonly DataCellPosSet sourceCells;
        public readonly DataCellPosSet targetCells;
        public readonly DataIndexSet sourceCards;
        public readonly DataIndexSet cards;
        public readonly DataIndexSet sourceMonsters;
        public readonly DataIndexSet monsters;

        public VisualEffect(
            ConfVisualEffect effect,
            Flag flag = Flag.PlayOnce,
            DataCellPosSet sourceCells = default(DataCellPosSet),
            DataCellPosSet targetCells = default(DataCellPosSet),
            DataIndexSet sourceCards = default(DataIndexSet),
            DataIndexSet cards = default(DataIndexSet),
            DataIndexSet sourceMonsters = default(DataIndexSet),
            DataIndexSet monsters = default(DataIndexSet)
        )
        {
            this.flag = flag;
            this.effect = effect;
            this.sourceCells = sourceCells;
            this.targetCells = targetCells;
            this.sourceCards = sourceCards;
            this.cards = cards;
            this.sourceMonsters = sourceMonsters;
            this.monsters = monsters;
        }
    }
}
