/*
 * Pairs a move count with a stack of boards that make up a solution.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class BoardSolution
{
    public int MoveCount { get; set; }
    public Stack<Board> Moves { get; set; }

}
