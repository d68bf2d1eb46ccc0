/*
 * Slides a platform along the x axis, centred on where it stood when Setup ran, but only while
 * Move has switched it on.
 */
using UnityEngine;

public class MovingPlatform : MonoBehaviour
{
    public Vector3 startingPos;
    public float distance, speed;
    public bool isMoving;
    Vector3 leftPos;
    Vector3 rightPos;

    public void Setup(float _distance, float _speed)
    {
        distance = _distance;
        speed = _speed;
        startingPos = this.transform.position;
        leftPos = startingPos - new Vector3(distance, 0, 0);
        rightPos = startingPos + new Vector3(distance, 0, 0);
    }

    public void Move()
    {
        isMoving = true;
    }
    public void Stop()
    {
        isMoving = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMoving)
        {
            // The sine range -1..1 maps to 0..1, so when the sine is 0 the platform sits at
            // startingPos; Setup must run before Move, or both ends stay at the zero vector.
            transform.position = Vector3.Lerp(leftPos, rightPos, (Mathf.Sin(speed * Time.time) + 1) / 2);
        }
    }
}
