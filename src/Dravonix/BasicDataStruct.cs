/*
 * Provides small fixed-size value types for a 6-by-7 grid of cells and for the indices 0 to 7.
 * DataCellPosSet packs grid positions into the bits of one long, and its set operations, bit
 * counting and lowest-bit enumeration all work on that single value. DataIndexSet does the same
 * for eight indices in a byte. DataCellSet groups DataCell values by their (type, state) pair into
 * CellCompact entries, each holding a DataCellPosSet, and its enumerator expands the groups back
 * into DataCell values. DataSimpleArray<T> keeps eight values in fields and enumerates them as
 * index/value pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Dravonix
{
    /// <summary>
    /// Immutable set of cells in a 6-row by 7-column grid, stored as one bit per cell in the low 42
    /// bits of a long. Every operation returns a new set instead of changing this one.
    /// </summary>
    [SuppressMessage("ReSharper", "InconsistentNaming")]
    public struct DataCellPosSet
    {
        /// <summary> 图 </summary>
        [Flags]
        enum DataCellPosSetEnum : long
        {
            Empty = 0,

            /// <summary>
            /// Cell (row, col) owns bit row * ColCount + col, so (0,0) is bit 0, (1,0) is bit 7 and
            /// (5,6) is bit 41. Lower bits therefore mean earlier rows, which fixes the
            /// row-then-column order used by enumeration, First and GetAt.
            /// </summary>
            Row0Col0 = 1L << (0 * ColCount + 0),
            Row1Col0 = 1L << (1 * ColCount + 0),
            Row2Col0 = 1L << (2 * ColCount + 0),
            Row3Col0 = 1L << (3 * ColCount + 0),
            Row4Col0 = 1L << (4 * ColCount + 0),
            Row5Col0 = 1L << (5 * ColCount + 0),

            Row0Col1 = 1L << (0 * ColCount + 1),
            Row1Col1 = 1L << (1 * ColCount + 1),
            Row2Col1 = 1L << (2 * ColCount + 1),
            Row3Col1 = 1L << (3 * ColCount + 1),
            Row4Col1 = 1L << (4 * ColCount + 1),
            Row5Col1 = 1L << (5 * ColCount + 1),

            Row0Col2 = 1L << (0 * ColCount + 2),
            Row1Col2 = 1L << (1 * ColCount + 2),
            Row2Col2 = 1L << (2 * ColCount + 2),
            Row3Col2 = 1L << (3 * ColCount + 2),
            Row4Col2 = 1L << (4 * ColCount + 2),
            Row5Col2 = 1L << (5 * ColCount + 2),

            Row0Col3 = 1L << (0 * ColCount + 3),
            Row1Col3 = 1L << (1 * ColCount + 3),
            Row2Col3 = 1L << (2 * ColCount + 3),
            Row3Col3 = 1L << (3 * ColCount + 3),
            Row4Col3 = 1L << (4 * ColCount + 3),
            Row5Col3 = 1L << (5 * ColCount + 3),

            Row0Col4 = 1L << (0 * ColCount + 4),
            Row1Col4 = 1L << (1 * ColCount + 4),
            Row2Col4 = 1L << (2 * ColCount + 4),
            Row3Col4 = 1L << (3 * ColCount + 4),
            Row4Col4 = 1L << (4 * ColCount + 4),
            Row5Col4 = 1L << (5 * ColCount + 4),

            Row0Col5 = 1L << (0 * ColCount + 5),
            Row1Col5 = 1L << (1 * ColCount + 5),
            Row2Col5 = 1L << (2 * ColCount + 5),
            Row3Col5 = 1L << (3 * ColCount + 5),
            Row4Col5 = 1L << (4 * ColCount + 5),
            Row5Col5 = 1L << (5 * ColCount + 5),

            Row0Col6 = 1L << (0 * ColCount + 6),
            Row1Col6 = 1L << (1 * ColCount + 6),
            Row2Col6 = 1L << (2 * ColCount + 6),
            Row3Col6 = 1L << (3 * ColCount + 6),
            Row4Col6 = 1L << (4 * ColCount + 6),
            Row5Col6 = 1L << (5 * ColCount + 6),

            /// <summary>
            /// 1L &lt;&lt; 42 minus one turns on bits 0 through 41 and leaves every higher bit off,
            /// so All holds exactly the 42 grid cells.
            /// </summary>
            All = (1L << (RowCount * ColCount)) - 1
        }

        /// <summary>
        /// These two constants size both the bit layout and the range checks in Create. The enum
        /// members, Matrix and GetPos spell out the same 6x7 grid by hand, so all of them must stay
        /// in step with these values.
        /// </summary>
        const int RowCount = 6;
        const int ColCount = 7;

        /// <summary>
        /// This is the only state. default(DataCellPosSet) has it at zero, so an uninitialized
        /// struct, new DataCellPosSet() and Empty are all the same empty set.
        /// </summary>
        readonly DataCellPosSetEnum set;

        /// <summary>
        /// An invalid or out-of-range position yields an empty set rather than throwing, through
        /// Create(DataCellPos).
        /// </summary>
        public DataCellPosSet(DataCellPos item0)
        {
            this.set = Create(item0);
        }

        DataCellPosSet(DataCellPosSetEnum set)
        {
            this.set = set;
        }

        public static readonly DataCellPosSet Empty = default(DataCellPosSet);
        public static readonly DataCellPosSet All = new DataCellPosSet(DataCellPosSetEnum.All);

        /// <summary>
        /// Lets Create map [row, col] to its single-bit flag with a direct lookup. The first index
        /// is the row, so Matrix[1, 0] is Row1Col0, bit 7.
        /// </summary>
        static readonly DataCellPosSetEnum[,] Matrix = new[,]
        {
            {
                DataCellPosSetEnum.Row0Col0,
                DataCellPosSetEnum.Row0Col1,
                DataCellPosSetEnum.Row0Col2,
                DataCellPosSetEnum.Row0Col3,
                DataCellPosSetEnum.Row0Col4,
                DataCellPosSetEnum.Row0Col5,
                DataCellPosSetEnum.Row0Col6
            },
            {
                DataCellPosSetEnum.Row1Col0,
                DataCellPosSetEnum.Row1Col1,
                DataCellPosSetEnum.Row1Col2,
                DataCellPosSetEnum.Row1Col3,
                DataCellPosSetEnum.Row1Col4,
                DataCellPosSetEnum.Row1Col5,
                DataCellPosSetEnum.Row1Col6
            },
            {
                DataCellPosSetEnum.Row2Col0,
                DataCellPosSetEnum.Row2Col1,
                DataCellPosSetEnum.Row2Col2,
                DataCellPosSetEnum.Row2Col3,
                DataCellPosSetEnum.Row2Col4,
                DataCellPosSetEnum.Row2Col5,
                DataCellPosSetEnum.Row2Col6
            },
            {
                DataCellPosSetEnum.Row3Col0,
                DataCellPosSetEnum.Row3Col1,
                DataCellPosSetEnum.Row3Col2,
                DataCellPosSetEnum.Row3Col3,
                DataCellPosSetEnum.Row3Col4,
                DataCellPosSetEnum.Row3Col5,
                DataCellPosSetEnum.Row3Col6
            },
            {
                DataCellPosSetEnum.Row4Col0,
                DataCellPosSetEnum.Row4Col1,
                DataCellPosSetEnum.Row4Col2,
                DataCellPosSetEnum.Row4Col3,
                DataCellPosSetEnum.Row4Col4,
                DataCellPosSetEnum.Row4Col5,
                DataCellPosSetEnum.Row4Col6
            },
            {
                DataCellPosSetEnum.Row5Col0,
                DataCellPosSetEnum.Row5Col1,
                DataCellPosSetEnum.Row5Col2,
                DataCellPosSetEnum.Row5Col3,
                DataCellPosSetEnum.Row5Col4,
                DataCellPosSetEnum.Row5Col5,
                DataCellPosSetEnum.Row5Col6
            },
        };

        /// <summary>
        /// Collects the Pos of every cell that the DataCellSet enumerates. A null set gives Empty,
        /// and positions that fail Create's range check are dropped silently.
        /// </summary>
        public static DataCellPosSet Union(DataCellSet set)
        {
            if (set == null)
                return Empty;
            var result = new DataCellPosSet();
            foreach (var cell in set)
                result = result.Add(cell.Pos);
            return result;
        }

        /// <summary>
        /// ORs every set in the list together. Both a null list and an empty list give Empty.
        /// </summary>
        public static DataCellPosSet Union(List<DataCellPosSet> list)
        {
            if (list == null)
                return Empty;
            var result = new DataCellPosSet();
            for (int i = 0; i < list.Count; i++)
                result = result.Union(list[i]);
            return result;
        }

        /// <summary>
        /// Same as above, taking the Pos of each DataCell. Out-of-range positions add nothing.
        /// </summary>
        public static DataCellPosSet Union(List<DataCell> list)
        {
            if (list == null)
                return Empty;
            var result = new DataCellPosSet();
            for (int i = 0; i < list.Count; i++)
                result = result.Add(list[i].Pos);
            return result;
        }

        public static DataCellPosSet Union(List<DataCellPos> list)
        {
            if (list == null)
                return Empty;
            var result = new DataCellPosSet();
            for (int i = 0; i < list.Count; i++)
                result = result.Add(list[i]);
            return result;
        }

        /// <summary>
        /// Passing the same position twice gives a one-element set, and an out-of-range position
        /// contributes nothing.
        /// </summary>
        public static DataCellPosSet Union(DataCellPos cell0, DataCellPos cell1)
        {
            var result = new DataCellPosSet();
            result = result.Add(cell0);
            result = result.Add(cell1);
            return result;
        }

        /// <summary>
        /// Inverse of Matrix, and it accepts exactly one bit. Empty or a multi-bit value falls to
        /// default and throws, which is how First and Enumerator.Current fail on an empty or
        /// exhausted set.
        /// </summary>
        static DataCellPos GetPos(DataCellPosSetEnum pos)
        {
            switch (pos)
            {
                case DataCellPosSetEnum.Row0Col0: return new DataCellPos(0, 0);
                case DataCellPosSetEnum.Row1Col0: return new DataCellPos(1, 0);
                case DataCellPosSetEnum.Row2Col0: return new DataCellPos(2, 0);
                case DataCellPosSetEnum.Row3Col0: return new DataCellPos(3, 0);

                case DataCellPosSetEnum.Row4Col0: return new DataCellPos(4, 0);
                case DataCellPosSetEnum.Row5Col0: return new DataCellPos(5, 0);
                case DataCellPosSetEnum.Row0Col1: return new DataCellPos(0, 1);
                case DataCellPosSetEnum.Row1Col1: return new DataCellPos(1, 1);

                case DataCellPosSetEnum.Row2Col1: return new DataCellPos(2, 1);
                case DataCellPosSetEnum.Row3Col1: return new DataCellPos(3, 1);
                case DataCellPosSetEnum.Row4Col1: return new DataCellPos(4, 1);
                case DataCellPosSetEnum.Row5Col1: return new DataCellPos(5, 1);

                case DataCellPosSetEnum.Row0Col2: return new DataCellPos(0, 2);
                case DataCellPosSetEnum.Row1Col2: return new DataCellPos(1, 2);
                case DataCellPosSetEnum.Row2Col2: return new DataCellPos(2, 2);
                case DataCellPosSetEnum.Row3Col2: return new DataCellPos(3, 2);

                case DataCellPosSetEnum.Row4Col2: return new DataCellPos(4, 2);
                case DataCellPosSetEnum.Row5Col2: return new DataCellPos(5, 2);
                case DataCellPosSetEnum.Row0Col3: return new DataCellPos(0, 3);
                case DataCellPosSetEnum.Row1Col3: return new DataCellPos(1, 3);

                case DataCellPosSetEnum.Row2Col3: return new DataCellPos(2, 3);
                case DataCellPosSetEnum.Row3Col3: return new DataCellPos(3, 3);
                case DataCellPosSetEnum.Row4Col3: return new DataCellPos(4, 3);
                case DataCellPosSetEnum.Row5Col3: return new DataCellPos(5, 3);

                case DataCellPosSetEnum.Row0Col4: return new DataCellPos(0, 4);
                case DataCellPosSetEnum.Row1Col4: return new DataCellPos(1, 4);
                case DataCellPosSetEnum.Row2Col4: return new DataCellPos(2, 4);
                case DataCellPosSetEnum.Row3Col4: return new DataCellPos(3, 4);

                case DataCellPosSetEnum.Row4Col4: return new DataCellPos(4, 4);
                case DataCellPosSetEnum.Row5Col4: return new DataCellPos(5, 4);
                case DataCellPosSetEnum.Row0Col5: return new DataCellPos(0, 5);
                case DataCellPosSetEnum.Row1Col5: return new DataCellPos(1, 5);

                case DataCellPosSetEnum.Row2Col5: return new DataCellPos(2, 5);
                case DataCellPosSetEnum.Row3Col5: return new DataCellPos(3, 5);
                case DataCellPosSetEnum.Row4Col5: return new DataCellPos(4, 5);
                case DataCellPosSetEnum.Row5Col5: return new DataCellPos(5, 5);

                case DataCellPosSetEnum.Row0Col6: return new DataCellPos(0, 6);
                case DataCellPosSetEnum.Row1Col6: return new DataCellPos(1, 6);
                case DataCellPosSetEnum.Row2Col6: return new DataCellPos(2, 6);
                case DataCellPosSetEnum.Row3Col6: return new DataCellPos(3, 6);

                case DataCellPosSetEnum.Row4Col6: return new DataCellPos(4, 6);
                case DataCellPosSetEnum.Row5Col6: return new DataCellPos(5, 6);

                default:
                    throw new ArgumentOutOfRangeException($"GetPos({pos}) failed because it contains more than or less than one position");
            }
        }

        /// <summary>
        /// Either a failed IsValid check or a failed range check gives Empty. Callers OR that in
        /// harmlessly and Contains treats it as absent.
        /// </summary>
        private static DataCellPosSetEnum Create(DataCellPos pos)
        {
            if (pos.IsValid)
                return Create(pos.Row, pos.Col);
            return DataCellPosSetEnum.Empty;
        }

        /// <summary>
        /// Out-of-range row or col returns Empty instead of throwing. As a result Add and Except
        /// ignore such positions and Contains reports false for them.
        /// </summary>
        private static DataCellPosSetEnum Create(int row, int col)
        {
            if (row < 0 || row >= RowCount || col < 0 || col >= ColCount)
                return DataCellPosSetEnum.Empty;
            return Matrix[row, col];
        }

        /// <summary>
        /// Isolates the lowest set bit with two's-complement arithmetic. set - 1 clears that bit
        /// and sets every bit below it, so ~(set - 1) keeps the bit and clears all lower ones.
        /// Example: set = 20 (10100b), 19 = 10011b, and 10100b &amp; ~10011b = 00100b = 4. For
        /// Empty, 0 - 1 is all ones, its complement is 0, and the result is Empty.
        /// </summary>
        private static DataCellPosSetEnum ExtractFirst(DataCellPosSetEnum set)
        {
            return set & ~(set - 1);
        }

        /// <summary>
        /// Returns the position with the smallest row, then the smallest column. On an empty set
        /// ExtractFirst gives Empty and GetPos throws ArgumentOutOfRangeException, so check Any
        /// first.
        /// </summary>
        public DataCellPos First()
        {
            return GetPos(ExtractFirst(set));
        }

        public DataCellPosSet Union(DataCellPosSet items)
        {
            return new DataCellPosSet(set | items.set);
        }

        public DataCellPosSet Add(DataCellPos pos)
        {
            return Add(pos.Row, pos.Col);
        }

        /// <summary>
        /// ORs in a single bit. Adding a position already present returns an equal set, and an
        /// invalid row or col leaves the set unchanged because Create gives Empty.
        /// </summary>
        public DataCellPosSet Add(int row, int col)
        {
            return new DataCellPosSet(set | Create(row, col));
        }

        public DataCellPosSet Intersect(DataCellPosSet items)
        {
            return new DataCellPosSet(set & items.set);
        }

        /// <summary>
        /// Set difference: masks off every bit that is present in items.
        /// </summary>
        public DataCellPosSet Except(DataCellPosSet items)
        {
            return new DataCellPosSet(set & ~items.set);
        }

        /// <summary>
        /// Uses the range-only Create(int, int) overload, so an out-of-range item leaves the set
        /// unchanged.
        /// </summary>
        public DataCellPosSet Except(DataCellPos item)
        {
            return new DataCellPosSet(set & ~Create(item.Row, item.Col));
        }

        /// <summary>
        /// The explicit Empty test is required. Contains(Empty) computes (set &amp; 0) == 0, which
        /// is true for any set, so without the test an out-of-range position would count as
        /// present.
        /// </summary>
        public bool Contains(int row, int col)
        {
            var bit = Create(row, col);
            return bit != DataCellPosSetEnum.Empty && Contains(bit);
        }

        public bool Contains(DataCellPos pos)
        {
            var bit = Create(pos);
            return bit != DataCellPosSetEnum.Empty && Contains(bit);
        }

        /// <summary>
        /// Subset test: true when every bit of subset is also in this set. An empty subset always
        /// returns true.
        /// </summary>
        public bool Contains(DataCellPosSet subset)
        {
            return Contains(subset.set);
        }

        private bool Contains(DataCellPosSetEnum subset)
        {
            return (set & subset) == subset;
        }

        /// <summary>
        /// Counts set bits in parallel. Example for 1011b: step one leaves per-pair counts 01 and
        /// 10 (0110b), and step two adds the pairs into 0011b = 3. Step three folds nibbles into
        /// per-byte counts. Multiplying by h01 sums all eight byte counts into the top byte, and
        /// &gt;&gt; 56 reads it out as 3.
        /// </summary>
        public int Count
        {
            get
            {
                const ulong m1 = 0x5555555555555555; /* binary: 0101... */
                const ulong m2 = 0x3333333333333333; /* binary: 00110011.. */
                const ulong m4 = 0x0f0f0f0f0f0f0f0f; /* binary:  4 zeros,  4 ones ... */
                const ulong h01 = 0x0101010101010101; /* the sum of 256 to the power of 0,1,2,3... */
                ulong x = (ulong)set;
                x -= (x >> 1) & m1;
                x = (x & m2) + ((x >> 2) & m2);
                x = (x + (x >> 4)) & m4;
                return (int)((x * h01) >> 56);
            }
        }

        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Mutable struct that holds its own copy of the bits and consumes the lowest one on each
        /// step. It yields row 0 columns 0 to 6, then row 1, and so on, and it never affects the
        /// set it came from.
        /// </summary>
        public struct Enumerator
        {
            DataCellPosSetEnum set;
            DataCellPosSetEnum current;

            public Enumerator(DataCellPosSet set)
            {
                this.set = set.set;
                this.current = DataCellPosSetEnum.Empty;
            }

            /// <summary>
            /// current takes the lowest remaining bit and XOR removes it from set. When no bits
            /// remain, current is Empty and the method returns false. Example: for bits {3, 9} it
            /// yields bit 3, then bit 9, then false.
            /// </summary>
            public bool MoveNext()
            {
                current = ExtractFirst(set);
                set = set ^ current;
                return current != DataCellPosSetEnum.Empty;
            }

            /// <summary>
            /// Valid only after MoveNext has returned true. Before the first call or after the end,
            /// current is Empty and GetPos throws.
            /// </summary>
            public DataCellPos Current => GetPos(current);
        }


        /// <summary>
        /// Clears the caller's list first, so afterwards it holds only this set's positions, in
        /// enumeration order. The list must not be null.
        /// </summary>
        public void GetCells(List<DataCellPos> cells)
        {
            cells.Clear();
            foreach (var cell in this)
                cells.Add(cell);
        }

        /// <summary>
        /// Equality, the operators and the hash code all depend only on the bits.
        /// </summary>
        public bool Equals(DataCellPosSet other)
        {
            return set == other.set;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            return obj is DataCellPosSet && Equals((DataCellPosSet)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return set.GetHashCode();
            }
        }

        public bool Any()
        {
            return set != DataCellPosSetEnum.Empty;
        }

        public bool IsEmpty()
        {
            return set == DataCellPosSetEnum.Empty;
        }

        /// <summary>
        /// Walks the set in enumeration order. A negative index or one at or beyond Count returns
        /// DataCellPos.Invalid instead of throwing. Example: for {(0,3),(2,1)}, GetAt(0) is (0,3),
        /// GetAt(1) is (2,1) and GetAt(2) is Invalid.
        /// </summary>
        public DataCellPos GetAt(int index)
        {
            int count = 0;
            foreach (var pos in this)
            {
                if (count == index)
                    return pos;
                count++;
            }

            return DataCellPos.Invalid;
        }

        /// <summary>
        /// Draws row 5 at the top and row 0 at the bottom, with '1' for a member and '.' otherwise.
        /// Each row is preceded by a newline and a tab, so the text starts with a newline.
        /// </summary>
        public string FormatMatrix()
        {
            var builder = new System.Text.StringBuilder();
            for (int row = RowCount - 1; row >= 0; row--)
            {
                builder.Append("\n\t");
                for (int col = 0; col < ColCount; col++)
                {
                    builder.Append(Contains(row, col) ? "1" : ".");
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// A Flags enum's ToString joins member names with ", ", which is replaced here by "|". A
        /// value that exactly matches one member, such as 0 or All, prints as the single name
        /// "Empty" or "All".
        /// </summary>
        public override string ToString()
        {
            return set.ToString().Replace(", ", "|");
        }

        public static bool operator ==(DataCellPosSet set1, DataCellPosSet set2)
        {
            return set1.set == set2.set;
        }

        public static bool operator !=(DataCellPosSet set1, DataCellPosSet set2)
        {
            return !(set1 == set2);
        }
    }

    /// <summary>
    /// Stores cells compactly: one CellCompact per distinct (type, state) pair, each holding the
    /// positions of every cell with that pair.
    /// </summary>
    public class DataCellSet
    {
        public readonly List<CellCompact> cells;

        /// <summary>
        /// where each position contain no more than one cell
        /// </summary>
        public DataCellSet(List<DataCell> cells)
        {
            this.cells = new List<CellCompact>();
            // The using block disposes the temporary dictionary when the block ends, so every
            // group is copied into this.cells before leaving it.
            using (var temp = TempDictionary<long, DataCellPosSet>.Alloc(Singleton<Int64EqualityComparer>.Instance))
            {
                foreach (var cell in cells)
                {
                    // Packs the type into the upper 32 bits and the state into the lower 32. The
                    // uint cast stops a negative state from sign-extending over the type bits.
                    // Example: type 3 and state 5 give 0x0000000300000005.
                    long key = ((long)cell.type << 32) | (uint)cell.state;

                    // Adds each cell's position to its group. Repeating a position in the same
                    // group collapses to one bit, and a row or col outside the grid is dropped by
                    // Add. Under the stated precondition, no position appears in more than one
                    // group.
                    if (temp.ContainsKey(key))
                    {
                        temp[key] = temp[key].Add(cell.row, cell.col);
                    }
                    else
                    {
                        temp[key] = DataCellPosSet.Empty.Add(cell.row, cell.col);
                    }
                }

                // Unpacks each key: >> 32 recovers the type, and the cast to CellState relies on
                // the conversion keeping the low bits. The order of cells follows the dictionary's
                // enumeration order.
                foreach (var pair in temp)
                {
                    var type = (CellType)(pair.Key >> 32);
                    var state = (CellState)pair.Key;
                    this.cells.Add(new CellCompact(type, state, pair.Value));
                }
            }
        }

        // where each position contain no more than one cell.
        public DataCellSet(DataBoard board, DataCellPosSet generateCells)
        {
            // Groups the board cells at the given positions in the same way. The position recorded
            // is the returned cell's own row and col.
            using (var temp = TempDictionary<long, DataCellPosSet>.Alloc(Singleton<Int64EqualityComparer>.Instance))
            {
                foreach (var pos in generateCells)
                {
                    var cell = board.GetCell(pos);
                    long key = ((long)cell.type << 32) | (uint)cell.state;

                    if (temp.ContainsKey(key))
                    {
                        temp[key] = temp[key].Add(cell.row, cell.col);
                    }
                    else
                    {
                        temp[key] = DataCellPosSet.Empty.Add(cell.row, cell.col);
                    }
                }

                // Sized to the number of distinct (type, state) groups.
                this.cells = new List<CellCompact>(temp.Count);
                foreach (var pair in temp)
                {
                    var type = (CellType)(pair.Key >> 32);
                    var state = (CellState)pair.Key;
                    this.cells.Add(new CellCompact(type, state, pair.Value));
                }
            }
        }


        public Enumerator GetEnumerator()
        {
            return new Enumerator(cells.GetEnumerator());
        }

        /// <summary>
        /// Flattens the groups into individual DataCell values, yielding every position of one
        /// group before moving to the next.
        /// </summary>
        public struct Enumerator
        {
            List<CellCompact>.Enumerator listEnumerator;
            DataCellPosSet.Enumerator cellEnumerator;

            public Enumerator(List<CellCompact>.Enumerator listEnumerator)
            {
                this.listEnumerator = listEnumerator;
                // A default position enumerator has no bits, so the first MoveNext falls straight
                // through to the list loop.
                this.cellEnumerator = new DataCellPosSet.Enumerator();
            }

            /// <summary>
            /// Finishes the current group first. Otherwise it advances through the list, skipping
            /// any group whose position set is empty, and returns false once the list is exhausted.
            /// </summary>
            public bool MoveNext()
            {
                if (cellEnumerator.MoveNext())
                    return true;

                while (listEnumerator.MoveNext())
                {
                    cellEnumerator = listEnumerator.Current.poses.GetEnumerator();
                    if (cellEnumerator.MoveNext())
                        return true;
                }

                return false;
            }

            /// <summary>
            /// Rebuilds a DataCell from the current group's type and state and the current
            /// position. Valid only after MoveNext has returned true.
            /// </summary>
            public DataCell Current
            {
                get
                {
                    var compact = listEnumerator.Current;
                    var pos = cellEnumerator.Current;
                    return new DataCell(compact.type, compact.state, pos.Row, pos.Col);
                }
            }
        }

        /// <summary>
        /// One group: a (type, state) pair and the set of positions that share it.
        /// </summary>
        public struct CellCompact
        {
            public readonly CellType type;
            public readonly CellState state;
            public readonly DataCellPosSet poses;

            public CellCompact(CellType type, CellState state, DataCellPosSet poses)
            {
                this.type = type;
                this.state = state;
                this.poses = poses;
            }
        }
    }

    /// <summary>
    /// Immutable set of the indices 0 to 7, one bit each in a byte. Unlike DataCellPosSet, an
    /// out-of-range index throws rather than being ignored.
    /// </summary>
    public struct DataIndexSet
    {
        [Flags]
        enum IndexSetEnum : byte
        {
            Empty = 0,
            Index0 = 1 << 0,
            Index1 = 1 << 1,
            Index2 = 1 << 2,
            Index3 = 1 << 3,
            Index4 = 1 << 4,
            Index5 = 1 << 5,
            Index6 = 1 << 6,
            Index7 = 1 << 7,
        }

        readonly IndexSetEnum set;

        public DataIndexSet(int item0)
        {
            this.set = Create(item0);
        }

        /// <summary>
        /// Duplicate arguments collapse to one member, and any argument outside 0 to 7 throws.
        /// </summary>
        public DataIndexSet(int item0, int item1)
        {
            var set = new DataIndexSet(item0);
            set = set.Add(item1);
            this.set = set.set;
        }

        public DataIndexSet(int item0, int item1, int item2)
        {
            var set = new DataIndexSet(item0);
            set = set.Add(item1);
            set = set.Add(item2);
            this.set = set.set;
        }

        DataIndexSet(IndexSetEnum set)
        {
            this.set = set;
        }

        /// <summary>
        /// Byte version of the lowest-bit trick; the byte casts keep the arithmetic within 8 bits.
        /// ~x + 1 is -x, so x | -x sets the lowest one bit and everything above it. Complementing
        /// that leaves only the bits below it, and adding 1 lands on the lowest set bit. Example: x
        /// = 00010100b gives -x = 11101100b, OR = 11111100b, complement = 00000011b, plus 1 =
        /// 00000100b. Empty gives 255 + 1, which wraps to 0.
        /// </summary>
        static IndexSetEnum ExtractFirst(IndexSetEnum set)
        {
            return (IndexSetEnum)((byte)~((byte)set | (byte)((byte)~(byte)set + 1)) + 1);
        }

        /// <summary>
        /// Throws for Empty or for several bits, so First on an empty set and Current outside a
        /// valid step both throw.
        /// </summary>
        static int GetIndex(IndexSetEnum single)
        {
            switch (single)
            {
                case IndexSetEnum.Index0: return 0;
                case IndexSetEnum.Index1: return 1;
                case IndexSetEnum.Index2: return 2;
                case IndexSetEnum.Index3: return 3;
                case IndexSetEnum.Index4: return 4;
                case IndexSetEnum.Index5: return 5;
                case IndexSetEnum.Index6: return 6;
                case IndexSetEnum.Index7: return 7;
                default:
                    throw new ArgumentOutOfRangeException(nameof(single));
            }
        }

        /// <summary>
        /// Throws outside 0 to 7, so Add, Contains(int), Except(int) and the constructors all throw
        /// for such indices.
        /// </summary>
        private static IndexSetEnum Create(int index)
        {
            switch (index)
            {
                case 0: return IndexSetEnum.Index0;
                case 1: return IndexSetEnum.Index1;
                case 2: return IndexSetEnum.Index2;
                case 3: return IndexSetEnum.Index3;
                case 4: return IndexSetEnum.Index4;
                case 5: return IndexSetEnum.Index5;
                case 6: return IndexSetEnum.Index6;
                case 7: return IndexSetEnum.Index7;
                default:
                    throw new ArgumentOutOfRangeException(nameof(index));
            }
        }

        public DataIndexSet Union(DataIndexSet items)
        {
            return new DataIndexSet((IndexSetEnum)((byte)set | (byte)items.set));
        }

        public DataIndexSet Add(int index)
        {
            return new DataIndexSet((IndexSetEnum)((byte)set | (byte)Create(index)));
        }

        public DataIndexSet Except(DataIndexSet items)
        {
            return new DataIndexSet((IndexSetEnum)((byte)set & (byte)~items.set));
        }

        public DataIndexSet Except(int item)
        {
            return new DataIndexSet((IndexSetEnum)((byte)set & (byte)~Create(item)));
        }

        public bool Contains(int index)
        {
            return Contains(Create(index));
        }

        public bool Contains(DataIndexSet subset)
        {
            return Contains(subset.set);
        }

        /// <summary>
        /// True when every bit of subset is present. An empty subset always gives true.
        /// </summary>
        private bool Contains(IndexSetEnum subset)
        {
            return ((byte)set & (byte)subset) == (byte)subset;
        }

        /// <summary>
        /// Same parallel bit count as DataCellPosSet.Count. Only the low byte can be nonzero, so
        /// the result is 0 to 8.
        /// </summary>
        public int Count()
        {
            const ulong m1 = 0x5555555555555555; /* binary: 0101... */
            const ulong m2 = 0x3333333333333333; /* binary: 00110011.. */
            const ulong m4 = 0x0f0f0f0f0f0f0f0f; /* binary:  4 zeros,  4 ones ... */
            const ulong h01 = 0x0101010101010101; /* the sum of 256 to the power of 0,1,2,3... */
            ulong x = (byte)set; /* Count bits set, from stanford bit twiddling hacks */
            x -= (x >> 1) & m1;
            x = (x & m2) + ((x >> 2) & m2);
            x = (x + (x >> 4)) & m4;
            return (int)((x * h01) >> 56);
        }

        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }


        /// <summary>
        /// Works on its own copy of the bits and yields indices in ascending order by repeatedly
        /// removing the lowest bit.
        /// </summary>
        public struct Enumerator
        {
            IndexSetEnum set;
            IndexSetEnum current;

            public Enumerator(DataIndexSet set)
            {
                this.set = set.set;
                this.current = IndexSetEnum.Empty;
            }

            public bool MoveNext()
            {
                current = ExtractFirst(set);
                set = set ^ current;
                return current != IndexSetEnum.Empty;
            }

            /// <summary>
            /// Valid only after MoveNext has returned true. Otherwise current is Empty and GetIndex
            /// throws.
            /// </summary>
            public int Current => GetIndex(current);
        }


        public bool Any()
        {
            return !IsEmpty();
        }

        public bool IsEmpty()
        {
            return set == IndexSetEnum.Empty;
        }

        /// <summary>
        /// Returns the smallest index and throws ArgumentOutOfRangeException on an empty set.
        /// </summary>
        public int First()
        {
            return GetIndex(ExtractFirst(set));
        }
    }

    /// <summary>
    /// Fixed eight-slot array held in fields. As a value type, assigning it copies all eight slots,
    /// so a write through a copy never reaches the original.
    /// </summary>
    public struct DataSimpleArray<T> : IEnumerable<KeyValuePair<int, T>>
    {
        T item0, item1, item2, item3, item4, item5, item6, item7;

        /// <summary>
        /// Fills every slot with the same value. A default-constructed instance holds default(T) in
        /// all eight.
        /// </summary>
        public DataSimpleArray(T items)
        {
            this.item0 = items;
            this.item1 = items;
            this.item2 = items;
            this.item3 = items;
            this.item4 = items;
            this.item5 = items;
            this.item6 = items;
            this.item7 = items;
        }

        /// <summary>
        /// Enumerating through the interface boxes the struct. The iterator works on a copy of
        /// this, so writes made after enumeration starts are not seen.
        /// </summary>
        IEnumerator<KeyValuePair<int, T>> IEnumerable<KeyValuePair<int, T>>.GetEnumerator()
        {
            foreach (var pair in this)
                yield return pair;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            foreach (var pair in this)
                yield return pair;
        }

        /// <summary>
        /// Only 0 to 7 are valid. Any other index throws in both get and set.
        /// </summary>
        public T this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return item0;
                    case 1: return item1;
                    case 2: return item2;
                    case 3: return item3;
                    case 4: return item4;
                    case 5: return item5;
                    case 6: return item6;
                    case 7: return item7;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(index));
                }
            }
            set
            {
                switch (index)
                {
                    case 0: this.item0 = value; break;
                    case 1: this.item1 = value; break;
                    case 2: this.item2 = value; break;
                    case 3: this.item3 = value; break;
                    case 4: this.item4 = value; break;
                    case 5: this.item5 = value; break;
                    case 6: this.item6 = value; break;
                    case 7: this.item7 = value; break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(index));
                }
            }
        }

        /// <summary>
        /// Resets every slot to default(T). Called on a readonly field or on a copy, it clears only
        /// that copy.
        /// </summary>
        public void Clear()
        {
            item0 = default(T);
            item1 = default(T);
            item2 = default(T);
            item3 = default(T);
            item4 = default(T);
            item5 = default(T);
            item6 = default(T);
            item7 = default(T);
        }

        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Takes a snapshot of the array when created and visits all eight slots, including ones
        /// never assigned.
        /// </summary>
        public struct Enumerator
        {
            readonly DataSimpleArray<T> array;
            int index;

            public Enumerator(DataSimpleArray<T> array)
            {
                this.array = array;
                this.index = -1;
            }

            /// <summary>
            /// index starts at -1, so the first call moves to slot 0. The method returns false once
            /// index reaches 8.
            /// </summary>
            public bool MoveNext()
            {
                index++;
                return index < 8;
            }

            /// <summary>
            /// Before the first MoveNext, or after it returns false, index is outside 0 to 7 and
            /// the indexer throws.
            /// </summary>
            public KeyValuePair<int, T> Current => new KeyValuePair<int, T>(index, array[index]);
        }
    }
}
