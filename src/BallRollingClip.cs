/*
 * Plays rolling and impact sounds that depend on the surface under the ball. Entering a Wooden,
 * Stone or Paper trigger swaps the clips on both sources and restarts the loop. A count of
 * surfaces currently overlapped decides whether FixedUpdate fades the loop in or out. FixedUpdate
 * also raises the pitch with the rigidbody's speed on every physics step. Both trigger handlers
 * ignore contacts while the rigidbody is kinematic.
 */
using UnityEngine;

public class BallRollingClip : MonoBehaviour {

    [SerializeField] private AudioSource loopedSource;
    [SerializeField] private AudioSource hitSource;

    [SerializeField] private AudioClip woodLoop, stoneLoop, paperLoop;
    [SerializeField] private AudioClip woodHit, stoneHit, paperHit;

    [SerializeField] private string surfaceTag;

    [SerializeField] private ballController player;

    [SerializeField] private Rigidbody playerRigidbody;

    private float soundMagnitude;

    private bool manualTriggerCheck = false;
    /// <summary>
    /// Number of tagged surface triggers the ball overlaps right now. The loop keeps fading in
    /// while this is above zero, so rolling from one plank onto an adjacent one stays audible.
    /// </summary>
    private int collisionsCount = 0;

    private void Start() {

        loopedSource.Play();

    }

    private void FixedUpdate() {

        // Pitch rises with linear and angular speed. For example, velocity 20 and angular velocity
        // 50 give 1 + 0.1 + 0.05 = 1.15. The hit source copies the value so impacts match the
        // roll.
        loopedSource.pitch = 1.0f + (playerRigidbody.velocity.magnitude / 200) + (playerRigidbody.angularVelocity.magnitude / 1000);
        hitSource.pitch = loopedSource.pitch;

        if(manualTriggerCheck) {

            // Volume moves by 0.01 per fixed step, so reaching the 0.2 cap from silence takes 20
            // steps, about 0.4 s at a 0.02 s step.
            soundMagnitude += 0.01f;

            if(soundMagnitude > 0.2f)
                soundMagnitude = 0.2f;

            loopedSource.volume = soundMagnitude;

        } else {

            soundMagnitude -= 0.01f;

            // Anything below 0.01 snaps to zero, which keeps the volume from going negative.
            if(soundMagnitude < 0.01f)
                soundMagnitude = 0f;

            loopedSource.volume = soundMagnitude;

        }

    }

    private void OnTriggerEnter (Collider trigger) {

        if(playerRigidbody.isKinematic) {
            return;
        } else {

            // A collider has one tag, so at most one of these three blocks runs. Play() restarts
            // the loop from its start, even when the same surface is entered again.
            if(trigger.tag == "Wooden") {

                loopedSource.clip = woodLoop;
                loopedSource.loop = true;

                hitSource.clip = woodHit;

                loopedSource.Play();

                collisionsCount++;

                manualTriggerCheck = true;

            }

            if(trigger.tag == "Stone") {

                loopedSource.clip = stoneLoop;
                loopedSource.loop = true;

                hitSource.clip = stoneHit;

                loopedSource.Play();

                collisionsCount++;

                manualTriggerCheck = true;

            }

            if(trigger.tag == "Paper") {

                loopedSource.clip = paperLoop;
                loopedSource.loop = true;

                hitSource.clip = paperHit;

                loopedSource.Play();

                collisionsCount++;

                manualTriggerCheck = true;

            }

        }

    }

    private void OnTriggerExit (Collider trigger) {

        // Only the surface tags counted on enter are counted off, so leaving a fan zone or another
        // untagged trigger keeps the loop.
        if(playerRigidbody.isKinematic || (trigger.tag != "Wooden" && trigger.tag != "Stone" && trigger.tag != "Paper")) {
            return;
        } else {
            collisionsCount--;
            // The count is clamped at zero, so an exit that had no counted entry cannot leave it
            // negative and block the next fade-in.
            if(collisionsCount < 1) {
                collisionsCount = 0;
                manualTriggerCheck = false;
            }

            Debug.Log("Trigger Exit: " + collisionsCount);
        }

    }

}
