using UnityEngine;

/// <summary>
/// The player's ball: rolls where the UI pushes it and goes back to its spawn point when it falls
/// into a death zone.
/// </summary>
public class ballController : MonoBehaviour
{
    public Rigidbody rb;
    public bool finish;
    public GameObject spawnPoint;
    [SerializeField] private float speed;

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void Move(Vector3 moveVector, bool isForwardButtonDown)
    {
        // The forward button doubles the push.
        rb.AddForce(moveVector * (isForwardButtonDown ? speed * 2 : speed));
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<DeathZone>() != null)
        {
            GameController.instance.TakeDamage();
            // ballSound's death sound is private, so it is reached by message.
            SendMessage("PlayDeathSound");
            if (spawnPoint != null)
            {
                transform.position = spawnPoint.transform.position;
                rb.velocity = Vector3.zero;
            }
        }
    }
}
