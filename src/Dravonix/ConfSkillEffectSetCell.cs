/*
 * Skill effect that sets cells to the types and states laid out on a referenced effect board.
 * ConfEffectBoard.GetChangeListOfSetCells fills three parallel lists, matched by index: positions,
 * target types and target states. HasEffect reports an effect when some listed cell differs from
 * its target in type or state. CastResult.Prepare fills its own lists in the same way and marks
 * those positions as Cells, and TakeEffect passes the lists to the coordinator.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Dravonix
{
    [Serializable, XmlType("skilleffectsetcell")]
    public class ConfSkillEffectSetCell : ConfSkillEffect
    {
        [RefID(dict=typeof(ConfEffectBoard))]
        public int effect_board_id;

        public override IEffectCastResult Cast(DataFightCard card, DataCellPos pos)
        {
            return new CastResult(this, card);
        }

        public override bool HasEffect(DataBoard board, DataFightPlayer player, DataDungeonState dungeon)
        {
            var effectBoard = Config.Get<ConfEffectBoard>(effect_board_id);
            if(effectBoard == null)
            {
                // A missing effect board is logged and counts as no effect.
                LogMan.Error("Cannot find Effect Board #" + effect_board_id);
                return false;
            }

            // Three temporary lists, each disposed when its using block ends.
            using(var posList = TempList<DataCellPos>.Alloc())
            using(var typeList = TempList<CellType>.Alloc())
            using(var statList = TempList<CellState>.Alloc())
            {

                effectBoard.GetChangeListOfSetCells(posList, typeList, statList, board);

                for (int i = 0; i < posList.Count; i++)
                {
                    var cell = board.GetCell(posList[i]);
                    // ANY in a list means that part is left as it is, so it never counts as a
                    // difference. For example, a target of (ANY, state S) on a cell already in
                    // state S gives no effect for that cell.
                    if (typeList[i] != CellType.CELL_TYPE_ANY && cell.type != typeList[i])
                    {
                        return true;
                    }
                    if(statList[i] != CellState.CELL_STATE_ANY && cell.state != statList[i])
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private class CastResult : BaseEffectCastResult
        {
            private ConfSkillEffectSetCell effect;
            private DataFightCard card;
            /// <summary>
            /// Lists sized for 42 entries. They are filled in Prepare and read in TakeEffect, where
            /// the three must stay in step by index.
            /// </summary>
            private List<DataCellPos> posList = new List<DataCellPos>(42);
            private List<CellType> typeList = new List<CellType>(42);
            private List<CellState> statList = new List<CellState>(42);

            public CastResult(ConfSkillEffectSetCell effect, DataFightCard card)
                : base()
            {
                this.effect = effect;
                this.card = card;
            }

            public override void Prepare(IRandomGenerator random, DataBoard board, DataFightPlayer player, DataDungeonState dungeon, DataCell trigger)
            {
                var effectBoard = Config.Get<ConfEffectBoard>(effect.effect_board_id);
                // The lists are built from the board as it is at Prepare time.
                effectBoard.GetChangeListOfSetCells(posList, typeList, statList, board);
                SourceCards = new DataIndexSet(card.index);
                DataCellPosSet cellSet = new DataCellPosSet();
                // The positions are also collected into a set, assigned back after each Add, which
                // becomes Cells.
                foreach(var pos in posList)
                {
                    cellSet = cellSet.Add(pos);
                }
                Cells = cellSet;
            }

            public override void TakeEffect(FightCoordinator coord)
            {
                coord.ChangeCells(posList, typeList, statList);
            }
        }
    }
}
