/*
 * Models one block on a grid as a run of cells starting at (_row, _col) and extending _length
 * cells along its orientation, and tests whether two blocks share any cell. Intersects picks one
 * of four cases by the pair of orientations and compares inclusive cell ranges with IsInRange.
 */
using UnityEngine;

public struct Block {

    public int _row; // block의 0,0 좌표
    public int _col; // block의 0,0 좌표
    public int _length; // 길이 (1 또는 2)
    BlockOrientation.Orientation _orientation;

    /// <summary>
    /// The constructor sets this to null because a struct constructor must assign every field
    /// before it returns.
    /// </summary>
    public Bar bar;

    public Block(BlockOrientation.Orientation orientation, int row, int col, int length) {
        _orientation = orientation;
        _row = row;
        _col = col;
        _length = length;

        bar = null;
    }

    public int Row {
        get { return _row; }
    }

    public int Column {
        get { return _col; }
    }

    public int Length {
        get { return _length; }
    }

    public BlockOrientation.Orientation Orientation {
        get { return _orientation; }
    }

    /// <summary>
    /// Both bounds are inclusive, so a block of length 2 at column 3 covers the range 3 to 4.
    /// </summary>
    static bool IsInRange(int x, int start, int end) {
        return x >= start && x <= end;
    }

    /// <summary>
    /// A horizontal block covers columns Column..Column+Length-1 on one row, and a vertical block
    /// covers rows Row..Row+Length-1 in one column. Two blocks intersect when they share at least
    /// one cell.
    /// </summary>
    public bool Intersects(Block other) {
        if (Orientation == BlockOrientation.Orientation.Horizontal)
        {
            if (other.Orientation == BlockOrientation.Orientation.Horizontal) {
                if (Row != other.Row) {
                    return false;
                }
                // Two inclusive ranges overlap exactly when some endpoint of one lies inside the
                // other. For example, this block at columns 1..2 and the other at 2..3 fail the
                // first test but pass the second, because end column 2 lies in 2..3.
                if (IsInRange(Column, other.Column, other.Column + other.Length - 1)) {
                    return true;
                }
                if (IsInRange(Column + Length - 1, other.Column, other.Column + other.Length - 1)) {
                    return true;
                }
                if (IsInRange(other.Column, Column, Column + Length - 1)) {
                    return true;
                }
                if (IsInRange(other.Column + other.Length - 1, Column, Column + Length - 1)) {
                    return true;
                }
                return false;
            }
            else {
                // The blocks cross only if this block's row lies in the vertical block's row span
                // and the vertical block's single column lies in this block's column span.
                if (!IsInRange(Row, other.Row, other.Row + other.Length - 1)) {
                    return false;
                }
                if (IsInRange(other.Column, Column, Column + Length - 1)) {
                    return true;
                }

                return false;
            }
        }
        else if (other.Orientation == BlockOrientation.Orientation.Horizontal) { 
            // This is the mirror of the horizontal-vertical case: the horizontal block's row must
            // fall in this block's rows, and this block's column must fall in its columns.
            if (!IsInRange(other.Row, Row, Row + Length - 1)) {
                return false;
            }
            if (IsInRange(Column, other.Column, other.Column + other.Length - 1)) {
                return true;
            }

            return false;
        }

        // When both blocks are vertical, the same endpoint test runs on rows, and only within a
        // shared column.
        if (Column != other.Column) {
            return false;
        }

        if (IsInRange(Row, other.Row, other.Row + other.Length - 1)) {
            return true;
        }
        if (IsInRange(Row + Length - 1, other.Row, other.Row + other.Length - 1)) {
            return true;
        }
        if (IsInRange(other.Row, Row, Row + Length - 1)) {
            return true;
        }
        if (IsInRange(other.Row + other.Length - 1, Row, Row + Length - 1)) {
            return true;
        }
        return false;
    }
    
} // end Block
