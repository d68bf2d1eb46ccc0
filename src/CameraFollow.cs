using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    [SerializeField] GameObject target;

    public bool isFollowing;

    private Vector3 startingPos;

    public float speed = 1;
    public float verticalSpd = 0.5f;
    public float horizontalSpd = 2;

    private GameManager gm;

    // Start is called before the first frame update
    void Start()
    {
        startingPos = transform.position;
        gm = GameManager.instance;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        //sky moving camera
        if (gm.isPlaying)
        {
            // Moves along local axes; with speed 1 the camera rises 0.5 and advances 2 units per
            // second.
            transform.Translate(new Vector3(0, verticalSpd, horizontalSpd) * speed * Time.deltaTime);
        }
    }

    public void RestartLevel()
    {
        // Only position is reset; rotation stays as it is.
        transform.position = startingPos;
    }
}
