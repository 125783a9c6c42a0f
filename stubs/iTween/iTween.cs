// Stands in for iTween, the tweening library the game slides the red bar out of the board with.
// MoveBy moves at a steady speed; the ease type is accepted and not applied.
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeOutQuad, linear }

    public enum DimensionMode { mode2D, mode3D }

    private Vector3 left;
    private float speed;

    // Pairs of name and value: Hash("amount", v, "speed", 10f).
    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    // Moves target in world space by "amount" (Vector3) at "speed" (float) units a second.
    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.left = (Vector3)args["amount"];
        tween.speed = (float)args["speed"];
    }

    private void Update()
    {
        Vector3 step = Vector3.MoveTowards(Vector3.zero, left, speed * Time.deltaTime);
        transform.position += step;
        left -= step;
        if (left == Vector3.zero)
            Destroy(this);
    }
}
