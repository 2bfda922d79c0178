/*
 * Moves a ship that the player boards. Entering its trigger passes the ball and ship to
 * MenuCameraController.StartFlying on the main camera. Once the private StartFlying sets
 * ableToMove, Update moves the ship every frame and plays its finish clip. Fly and Lerp switch
 * currentView between the overview and the view behind the ball.
 */
using System.Collections;
using UnityEngine;

public class Ship : MonoBehaviour {

    public GameObject support;

    private bool ableToMove = false;

    [SerializeField] private float speed;

    [SerializeField] private AudioClip finishClip;

    [SerializeField] private Vector3 direction;

    private AudioSource src;

    [SerializeField] private GameObject engineEffect;

    public bool isInFly;

    /// <summary>
    /// Index of the cameraParent child that cameraObject follows: 0 behind the ball, 1 the overview.
    /// </summary>
    public int currentView;

    private void Start() {
        src = GetComponent<AudioSource>();
    }

    private void Update() {
        if(ableToMove) {

            // Translate works in local space, so direction is relative to the ship's rotation.
            // Normalizing makes speed units per second whatever direction's length.
            transform.Translate(direction.normalized * speed * Time.deltaTime);

            // The clip is reassigned every frame, but Play runs only when nothing is playing. The
            // clip therefore starts once and restarts each time it finishes.
            if(finishClip != null && src != null)
                src.clip = finishClip;

            if(src != null && !src.isPlaying)
                src.Play();

        }

    }

    /// <summary>
    /// Coroutine that switches to the overview and then yields every frame until isInFly is
    /// cleared. A caller waiting on it resumes only after that.
    /// </summary>
    public IEnumerator Fly() {
        isInFly = true;
        currentView = 1;
        while(isInFly)
            yield return null;
    }

    public void Lerp() {
        currentView = 0;
    }

    public void SetEngineEffect(bool isOn) {
        engineEffect.SetActive(isOn);
    }

    private void StartFlying() {
        ableToMove = true;
    }

    private void OnTriggerEnter(Collider other) {
        if(other.tag == "Player") {
            // The main camera must carry MenuCameraController. Otherwise GetComponent returns null
            // and this call throws NullReferenceException.
            Camera.main.GetComponent<MenuCameraController>().StartFlying(other.gameObject, this.gameObject);
        }
    }
}
