/*
 * Breadth-first search over board states for the fewest moves that bring block 0 to the right
 * edge, plus one built-in sample board. Each queued BoardMove links to the move it came from, so
 * the path is rebuilt backwards once a goal state is dequeued.
 */
using System.Linq;
using System.Collections.Generic;

public class Puzzle
{
    public static IEnumerable<Board> EasyPuzzles()
    {
        yield return new Board(4, 3, new Block[]
            {
                new Block(BlockOrientation.Orientation.Horizontal, 1, 0, 2),
                new Block(BlockOrientation.Orientation.Horizontal, 3, 0, 2),
                new Block(BlockOrientation.Orientation.Vertical, 0, 2, 2),
                new Block(BlockOrientation.Orientation.Vertical, 0, 3, 2)
          });

    }

    /// <summary>
    /// Returns null when the queue empties without reaching a goal; otherwise Moves holds MoveCount
    /// + 1 boards, with the initial board on top.
    /// </summary>
    public static BoardSolution FindSolutionBFS(Board initial)
    {
        Queue<BoardMove> movesReached = new Queue<BoardMove>(1024);

        movesReached.Enqueue(new BoardMove
        {
            
            Board = initial,
            MoveCount = 0, 
            PreviousMove = null,
            KnownBoards = new HashSet<Board>(),
        });



        // Deduplication uses Board's Equals and GetHashCode; a board is marked when it is first
        // queued, so later paths to it, which breadth-first order never makes shorter, are
        // dropped.
        HashSet<Board> boardsReached = new HashSet<Board>();


        while (movesReached.Count != 0)
        {

            BoardMove currentBoardMove = movesReached.Dequeue();

            // The goal test runs on dequeue: block 0's Column is at least Width - 1, so the first
            // hit is a shortest solution.
            if (currentBoardMove.Board.Blocks[0].Column >= Board.Width - 1)
            {
                var moves = new Stack<Board>(currentBoardMove.MoveCount);
                for (var backTrackMove = currentBoardMove; backTrackMove != null; backTrackMove = backTrackMove.PreviousMove)
                {
                    moves.Push(backTrackMove.Board);
                }
                return new BoardSolution()
                {
                    MoveCount = currentBoardMove.MoveCount,
                    Moves = moves,
                };
            }

            IEnumerable<Board> nextMoves = currentBoardMove.Board.GetLegalMoves();
            
            foreach (Board move in nextMoves)
            {
                if (boardsReached.Contains(move))
                    continue;

                boardsReached.Add(move);


                movesReached.Enqueue(new BoardMove
                {
                    Board = move,
                    MoveCount = currentBoardMove.MoveCount + 1,
                    PreviousMove = currentBoardMove,
                });
            }

	      

	        }

	      // No solution was found. This should only happen if the initial board was wrong.
	        return null;

    }
}
