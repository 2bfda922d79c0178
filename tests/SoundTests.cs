/*
 * Checks the game's sound scripts by sending the engine's trigger and collision messages straight
 * to objects, then reading the stub audio sources and mixer. Rolling and Contact build a ball with
 * a looped and a one-shot source; Music builds a SoundManager with Storage and clip tables. Each
 * scene loads and steps 0.02 s frames, and volumes are traced frame by frame, for example a fade
 * of 0.01 per frame. Clip fields hold clips named after the field, so a source's clip name tells
 * which one was chosen.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class SoundTests : Scene
{
    /// <summary>
    /// Wires BallRollingClip to the ball's two sources and body, with four surface clips, then
    /// loads and runs one frame.
    /// </summary>
    private (GameObject ball, AudioSource loop, AudioSource hit) Rolling()
    {
        var ball = Ball().gameObject;
        var loop = ball.AddComponent<AudioSource>();
        var hit = ball.AddComponent<AudioSource>();
        var rolling = Add<BallRollingClip>(ball, ("loopedSource", loop), ("hitSource", hit), ("playerRigidbody", ball.GetComponent<Rigidbody>()));
        Clips(rolling, "woodLoop", "woodHit", "stoneLoop", "stoneHit");
        Load();
        Frames(1);
        return (ball, loop, hit);
    }

    [Fact]
    public void RollingSoundSwitchesClipsOnASurfaceAndFades()
    {
        var (ball, loop, hit) = Rolling();
        var wood = Surface("Wooden");
        // SendMessage stands in for the physics engine's trigger call.
        ball.SendMessage("OnTriggerEnter", wood);
        // The surface's tag picks both the loop that plays and the clip that hits will use.
        Assert.Equal(("woodLoop", "woodHit"), (Playing(loop), hit.clip.name));
        // Leaving an untagged trigger, such as a fan zone, keeps the ball on its surface.
        ball.SendMessage("OnTriggerExit", Surface("Untagged"));
        Frames(5);
        // The loop fades in at 0.01 per frame: 5 frames give 0.05.
        Assert.Equal(0.05f, loop.volume, 3);
        Frames(30);
        // 35 frames in all would give 0.35, but the volume stops at 0.2.
        Assert.Equal(0.2f, loop.volume, 3);
        ball.SendMessage("OnTriggerExit", wood);
        Frames(30);
        // Fading out at the same rate, 0.2 reaches 0 after 20 of the 30 frames.
        Assert.Equal(0f, loop.volume);
    }

    [Fact]
    public void RollingSoundCountsSurfacesIgnoresAFrozenBallAndFollowsSpeed()
    {
        var (ball, loop, hit) = Rolling();
        var body = ball.GetComponent<Rigidbody>();
        var wood = Surface("Wooden");
        var stone = Surface("Stone");
        // An extra exit leaves the count at zero, so two entries need two exits.
        ball.SendMessage("OnTriggerExit", wood);
        ball.SendMessage("OnTriggerEnter", wood);
        ball.SendMessage("OnTriggerEnter", stone);
        // One surface is still counted, so stone keeps playing.
        ball.SendMessage("OnTriggerExit", wood);
        Frames(25);
        // 25 frames at 0.01 reach the 0.2 cap.
        Assert.Equal(("stoneLoop", 0.2f), (loop.clip.name, loop.volume));
        body.isKinematic = true;
        ball.SendMessage("OnTriggerExit", stone);
        Frames(1);
        // While the body is kinematic, the exit is ignored and nothing fades.
        Assert.Equal(0.2f, loop.volume);
        body.isKinematic = false;
        ball.SendMessage("OnTriggerExit", stone);
        Frames(1);
        // This exit brings the count to zero, so the fade starts: 0.2 − 0.01 = 0.19.
        Assert.Equal(0.19f, loop.volume, 3);
        body.velocity = new Vector3(0, 0, 10);
        body.angularVelocity = new Vector3(0, 20, 0);
        Frames(1);
        // The pitch follows the body's speed, and the hit source takes the same pitch.
        Assert.Equal(1.07f, loop.pitch, 3);
        Assert.Equal(loop.pitch, hit.pitch);
    }

    /// <summary>
    /// The ball sits two levels under an object named top. GameData points at it, and it starts
    /// moving at 10 units along x before the first frame.
    /// </summary>
    private (GameObject ball, AudioSource loop, AudioSource hit) Contact(string ballTag, string top = "Track")
    {
        var player = Ball(Make("b", Make("a", Make(top))), ballTag);
        var ball = player.gameObject;
        Add<GameData>(Make("GameData"), ("Player", player));
        var loop = ball.AddComponent<AudioSource>();
        var hit = ball.AddComponent<AudioSource>();
        var sound = Add<ballSound>(ball, ("loopedSrc", loop), ("simpleSrc", hit));
        Clips(sound, "woodWood", "stoneRail", "paper", "woodWoodHit", "stoneGroundHit", "bellHitStone", "paperHit", "deathSound", "ballSpawn");
        Load();
        ball.GetComponent<Rigidbody>().velocity = new Vector3(10, 0, 0);
        Frames(1);
        return (ball, loop, hit);
    }

    /// <summary>
    /// The other object takes the surface tag as both its name and its tag.
    /// </summary>
    private void Hit(GameObject ball, string surfaceTag) => ball.SendMessage("OnCollisionEnter", new Collision(Make(surfaceTag, null, surfaceTag)));

    [Fact]
    public void ContactSoundsFollowBallTagAndSurface()
    {
        var (ball, loop, hit) = Contact("ThrowerBall");
        // An untagged hit has no entry in the clip table.
        Hit(ball, "Untagged");
        Hit(ball, "barrierWood");
        // A wooden barrier plays the wood hit at 0.05 for this ball.
        Assert.Equal(("woodWoodHit", 0.05f), (Playing(hit), hit.volume));
        Frames(1);
        Assert.Equal(("woodWood", 0.05f), (loop.clip.name, loop.volume));
        ball.SendMessage("PlayDeathSound");
        // Dying plays the death clip and mutes the loop.
        Assert.Equal(("deathSound", 0f), (Playing(hit), loop.volume));
    }

    [Fact]
    public void HitSoundsNeedSpeedAndTakeTheBellPaperAndLandingClips()
    {
        var (ball, loop, hit) = Contact("PusherBallStone", "bell");
        // The first contact after touching nothing plays the landing clip, scaled by speed.
        Hit(ball, "barrierStone");
        Assert.Equal(("ballSpawn", 0.05f), (Playing(hit), hit.volume));
        // The landing clip is cut at 0.6 s; the next hit on a bell takes the bell's clip.
        Frames(35);
        Assert.Equal(("stoneRail", "bellHitStone", 0.6f), (loop.clip.name, Playing(hit), hit.volume));
        // Stopped so the next assertion can only see a new play.
        hit.Stop();
        Hit(ball, "barrierPaper");
        Frames(1);
        Assert.Equal(("paper", "paperHit", 0.3f), (loop.clip.name, Playing(hit), hit.volume));
        hit.Stop();
        // Leaving the paper barrier before slowing down, so the next hit starts a fresh contact.
        ball.SendMessage("OnCollisionExit", new Collision(Make("barrierPaper", null, "barrierPaper")));
        ball.GetComponent<Rigidbody>().velocity = new Vector3(5, 0, 0);
        Frames(1);
        Hit(ball, "barrierStone");
        // At speed 5, hitting stone plays nothing.
        Assert.False(hit.isPlaying);
    }

    [Fact]
    public void BridgeFlapSoundsOnEntryAndTheMotorTakesOverOnLanding()
    {
        var ball = Ball().gameObject;
        var bridge = Make("Bridge");
        var joint = bridge.AddComponent<HingeJoint>();
        var flap = Add<BridgeFlap>(bridge, ("sound", Clip("flap")));
        bridge.AddComponent<BridgePart>();
        Load();
        Frames(1);
        bridge.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        // The ball had no AudioSource, so the one read here came with the trigger entry.
        var source = ball.GetComponent<AudioSource>();
        // The flap is played fully 3D, with linear rolloff out to 20 units, at 0.4 volume.
        Assert.Equal(("flap", 0.4f, AudioRolloffMode.Linear, 20f, 1f), (Playing(source), source.volume, source.rolloffMode, source.maxDistance, source.spatialBlend));
        bridge.SendMessage("OnCollisionEnter", new Collision(Make("Rock")));
        // A collision with something other than the ball leaves the motor off.
        Assert.False(joint.useMotor);
        bridge.SendMessage("OnCollisionEnter", new Collision(ball));
        // Landing on the ball starts the motor at force 400 and disables the flap script.
        Assert.Equal((true, 400f, false), (joint.useMotor, joint.motor.force, flap.enabled));
    }

    /// <summary>
    /// Two themes and an ordinary and a last-level atmosphere, indexed alike. storageIndex and
    /// isLastLevel go straight into the manager's fields.
    /// </summary>
    private (SoundManager manager, AudioSource theme, AudioSource other, AudioMixer mixer) Music(bool isLastLevel, int storageIndex)
    {
        Add<Storage>(Make("Storage"));
        var storage = ScriptableObject.CreateInstance<MusicStorage>();
        MusicData Data(string clip)
        {
            var data = ScriptableObject.CreateInstance<MusicData>();
            Host.Set(data, "clips", new[] { Clip(clip) });
            return data;
        }
        Host.Set(storage, "data", new[] { Data("theme0"), Data("theme1") });
        Host.Set(storage, "atmos", new[] { Data("atmos"), Data("atmosLast") });
        Clips(storage, "fallSound", "finishMenuSound");
        var mixer = new AudioMixer();
        var go = Make("SoundManager");
        var theme = go.AddComponent<AudioSource>();
        var other = go.AddComponent<AudioSource>();
        var manager = Add<SoundManager>(go, ("musicStorage", storage), ("mixer", mixer), ("soundtrackSource", theme), ("otherSource", other),
            ("storageIndex", storageIndex), ("isLastLevel", isLastLevel));
        Load();
        return (manager, theme, other, mixer);
    }

    /// <summary>
    /// NaN when the parameter was never set, as in MenuTests.
    /// </summary>
    private static float Db(AudioMixer mixer, string name) => mixer.GetFloat(name, out var value) ? value : float.NaN;

    [Fact]
    public void MusicPlaysTheLevelThemeAndAtmosAndTheEffects()
    {
        var (manager, theme, other, mixer) = Music(false, 0);
        // Raising the level before the first frame makes the manager choose the theme at index 1.
        Storage.Instance.RaiseLevel();
        PlayerPrefs.SetFloat("MusicVolume", 50);
        Frames(1);
        Assert.Equal(("theme1", "atmos"), (Playing(theme), Playing(other)));
        // 50 is taken as half of full scale, and 20·log10(0.5) ≈ −6.02 dB.
        Assert.Equal(-6.02f, Db(mixer, "Soundtrack"), 2);
        manager.DisableSound();
        Assert.Equal(0f, other.volume);
        manager.EnableSound();
        // Enabling the sound again restores the effects volume of 0.5.
        Assert.Equal(0.5f, other.volume);
        manager.DisableSoundtrack();
        Frames(1);
        // The soundtrack goes to the −80 dB floor after a frame.
        Assert.Equal(-80f, Db(mixer, "Soundtrack"), 2);
        manager.PlayFallSound();
        Assert.Equal("fallSound", Playing(other));
        manager.PlayFinishMenuSound();
        Assert.Equal("finishMenuSound", Playing(other));
    }

    [Fact]
    public void ThemePlaysOnlyInItsLanguageAndOneManagerStays()
    {
        // Storage index 1 does not match the saved language.
        var (manager, theme, other, mixer) = Music(false, 1);
        Assert.Equal(-6.02f, Db(mixer, "Sound"), 2);
        Frames(1);
        Assert.Equal(-80f, Db(mixer, "AtmosVolume"), 2);
        // With the language not matching, no theme plays.
        Assert.Null(Playing(theme));
        var copyObject = Make("SoundManager copy");
        copyObject.SetActive(false);
        var copy = Add<SoundManager>(copyObject, ("mixer", new AudioMixer()));
        copyObject.SetActive(true);
        // A second manager removes itself. The check uses ==, so the engine Object's equality
        // decides whether the component still counts as alive.
        Assert.True(copy == null);
    }

    [Fact]
    public void LastLevelPlaysTheThemeInTheSavedLanguageWithItsOwnAtmos()
    {
        // On the last level, storage index 3 still plays theme0, with the last atmosphere.
        var (_, theme, other, _) = Music(true, 3);
        Frames(1);
        Assert.Equal(("theme0", "atmosLast"), (Playing(theme), Playing(other)));
    }

    [Fact]
    public void TranslatedLabelReplacesTheText()
    {
        var label = Make("Label");
        var text = Add<Text>(label, ("text", "Start"));
        Add<RussianTranslation>(label, ("translatedText", "Старт"));
        Load();
        Frames(1);
        // After one frame the translated string replaces the label's text.
        Assert.Equal("Старт", text.text);
    }
}
