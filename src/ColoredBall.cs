/*
 * Makes a ball that the player collects by touching it while both renderers' shared materials have
 * the same color. On a match it plays detached collect particles, notifies its parent
 * PlatformScript and the GameManager, shows a floating "+N" label, and destroys itself. A player
 * of any other color triggers a loss.
 */
using UnityEngine;
using TMPro;

public class ColoredBall : MonoBehaviour
{

    public MeshRenderer mr;
    [SerializeField] ParticleSystem onCollectParticles;
    [SerializeField] GameObject textContainer;
    [SerializeField] TextMeshPro scoreText;
    [SerializeField] ParticleSystem bonusParticles;

    // Use this for initialization
    void Start()
    {
        // Start replaces whatever was assigned to mr in the inspector with this object's own
        // MeshRenderer.
        mr = GetComponent<MeshRenderer>();
    }


    // Update is called once per frame
    void Update()
    {
    }

    public void SetBonusParticle(bool state)
    {
        if (state)
        {
            bonusParticles.Play();
        } else
        {
            bonusParticles.Stop();
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && mr.sharedMaterial.color == other.gameObject.GetComponent<MeshRenderer>().sharedMaterial.color)
        {
            
            
            // The particles are unparented so they keep playing after the ball is destroyed; they
            // are removed on their own after 3 seconds.
            onCollectParticles.gameObject.transform.parent = null;
            onCollectParticles.Play();
            Destroy(onCollectParticles.gameObject, 3);

            GetComponentInParent<PlatformScript>().BallCollected();
            // The label reads consecutiveCollection before GameManager.BallCollected is called
            // with that same value.
            scoreText.text = "+" + GameManager.instance.consecutiveCollection;
            textContainer.SetActive(true);
            // The label is unparented and placed at the ball's position, so it stays where the
            // ball was collected and outlives it.
            textContainer.transform.parent = null;
            textContainer.transform.position = gameObject.transform.position;
            GameManager.instance.BallCollected(GameManager.instance.consecutiveCollection);

            Destroy(textContainer, 3);

            Destroy(gameObject);
        } else if (other.gameObject.CompareTag("Player"))
        {
            GameManager.instance.Lose();

        }
    }
}
