using UnityEngine;

public class MovingBall : MonoBehaviour
{
    float startTime;
    Vector3 startPos;
    Vector3 newPos;
    [SerializeField] float speed = 1f;
    [SerializeField] float distance = 1f;
    // Start is called before the first frame update
    void Start()
    {
        startTime = 0;
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        
        newPos = startPos + new Vector3(Mathf.Sin(Time.time * speed), 0, 0) * distance;

        startTime += Time.deltaTime;
        // Swings on world X around zero, not around startPos, with distance as the amplitude.
        // timeSinceLevelLoad restarts the swing on each scene load.
        transform.position = new Vector3(Mathf.Sin(Time.timeSinceLevelLoad * speed) * distance, transform.position.y, transform.position.z);
    }
}
