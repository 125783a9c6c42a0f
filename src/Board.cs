using System.Linq;
using System.Collections.Generic;

/// <summary>
/// One position of the puzzle: the blocks, the red one at index 0, keep their indexes in every
/// board made from it. Two boards are equal when their blocks are in the same places.
/// </summary>
public class Board
{
    // Read by the solver's goal check, so it is the size of the last board constructed.
    public static int Width;

    public Block[] _blocks;

    public Board(int size, int designMove, Block[] blocks)
    {
        Width = size;
        _blocks = blocks;
    }

    public Block[] Blocks
    {
        get { return _blocks; }
    }

    /// <summary>
    /// Every board one slide of one block away, nearest cells first in each direction. The red
    /// block may end one cell past the right edge, which is the solver's goal.
    /// </summary>
    public IEnumerable<Board> GetLegalMoves()
    {
        for (int i = 0; i < _blocks.Length; i++)
        {
            Block block = _blocks[i];
            int place = block.Orientation == BlockOrientation.Orientation.Horizontal ? block.Column : block.Row;
            int last = Width - block.Length + (i == 0 ? 1 : 0);

            foreach (Board board in Slides(i, Extensions.ReverseRange(place - 1, place)))
                yield return board;
            foreach (Board board in Slides(i, Enumerable.Range(place + 1, last - place)))
                yield return board;
        }
    }

    /// <summary>
    /// Boards with block i moved to each of places in turn, until it meets another block.
    /// </summary>
    IEnumerable<Board> Slides(int i, IEnumerable<int> places)
    {
        Block[] others = _blocks.ExceptElement(i);

        foreach (int place in places)
        {
            // A copy of the struct, so the bar reference stays with the moved block.
            Block moved = _blocks[i];
            if (moved.Orientation == BlockOrientation.Orientation.Horizontal)
                moved._col = place;
            else
                moved._row = place;

            if (others.Any(moved.Intersects))
                yield break;

            yield return new Board(Width, 0, _blocks.ReplaceElement(i, moved));
        }
    }

    public override bool Equals(object obj)
    {
        Board other = obj as Board;
        return other != null && Places().SequenceEqual(other.Places());
    }

    public override int GetHashCode()
    {
        return Places().Aggregate(17, (hash, place) => hash * 31 + place.GetHashCode());
    }

    IEnumerable<(int, int, BlockOrientation.Orientation, int)> Places()
    {
        return _blocks.Select(b => (b.Row, b.Column, b.Orientation, b.Length));
    }
}
