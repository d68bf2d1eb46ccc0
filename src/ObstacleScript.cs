using UnityEngine;

public class ObstacleScript : MonoBehaviour
{
    [SerializeField] GameObject obsGo;
    [SerializeField] float rotatespeed = 10;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (obsGo)
        {
            // Turns about all three world axes by rotatespeed degrees every frame, so the spin
            // rate follows the frame rate.
            obsGo.transform.Rotate(new Vector3(rotatespeed, rotatespeed, rotatespeed), Space.World);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            GameManager.instance.Lose();
        }
    }
}
