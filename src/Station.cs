using UnityEngine;

public class Station : MonoBehaviour
{
    [SerializeField] private float force;
    private Rigidbody rb;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    private void FixedUpdate()
    {
        // Adds 0.2 degrees about Z every physics step; at the default 0.02 s step that is 10
        // degrees per second. The force field is not used.
        rb.MoveRotation(rb.rotation * Quaternion.Euler(0, 0, 0.2f));
    }
}
