/*
 * Holds the two directions a block can lie in, nested as BlockOrientation.Orientation.
 */
using UnityEngine;

public class BlockOrientation {
    public enum Orientation {
        Horizontal,
        Vertical
    }
}
