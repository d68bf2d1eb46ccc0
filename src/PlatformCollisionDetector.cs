/*
 * Detects the player landing on a stair. On landing it plays the jump sound, records the stair's
 * order number and speeds up game time. It then lets the parent PlatformScript bounce the ball and
 * asks GameManager to create and destroy platforms. Coroutines fade the stair toward GameManager's
 * current platform colour, and the sequence variant then starts the same fade on the next stair,
 * so the colour ripples stair by stair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformCollisionDetector : MonoBehaviour
{
    [SerializeField] PlatformScript platformScript;
    [SerializeField] MeshRenderer mr;
    [SerializeField] float timeToChangeColor = 2;

    private void Awake()
    {
        // Replaces any serialized renderer with the one on this GameObject.
        mr = GetComponent<MeshRenderer>();
    }
    public void ChangeColorOverTime()
    {
        StartCoroutine(ChangeColorOverTimeRoutine());
    }
    public IEnumerator ChangeColorOverTimeRoutine()
    {
      
        for (float ft = 0f; ft < timeToChangeColor; ft += Time.deltaTime)
        {
            Color currentColor = mr.materials[0].color;
            // Each step lerps from the colour written on the previous frame, so the change slows
            // as the colour nears the target.
            currentColor = Color.Lerp(mr.material.color, GameManager.instance.currentPlatformMat.color,ft / timeToChangeColor);
            mr.material.color = currentColor;

            yield return null;
        }
    }
    public void ChangeColorOverTimeSequence()
    {
        StartCoroutine(ChangeColorOverTimeSequenceRoutine());
    }
    public IEnumerator ChangeColorOverTimeSequenceRoutine()
    {

        for (float ft = 0f; ft < timeToChangeColor; ft += Time.deltaTime)
        {
            Color currentColor = mr.materials[0].color;
            currentColor = Color.Lerp(mr.material.color, GameManager.instance.currentPlatformMat.color, ft / timeToChangeColor);
            mr.material.color = currentColor;

            yield return null;
        }
        PlatformScript ps = GetComponentInParent<PlatformScript>();
        // Chains to the stair with the next order number only if GameManager returns one, which
        // ends the ripple at the last stair.
        if (GameManager.instance.GetStair(ps.orderNum + 1))
        {
            GameManager.instance.GetStair(ps.orderNum + 1).GetComponentInChildren<PlatformCollisionDetector>().ChangeColorOverTimeSequence();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        mr.materials[0].color = GameManager.instance.currentPlatformMat.color;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.CompareTag("Player"))
        {
            GameManager.instance.jumpSound.Play();
            GameManager.instance.lastStairJumpedOn = GetComponentInParent<PlatformScript>().orderNum;
            // From a score of 500, each landing adds only a tenth of the speed-up; for example, a
            // timeStep of 0.05 adds 0.005 instead of 0.05.
            if (GameManager.instance.score >=500)
            {
                Time.timeScale += GameManager.instance.timeStep/10f;

            }
            else
            {
                Time.timeScale += GameManager.instance.timeStep;

            }
            platformScript.CollisionWithPlayer(collision);
            GameManager.instance.CreatePlatform(GetComponentInParent<PlatformScript>().orderNum);
            GameManager.instance.DestroyPlatform(GetComponentInParent<PlatformScript>().orderNum);
        }
    }
}
