using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's ball. GameManager colours it and switches its steering; while steering is on,
/// dragging the pointer moves it sideways.
/// </summary>
public class PlayerBall : MonoBehaviour
{
    [SerializeField] float sensitivity = 0.1f;
    private bool canMove = false;
    private Vector3 startPos;
    private Rigidbody rb;
    private MeshRenderer mr;
    private TrailRenderer trail;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
        mr = GetComponent<MeshRenderer>();
        trail = GetComponent<TrailRenderer>();
    }

    // Start is called before the first frame update
    void Start()
    {
        startPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (canMove && Input.GetMouseButton(0))
        {
            transform.position += new Vector3(Input.GetAxis("Mouse X") * sensitivity, 0, 0);
        }
    }

    public void ChangeColor()
    {
        List<Material> colors = GameManager.instance.currentColors;
        mr.material.color = colors[Random.Range(0, colors.Count)].color;
    }

    public void EnableMovement()
    {
        canMove = true;
    }

    public void DisableMovement()
    {
        canMove = false;
    }

    public void Lose()
    {
        rb.velocity = Vector3.zero;
        mr.enabled = false;
    }

    public void KeepPlaying()
    {
        rb.velocity = Vector3.zero;
        mr.enabled = true;
    }

    public void RestartGame()
    {
        transform.position = startPos;
        rb.velocity = Vector3.zero;
        rb.useGravity = false;
        rb.isKinematic = true;
        mr.enabled = true;
        SetTrailActive(false);
    }

    public void SetTrailActive(bool state)
    {
        trail.enabled = state;
    }

    public void SetupTrailColor()
    {
        trail.startColor = mr.material.color;
    }
}
