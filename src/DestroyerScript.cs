using UnityEngine;

public class DestroyerScript : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        // Removes its object at the first Start, so it never persists.
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
