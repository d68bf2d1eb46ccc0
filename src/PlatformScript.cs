/*
 * Fills a stair with colour balls and pickups and bounces the player ball off it. The setup
 * methods spawn GameManager's colorBall prefab as children. Each puts one ball in the player's
 * current colour, and normal platforms also put one ball in each other current colour on its own
 * point and may activate leftover points. On landing, CollisionWithPlayer relaunches the ball,
 * awards a point and updates GameManager's collection streak according to didCollect.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class PlatformScript : MonoBehaviour
{
    public List<Transform> points;
    public int orderNum;
    public float verticalPush, horizontalPush;
    [SerializeField] TextMeshPro platformScoreText;
    private GameManager gm;
    public bool didCollect;
    private List<Material> currentColors = new List<Material>();

    private void Awake()
    {
        gm = GameManager.instance;
    }
    public void BallCollected()
    {
        didCollect = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ClearPlatform()
    {
        foreach (Transform point in points)
        {
            point.gameObject.SetActive(false);
        }

        // Destroy is deferred to the end of the frame, so the children and their indices stay in
        // place during this loop; only children not tagged Point are removed.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).CompareTag("Point"))
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }

    public void CreateEmptyPlatform()
    {
      
    }

    public void SetupNormalPlatform()
    {
        // Appends GameManager's current colours to this platform's own list.
        foreach (var item in gm.currentColors)
        {
            currentColors.Add(item);
        }
        if (points.Count< 1)
        {
            Debug.LogError("Not Enogh Points on Platform Set.");
            return;
        }
        Transform point = points[Random.Range(0, points.Count)];
        GameObject colorBallGo = Instantiate(gm.colorBall, transform);
        colorBallGo.transform.parent = transform;
        colorBallGo.transform.position = point.position + new Vector3(0, 0.25f, 0);
        colorBallGo.GetComponent<MeshRenderer>().sharedMaterial = new Material(gm.standartMat);
        colorBallGo.GetComponent<MeshRenderer>().material.color = gm.player.GetComponent<MeshRenderer>().material.color;
        // Removing the used point from the list keeps the other colours off it.
        points.Remove(point);
        List<Transform> availablePoints = new List<Transform>();
        foreach (var item in points)
        {
            availablePoints.Add(item);
        }
        foreach (Material col in currentColors)
        {
            // Skips the colour that matches the player's, which already got its ball above.
            if (col.color != gm.player.GetComponent<MeshRenderer>().sharedMaterial.color)
            {
                Transform restPoint = null;
                // Keeps picking at random until it finds a point whose GameObject is inactive in
                // the hierarchy.
                while (restPoint == null || restPoint.gameObject.activeInHierarchy)
                {
                    restPoint = availablePoints[Random.Range(0, availablePoints.Count)];
                }
                GameObject randomColorGo = Instantiate(gm.colorBall, transform);
                randomColorGo.transform.parent = transform;
                randomColorGo.transform.position = restPoint.position + new Vector3(0, 0.25f, 0);
                randomColorGo.GetComponent<MeshRenderer>().material = new Material(col);
                randomColorGo.GetComponent<MeshRenderer>().material.color = col.color;
                availablePoints.Remove(restPoint);
            }
        }

        if (GetComponent<MovingPlatform>())
        {
            return;
        }
        else
        {
            foreach (var item in availablePoints)
            {
                // The activation chance in percent is timeScale × 20: at timeScale 1 a roll of
                // 0–99 must be below 20, at 2 below 40, and from 5 upward every point turns on.
                if (item && (Random.Range(0, 100) < (Time.timeScale * 2f) * 10f))
                {
                    item.gameObject.SetActive(true);
                }
            }
        }
    }

    public void SetupMovingBallPlatform()
    {
        if (points.Count < 1)
        {
            Debug.LogError("Not Enogh Points on Platform Set.");
            return;
        }
        GameObject colorBallGo = Instantiate(gm.colorBall, transform);
        colorBallGo.transform.parent = transform;
        // Places the ball at a fixed local offset above the platform centre instead of on a point;
        // MovingBall then overwrites its world x every frame.
        colorBallGo.transform.localPosition = new Vector3(0, 0.75f, 0);
        colorBallGo.GetComponent<MeshRenderer>().sharedMaterial = new Material(gm.standartMat);
        colorBallGo.GetComponent<MeshRenderer>().material.color = gm.player.GetComponent<MeshRenderer>().material.color;
        colorBallGo.AddComponent<MovingBall>();
        Debug.Log($"Moving Ball Added");
        
    }

    public void Setup1BallPlatform()
    {
        if (points.Count < 1)
        {
            Debug.LogError("Not Enogh Points on Platform Set.");
            return;
        }
        Transform point = points[Random.Range(0, points.Count)];
        GameObject colorBallGo = Instantiate(gm.colorBall, transform);
        colorBallGo.transform.parent = transform;
        colorBallGo.transform.position = point.position + new Vector3(0, 0.25f, 0);
        colorBallGo.GetComponent<MeshRenderer>().sharedMaterial = new Material(gm.standartMat);
        colorBallGo.GetComponent<MeshRenderer>().material.color = gm.player.GetComponent<MeshRenderer>().material.color;

    }

    public void CollisionWithPlayer(Collision collision)
    {
         
        GameObject go = collision.gameObject;
        Debug.Log("Adding Force to player Ball");
        // Snaps the ball's z onto this platform and zeroes its velocity, so each bounce starts
        // from the same impulse however the ball arrived.
        go.transform.position = new Vector3(go.transform.position.x, go.transform.position.y, transform.position.z);
        Rigidbody rb= go.GetComponent<Rigidbody>();
        rb.velocity = new Vector3();
        rb.AddForce(0, verticalPush, horizontalPush, ForceMode.Impulse);
       GameManager.instance.AwardScore(1);
        platformScoreText.transform.position = collision.contacts[0].point
            + new Vector3(0f, 0.05f, -0.15f);
        platformScoreText.gameObject.SetActive(true);

        if (didCollect)
        {
            // The bonus fires at a streak of 10 only while the flag is set; for example, after a
            // miss sets the count to 1, nine collected landings raise it to 10 and the tenth fires
            // the bonus.
            if (gm.consecutiveCollection >=10 && gm.changePlatformColor)
            {
                go.GetComponent<PlayerBall>().SetTrailActive(true);
                go.GetComponent<PlayerBall>().SetupTrailColor();
                gm.SetRandomPlatformColorSequence(orderNum);
               gm.bonusCollectSound.Play();
                Debug.Log($"Chaging Color");
            }
            gm.consecutiveCollection++;
            // Caps the streak at 10 and clears the flag, so the bonus fires once until a landing
            // without a collection resets both.
            if (gm.consecutiveCollection>10)
            {
                gm.consecutiveCollection = 10;
                gm.changePlatformColor = false;
            }
        }
        else
        {
            // A landing without a collection hides the trail and restarts the streak at 1.
            go.GetComponent<PlayerBall>().SetTrailActive(false);
            gm.consecutiveCollection = 1;
            gm.changePlatformColor = true;
        }
    }

   
}
