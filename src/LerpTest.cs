/*
 * Moves this object in a straight line from the start marker to the end marker at constant speed
 * and logs its progress every frame.
 */
using UnityEngine;

public class LerpTest : MonoBehaviour
{
    public Transform startMarker;
    public Transform endMarker;
    public float speed = 100.0f;
    private float startTime;
    private float journeyLength;
    private float fracJourney;

    void Start()
    {
        startTime = Time.time;
        journeyLength = Vector3.Distance(startMarker.position, endMarker.position);
        // Overrides any inspector value, so once Start runs the speed is 10 units per second.
        speed = 10.0f;
    }

    void Update()
    {
        float distCovered = (Time.time - startTime) * speed;
        // Vector3.Lerp clamps the fraction at 1, so with markers 50 units apart the object reaches
        // the end after 5 seconds and stays there.
        fracJourney = distCovered / journeyLength;
        transform.position = Vector3.Lerp(startMarker.position, endMarker.position, fracJourney);

        Debug.Log("LertTest : " + (Time.time - startTime) + " " + journeyLength + " " + distCovered + " " + fracJourney);
    }
}
