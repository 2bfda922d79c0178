/*
 * Spins the fan body on every physics step. While the player stays inside the trigger, it pushes
 * the player's rigidbody along this object's up axis.
 */
using UnityEngine;

public class Fan : MonoBehaviour {

    [SerializeField] private float force;

    [SerializeField] private Transform body;

    [SerializeField] private float rotationSpeed;

    private void Start() {

    }

    private void FixedUpdate() {

        // The body turns rotationSpeed degrees per fixed step, so its rate in degrees per second
        // depends on the fixed timestep.
        body.Rotate(new Vector3(0, rotationSpeed, 0));

    }

    private void OnTriggerStay(Collider other) {

        if(other.CompareTag("Player")) {

            // Inside physics callbacks, Time.deltaTime equals the fixed timestep, so each step's
            // push is force times that step.
            other.GetComponent<ballController>().rb.AddForce(transform.up * force * Time.deltaTime);

        }

    }

}
