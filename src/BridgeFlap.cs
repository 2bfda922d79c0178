/*
 * Plays a spatial flap sound each time the player enters this trigger, with linear rolloff from 0
 * to 20 units. The sound stops once BridgePart disables this component after the player touches
 * the bridge collider.
 */
using UnityEngine;

public class BridgeFlap : MonoBehaviour {

    [SerializeField] private AudioSource source;

    [SerializeField] private AudioClip sound;

    private void OnTriggerEnter (Collider collider) {

        // Trigger messages still reach a disabled behaviour, so BridgePart's disabling is checked here.
        if(enabled && collider.tag == "Player") {

             // When no source is assigned, one is added to the player's object and kept in the
             // field. Later plays reuse it, and the sound follows the ball.
             if(source == null) 
                 source = collider.gameObject.AddComponent<AudioSource>();

             source.clip = sound;
             source.volume = 0.4f;
             source.pitch = 1;
             source.rolloffMode = AudioRolloffMode.Linear;
             source.maxDistance = 20;
             source.minDistance = 0;
             source.spatialBlend = 1;
             source.dopplerLevel = 0;
             source.Play();

        }

    }
}
