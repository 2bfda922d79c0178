/*
 * Plays the ball's audio: a rolling loop whose clip depends on the ball's material (read from the
 * player's tag) and on the barrier tag it touches, plus one-shot hit clips on a second source.
 * Collision callbacks record the touched barrier tag in currentSurface and clear it on exit.
 * Update then picks the loop clip, gates loop volume by speed, retries a hit clip through
 * CorrectSound and cuts any one-shot after 0.6 seconds. ChangeSound and Update both reach
 * CorrectSound, which plays only while the one-shot source is idle.
 */
using UnityEngine;
public class ballSound : MonoBehaviour
{
    /// <summary>
    /// Carries the rolling loop; UpdateLoop swaps its clip and Update sets its volume, but nothing
    /// here calls Play on it.
    /// </summary>
    public AudioSource loopedSrc;
    /// <summary>
    /// Shared by every one-shot clip, so starting one replaces whatever was playing; CorrectSound
    /// checks isPlaying first so a running hit is not restarted.
    /// </summary>
    public AudioSource simpleSrc;
    [Header("Clips for wood sounds:")]
    [SerializeField] AudioClip woodGround;
    [SerializeField] private AudioClip woodRail;
    [SerializeField] private AudioClip woodWood;
    [Header("Clips for stone sounds:")]
    [SerializeField] private AudioClip stoneGround;
    [SerializeField] private AudioClip stoneRail;
    [SerializeField] private AudioClip stoneWood;
    [Header("Clips for paper sounds:")]
    [SerializeField] private AudioClip paper;
    [Header("Wood Hit!")]
    [SerializeField] private AudioClip woodGroundHit;
    [SerializeField] private AudioClip woodRailHit;
    [SerializeField] private AudioClip woodWoodHit;
    [SerializeField] private AudioClip stoneGroundHit;
    [SerializeField] private AudioClip stoneRailHit;
    [SerializeField] private AudioClip stoneWoodHit;
    [SerializeField] private AudioClip paperHit;
    [SerializeField] private AudioClip bellHitWood;
    [SerializeField] private AudioClip bellHitStone;
    [Header("Other clips:")]
    [SerializeField] private AudioClip deathSound;
    [SerializeField] private AudioClip startLevel;
    [SerializeField] private AudioClip ballSpawn;
    public AudioClip bonusTake;
    public AudioClip bonusParticlesTake;
    public AudioClip extraLifePop;
    public AudioClip extraLifeTake;
    private ballController Player;
    /// <summary>
    /// Ball speed cached in Update and reused by the collision handlers and CorrectSound to scale
    /// hit volume.
    /// </summary>
    private float playerMagnitude;
    /// <summary>
    /// Tag of the barrier in contact, or null after leaving one; a change from null to a tag is
    /// what ChangeSound treats as a fresh hit.
    /// </summary>
    private string currentSurface;
    /// <summary>
    /// Holds Wood or Stone; a player tag outside the eight listed in UpdateLoop leaves the last
    /// value in place.
    /// </summary>
    private string currentBallType;
    /// <summary>
    /// Open contacts with any collider, +1 on enter and -1 on exit, so zero at an enter means the
    /// ball was touching nothing before.
    /// </summary>
    private int collisionsCount;

    // Start is called before the first frame update
    void Start()
    {
        Player = GameData.instance.Player;
    }

    private void PlayDeathSound()
    {
        // The mute holds only until the next Update, which sets the loop volume again from speed.
        loopedSrc.volume = 0;
        simpleSrc.clip = deathSound;
        simpleSrc.volume = 0.1f;
        simpleSrc.Play();
    }

