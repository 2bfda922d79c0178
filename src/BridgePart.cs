/*
 * When the player first touches this part, it turns on the hinge motor with force 400 and disables
 * this object's BridgeFlap, which silences further flaps.
 */
using UnityEngine;

public class BridgePart : MonoBehaviour {

    private HingeJoint joint;

    private void Start() {

        joint = GetComponent<HingeJoint>();

    }

    private void OnCollisionEnter(Collision collider) {

        if(collider.gameObject.tag == "Player") {

            // JointMotor is a struct, so it is copied, changed and assigned back. Editing
            // joint.motor.force directly would not compile.
            JointMotor motor = joint.motor;

            motor.force = 400;

            joint.motor = motor;

            joint.useMotor = true;

            GetComponent<BridgeFlap>().enabled = false;

        }

    }

}
