/*
 * Turns this object about its local Y axis by rotateSpeed degrees every rendered frame, so its
 * spin speed follows the frame rate.
 */
using UnityEngine;

public class FanRotation : MonoBehaviour {

    [SerializeField] private float rotateSpeed;

    private void Start() {

    }

    private void Update() {
        transform.Rotate(new Vector3(0, rotateSpeed, 0));
    }
}
