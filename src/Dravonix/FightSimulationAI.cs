/*
 * Asks BoardScanner for the best move on the current board and returns its source and target cells
 * as a DataCellPosPair. When no move is found, all four coordinates are -1.
 */
namespace Dravonix
{
        public class FightSimulationAI : FightGameMan
        {
                public FightSimulationAI()
                {
                }

                public void Start()
                {
                }

                public DataCellPosPair FindBestMove()
                {
                        int fromRow, toRow;
                        int fromCol, toCol;

                        // The four out values are read only when found is true.
                        var found = BoardScanner.FindBestMove(BoardMan.board,
                            out fromRow, out fromCol,
                            out toRow, out toCol);

                        if (found)
                        {
                                return new DataCellPosPair(fromRow, fromCol, toRow, toCol);
                        }

                        return new DataCellPosPair(-1, -1, -1, -1);
                }
        }
}