    // Update is called once per frame
    void Update()
    {
        playerMagnitude = GameData.instance.Player.rb.velocity.magnitude;

        // Runs every frame, so the loop clip follows a change of ball type even while the surface
        // stays the same.
        UpdateLoop(GameData.instance.Player.tag, currentSurface);

        // Below speed 2 the loop is silent; above it the volume is a flat 0.05, not scaled by
        // speed.
        if (playerMagnitude <= 2)
        {
            loopedSrc.volume = 0;
        }
        else
        {
            loopedSrc.volume = 0.05f;
        }

        // Because this also runs every frame, a ball on a barrier at speed 6 or more starts a new
        // hit clip whenever the one-shot source falls idle.
        CorrectSound();

        // Caps every one-shot, the death and spawn clips included, at 0.6 seconds of playback.
        if (simpleSrc.isPlaying && simpleSrc.time >= 0.6f)
        {
            simpleSrc.Stop();
        }
    }
    private void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.CompareTag("barrierWood") || other.gameObject.CompareTag("barrierStone") || other.gameObject.CompareTag("barrierPaper"))
        {
            // Runs first so currentSurface already holds this barrier for the spawn check below.
            ChangeSound(other.gameObject.tag);
        }
        // Fires only on a first contact (count 0) with wood or stone; landing at speed 10 plays
        // ballSpawn at 0.1*(10/20)=0.05, replacing any hit clip ChangeSound just started.
        if ((currentSurface == "barrierWood" || currentSurface == "barrierStone") && collisionsCount == 0)
        {
            simpleSrc.clip = ballSpawn;
            simpleSrc.volume = 0.1f * (playerMagnitude/20);
            simpleSrc.Play();
        }
        collisionsCount += 1;

    }
    private void OnCollisionExit(Collision other)
    {
        if (other.gameObject.CompareTag("barrierWood") || other.gameObject.CompareTag("barrierStone") || other.gameObject.CompareTag("barrierPaper"))
        {
            // Clearing the surface here makes the next barrier contact count as a new hit in
            // ChangeSound.
            currentSurface = null;
        }
        collisionsCount -= 1;
    }

    private void OnCollisionStay(Collision other)
    {
        if (other.gameObject.CompareTag("barrierWood") || other.gameObject.CompareTag("barrierStone") || other.gameObject.CompareTag("barrierPaper"))
        {
            ChangeSound(other.gameObject.tag);
        }
    }

    public void UpdateLoop (string playerTag, string surfaceTag)
    {
        // The four plain ball tags mean Wood and the four Stone-suffixed tags mean Stone.
        if ((playerTag == "ThrowerBall") || (playerTag == "PusherBall") || (playerTag == "FighterBall") || (playerTag == "JumperBall"))
        {
            currentBallType = "Wood";
        }
        if ((playerTag == "ThrowerBallStone") || (playerTag == "PusherBallStone") || (playerTag == "FighterBallStone") || (playerTag == "JumperBallStone"))
        {
            currentBallType = "Stone";
        }
        // A null surface matches no branch, so the previous loop clip stays assigned.
        if (surfaceTag == "barrierWood")
        {
            if (currentBallType == "Wood")
            {
              loopedSrc.clip = woodWood;
            }
            if (currentBallType == "Stone")
            {
              loopedSrc.clip = stoneWood;
            }
        }
        if (surfaceTag == "barrierStone")
        {
            if (currentBallType == "Wood")
            {
              loopedSrc.clip = woodRail;
            }
            if (currentBallType == "Stone")
            {
              loopedSrc.clip = stoneRail;
            }
        }
        // Paper uses one loop clip whatever the ball material.
        if (surfaceTag == "barrierPaper")
        {
            loopedSrc.clip = paper;
        }
    }
    private void ChangeSound(string tag)
    {
        bool hitStart = false;
        if (tag == "barrierWood")
        {
            // hitStart is set only when arriving from no surface; moving from one barrier type
            // straight to another changes the surface without a new hit.
            if (currentSurface == null) hitStart = true;
            currentSurface = "barrierWood";
        }
        if (tag == "barrierStone")
        {
            if (currentSurface == null) hitStart = true;
            currentSurface = "barrierStone";
        }
        if (tag == "barrierPaper")
        {
            if (currentSurface == null) hitStart = true;
            currentSurface = "barrierPaper";
        }
        if(hitStart)
        {
            CorrectSound();
        }
    }
    private void CorrectSound()
    {
        // A hit needs a surface, an idle one-shot source and speed of at least 6; volume grows
        // linearly, 0.03 at speed 6 and 0.1 at speed 20.
        if (currentSurface != null && !simpleSrc.isPlaying && playerMagnitude >= 6)
        {
            // Thrower tags get the wood and rail impact clips; every other tag falls to the
            // ground-hit pair below.
            if (currentSurface == "barrierWood" && GameData.instance.Player.tag == "ThrowerBall")
            {
                simpleSrc.clip = woodWoodHit;
                simpleSrc.volume = 0.1f * (playerMagnitude/20);
                simpleSrc.Play();
            }
            if (currentSurface == "barrierWood" && GameData.instance.Player.tag == "ThrowerBallStone")
            {
                simpleSrc.clip = stoneWoodHit;
                simpleSrc.volume = 0.1f * (playerMagnitude/20);
                simpleSrc.Play();
            }
            if (currentSurface == "barrierStone" && GameData.instance.Player.tag == "ThrowerBall")
            {
                simpleSrc.clip = woodRailHit;
                simpleSrc.volume = 0.1f * (playerMagnitude/20);
                simpleSrc.Play();
            }
            if (currentSurface == "barrierStone" && GameData.instance.Player.tag == "ThrowerBallStone")
            {
                simpleSrc.clip = stoneRailHit;
                simpleSrc.volume = 0.1f * (playerMagnitude/20);
                simpleSrc.Play();
            }
            if (currentSurface == "barrierWood" && GameData.instance.Player.tag != "ThrowerBall" &&  GameData.instance.Player.tag != "ThrowerBallStone")
            {
                simpleSrc.clip = woodGroundHit;
                simpleSrc.volume = 0.1f * (playerMagnitude/20);
                simpleSrc.Play();
            }
            if (currentSurface == "barrierStone" && GameData.instance.Player.tag != "ThrowerBall" && GameData.instance.Player.tag != "ThrowerBallStone")
            {
                simpleSrc.clip = stoneGroundHit;
                simpleSrc.volume = 0.1f * (playerMagnitude/20);
                simpleSrc.Play();
            }
            // Checked after the material branches, so under an ancestor named bell the bell clip
            // is the one that plays, at a fixed volume; it reads the player's great-grandparent,
            // so it expects three ancestors.
            if ((currentSurface == "barrierWood" || currentSurface == "barrierStone") && GameData.instance.Player.transform.parent.parent.parent.name == "bell")
            {
                if (currentSurface == "barrierWood")
                {
                    simpleSrc.clip = bellHitWood;
                    simpleSrc.volume = 0.5f;
                    simpleSrc.Play();
                    Debug.Log("id "+GameData.instance.Player.transform.parent.parent.parent.GetInstanceID());
                }
                if (currentSurface == "barrierStone")
                {
                    simpleSrc.clip = bellHitStone;
                    simpleSrc.volume = 0.6f;
                    simpleSrc.Play();
                }
            }
            // Paper impacts use a fixed volume of 0.3 for any ball type or speed.
            if (currentSurface == "barrierPaper")
            {
                simpleSrc.clip = paperHit;
                simpleSrc.volume = 0.3f;
                simpleSrc.Play();
            }
        }
    }
}
