using UnityEngine;

public class Ship : MonoBehaviour {

    public GameObject support;

    private bool ableToMove = false;

    [SerializeField] private float speed;

    [SerializeField] private AudioClip finishClip;

    [SerializeField] private Vector3 direction;

    private AudioSource src;

    private void Start() {
        src = GetComponent<AudioSource>();
    }

    private void Update() {
        if(ableToMove) {

            // Translate moves in local space, so the direction turns with the ship.
            transform.Translate(direction.normalized * speed * Time.deltaTime);

            // The clip is reassigned every frame. Play is called only when the source is not
            // playing, so the clip is not restarted mid-play.
            if(finishClip != null && src != null)
                src.clip = finishClip;

            if(src != null && !src.isPlaying)
                src.Play();

        }

    }

    private void StartFlying() {
        ableToMove = true;
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player") {
            // The main camera must carry a MenuCameraController. The ship passes itself so the
            // camera can start the flight.
            Camera.main.GetComponent<MenuCameraController>().StartFlying(other.gameObject, this.gameObject);
        }
    }
}
