/*
 * Moves btn at constant speed in a straight line from its starting position toward a point 300
 * units right and 1000 units up, starting when the scene begins.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnchorTestController : MonoBehaviour
{
    public Button btn;

    private float startTime;
    private float journeyLength;
    public Vector3 v3;
    public Vector3 v32;
    public float speed = 10.0f;
    // Use this for initialization
    void Start ()
    {
        v3 = btn.transform.position;
        v32 = new Vector3(btn.transform.position.x + 300, btn.transform.position.y + 1000);
        startTime = Time.time;
        journeyLength = Vector3.Distance(v3, v32);
    }
	
    // Update is called once per frame
    void Update ()
    {
        float distCovered = (Time.time - startTime) * speed;
        // With z at 0 the journey is about 1044 units, so at speed 10 the fraction reaches 1 after
        // roughly 104 seconds; Lerp clamps it there and the button stays on v32.
        float fracJourney = distCovered / journeyLength;
        btn.transform.position = Vector3.Lerp(v3, v32, fracJourney);
        
    }
}
