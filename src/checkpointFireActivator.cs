/*
 * Turns a trigger into a respawn checkpoint. When the Player-tagged object enters, it swaps the
 * fire objects, records this object as the player's spawn point and raises its material alpha. On
 * the first entry it plays an activation clip, or, for the final checkpoint, fades out the main
 * music and then plays and fades a closing clip.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class checkpointFireActivator : MonoBehaviour
{
    [SerializeField] private GameObject firesToActivate;
    [SerializeField] private GameObject firesToDeactivate;
    public float startAngle;
    [SerializeField] private bool isFinal;
    [SerializeField] private AudioClip preFinalClip;
    [SerializeField] private AudioClip activateSound;
    private AudioSource src;
    private bool isActivated;
    private void Awake()
    {
        src = gameObject.GetComponent<AudioSource>();
    }
    // Start is called before the first frame update
    void Start()
    {
        if(firesToActivate != null)
        {
            // Activation fires stay hidden until the player reaches this checkpoint.
            firesToActivate.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // Recomputed on every entry by any collider; three children give 108.
        startAngle = 36 * transform.childCount;
        // Taken before ActivateCheckpoint sets isActivated, so it is true only for the player's
        // first entry.
        bool isFirstEntry = other.gameObject.CompareTag("Player") && !isActivated;
        if(other.gameObject.CompareTag("Player"))
        {
            if(firesToActivate != null)
            {
                firesToActivate.SetActive(true);
            }
            if(firesToDeactivate != null)
            {
                firesToDeactivate.SetActive(false);
            }
            ActivateCheckpoint();
        }
        // Only the player's first entry plays the sound or fades the music, not a respawn here.
        if(!isFirstEntry)
            return;
        if(isFinal)
        {
            StartCoroutine(musicFade());
        }
        else
        {
            src.clip = activateSound;
            src.Play();
        }
    }
    private void ActivateCheckpoint()
    {
        isActivated = true;
        GameData.instance.Player.spawnPoint = this.gameObject;
        Color c = GetComponent<Renderer>().material.color;
        GetComponent<Renderer>().material.color = new Color(c.r, c.g, c.b, 255f);
    }

    private IEnumerator musicFade()
    {
        
        // Lowers the volume from 1 by each frame's deltaTime, so the fade lasts about one second
        // of game time; the closing clip below fades the same way.
        for (float i = 1; i >= 0; i -= Time.deltaTime)
        {
            GameData.instance.mainMusic.GetComponent<AudioSource>().volume = i;
            yield return null;
        }
        // Leaves a short silence between the music fade and the closing clip.
        yield return new WaitForSeconds(0.4f);
        src.clip = preFinalClip;
        src.Play();
        for (float i = 1; i >= 0; i -= Time.deltaTime)
        {
            src.volume = i;
            yield return null;
        } 
    }
}
