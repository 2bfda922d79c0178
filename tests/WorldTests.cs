/*
 * Each test builds a small scene from the base class's helpers, sets private fields with Add, and
 * then calls Load so the components start. It then steps frames with Frames or sends trigger
 * messages by hand, and asserts on the transforms, audio and events that result. Helpers that wire
 * static events to local handlers unhook them in a finally block, so a failed assertion cannot
 * leak a handler into later tests. Expected values come from the configured speeds multiplied by
 * the number of frames stepped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : Scene
{
    /// <summary>
    /// Compares by distance instead of component equality, so float drift under 0.01 units still
    /// passes.
    /// </summary>
    private static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 0.01f, $"{actual} is not {expected}");

    [Fact]
    public void FanPushesThePlayerAlongItsUpAxisAndTurnsItsBlades()
    {
        var ball = Ball();
        var rock = Make("Rock").AddComponent<Collider>();
        rock.gameObject.AddComponent<Rigidbody>();
        var fan = Make("Fan");
        var blades = Make("Blades", fan);
        // A 90 degree turn about x maps the fan's local up axis onto world +z, so the push is
        // expected along +z.
        fan.transform.rotation = Quaternion.Euler(90, 0, 0);
        // The fan is given its blades child as the body it spins.
        Add<Fan>(fan, ("force", 2500f), ("body", blades.transform), ("rotationSpeed", 10f));
        var propeller = Add<FanRotation>(Make("Propeller"), ("rotateSpeed", 5f));
        Load();
        // Over three frames the blades reach 30 degrees at rotationSpeed 10 and the propeller
        // reaches 15 at rotateSpeed 5. Both expectations imply one speed unit of rotation per
        // frame.
        Frames(3);
        fan.SendMessage("OnTriggerStay", ball.GetComponent<Collider>());
        // The rock has a body but is not the player; only the ball's velocity is asserted.
        fan.SendMessage("OnTriggerStay", rock);
        Near(new Vector3(0, 0, 1), ball.rb.velocity);
        Assert.Equal(30f, blades.transform.localEulerAngles.y, 2);
        Assert.Equal(15f, propeller.transform.eulerAngles.y, 2);
    }

    [Fact]
    public void SceneryTurnsStationVortexAndCamera()
    {
        var station = Make("Station");
        station.AddComponent<Rigidbody>().isKinematic = true;
        station.AddComponent<Station>();
        var vortex = Make("Vortex");
        Add<Vortex>(vortex, ("speed", 1f));
        var material = Make("Mesh", vortex).AddComponent<MeshRenderer>().material;
        var center = Make("Center");
        center.transform.position = new Vector3(0, 5, 0);
        var orbiter = Make("Orbiter");
        orbiter.transform.position = new Vector3(10, 5, 0);
        Add<cameraRotating>(orbiter, ("rotObject", center.transform), ("speed", 90f));
        Load();
        // Fifty frames produce every expectation below. The station reaches 10 degrees about z,
        // the vortex 270 about x, and the texture offset -0.5. At speed 90, the orbiter turns a
        // quarter circle about the center.
        Frames(50);
        Assert.Equal(10f, station.transform.eulerAngles.z, 1);
        Assert.Equal(270f, vortex.transform.localEulerAngles.x, 1);
        Assert.Equal(-0.5f, material.mainTextureOffset.y, 2);
        // A quarter turn about y carries the offset from the center, (10, 0, 0), to (0, 0, -10),
        // keeping the center's height of 5.
        Near(new Vector3(0, 5, -10), orbiter.transform.position);
    }

    [Fact]
    public void RecordingWritesTheTargetsPathAndTheReplayFollowsIt()
    {
        var target = Make("Target");
        Add<MovementWriting>(Make("Recorder"), ("target", target.transform));
        Load();
        // One frame runs first so the recorder has started before R is pressed.
        Frames(1);
        Input.SetKey(KeyCode.R, true);
        // R is held for two frames to show that holding it toggles recording only once.
        Frames(2);
        Input.SetKey(KeyCode.R, false);
        // Each of the three frames moves the target one unit along x and turns it a further 30
        // degrees.
        for (int i = 1; i <= 3; i++)
        {
            target.transform.position = new Vector3(i, 0, 0);
            target.transform.rotation = Quaternion.Euler(0, 30 * i, 0);
            Frames(1);
        }
        Input.SetKey(KeyCode.R, true);
        Frames(1);
        Input.SetKey(KeyCode.R, false);
        // After recording stops, this move must not appear in the replay.
        target.transform.position = new Vector3(9, 9, 9);
        Frames(1);
        var ball = Make("Replay");
        ball.AddComponent<RecordedBall>();
        var replay = new List<(Vector3, float)>();
        for (int i = 0; i < 6; i++)
        {
            // Positions are sampled after each frame, so the first sample is already the first
            // replayed point.
            Frames(1);
            replay.Add((ball.transform.position, ball.transform.eulerAngles.y));
        }
        // Holding R does not stop it; the frame that starts it records nothing, the one that stops it does.
        Assert.Equal(new[] { 0f, 1f, 2f, 3f, 3f, 3f }, replay.Select(r => r.Item1.x));
        // The fourth sample replays the third recorded pose, 30 × 3 = 90 degrees.
        Assert.Equal(90f, replay[3].Item2, 2);
    }

    /// <summary>
    /// Builds the player, a music source registered in GameData, and a checkpoint with On and Off
    /// children as its fire groups. It steps one frame so every component has started before a test
    /// sends triggers.
    /// </summary>
    private (checkpointFireActivator checkpoint, GameObject on, GameObject off, AudioSource source, ballController ball, AudioSource music) Checkpoint(bool isFinal)
    {
        var ball = Ball();
        var music = Make("Music").AddComponent<AudioSource>();
        Add<GameData>(Make("GameData"), ("Player", ball), ("mainMusic", music.gameObject));
        var go = Make("Checkpoint");
        var source = go.AddComponent<AudioSource>();
        go.AddComponent<MeshRenderer>();
        var (on, off) = (Make("On", go), Make("Off", go));
        var checkpoint = Add<checkpointFireActivator>(go, ("firesToActivate", on), ("firesToDeactivate", off), ("isFinal", isFinal));
        // Attaches clips named after the fields, which lets Playing report which field was played.
        Clips(checkpoint, "activateSound", "preFinalClip");
        Load();
        Frames(1);
        return (checkpoint, on, off, source, ball, music);
    }

    [Fact]
    public void CheckpointSoundsOnceForThePlayerWhoSwapsFiresAndSpawnsThere()
    {
        var (checkpoint, on, off, source, ball, _) = Checkpoint(false);
        // The On fires are expected to start hidden.
        Assert.False(on.activeSelf);
        // A collider tagged Rock must change nothing: fires, sound and spawn point all stay as
        // they were.
        checkpoint.SendMessage("OnTriggerEnter", Surface("Rock"));
        Assert.Equal((false, true, null, null), (on.activeSelf, off.activeSelf, Playing(source), ball.spawnPoint));
        checkpoint.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        // The player's entry swaps the fires, plays the activation sound and makes this checkpoint
        // the spawn point. It also sets the renderer alpha and startAngle to the values shown.
        Assert.Equal((true, false, "activateSound", checkpoint.gameObject, 255f, 72f),
            (on.activeSelf, off.activeSelf, Playing(source), ball.spawnPoint, checkpoint.GetComponent<Renderer>().material.color.a, checkpoint.startAngle));
        // Entering again, as on a respawn there, stays silent.
        source.Stop();
        checkpoint.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        Assert.Null(Playing(source));
    }

    [Fact]
    public void FinalCheckpointFadesTheMusicThenPlaysItsClip()
    {
        var (checkpoint, _, _, source, ball, music) = Checkpoint(true);
        checkpoint.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        // Twenty-five frames after entry the music has faded to about half volume.
        Frames(25);
        Assert.Equal(0.5f, music.volume, 1);
        Frames(40);
        // At sixty-five frames the final clip still has not started.
        Assert.Null(Playing(source));
        Frames(10);
        // By seventy-five frames the clip is playing and the music is almost silent.
        Assert.Equal("preFinalClip", Playing(source));
        Assert.True(music.volume < 0.03f);
    }

    [Fact]
    public void BonusSpheresChaseTheBallAndEachGivesAPoint()
    {
        var ball = Ball();
        // A kinematic ball stays at its place, so the chase has a fixed target.
        ball.GetComponent<Rigidbody>().isKinematic = true;
        ball.transform.position = new Vector3(0, 0, 10);
        Add<GameController>(Make("GameController"));
        int score = 0;
        Action<int> onScore = s => score = s;
        var go = Make("Bonus");
        var collider = Make("Collider", go);
        var point = Add<extraPoint>(go, ("_collider", collider), ("speed", 2f), ("distY", 0.5f));
        var spheres = new[] { Make("Sphere1", go), Make("Sphere2", go) };
        spheres[1].transform.position = new Vector3(2, 0, 0);
        foreach (var sphere in spheres)
            Add<extraPoint_spheresRot>(sphere, ("centralSphere", go.transform), ("ePointscontroller", point), ("y", 90f));
        Load();
        // During these fifty frames, y = 90 turns the spheres a quarter turn about the central
        // sphere.
        Frames(50);
        // Before the chase the spheres turn about the central one, which bobs by distY.
        Near(new Vector3(0, 0, -2), spheres[1].transform.localPosition);
        // The bob is expected to follow 0.5 × sin(2), with distY 0.5 as the amplitude and speed 2
        // inside the sine.
        Assert.Equal(0.5f * Mathf.Sin(2f), go.transform.position.y, 3);
        go.SendMessage("OnTriggerEnter", Surface("Rock"));
        // A non-player collider leaves the central collider on.
        Assert.True(collider.activeSelf);
        GameController.sendCurrentScore += onScore;
        try
        {
            go.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
            Assert.False(collider.activeSelf);
            // The chase loop is capped at 100 frames so that a sphere which never arrives cannot
            // hang the test. A sphere receives the trigger only once its position equals the
            // ball's exactly.
            for (int i = 0; i < 100 && spheres.Any(s => s.activeSelf); i++)
            {
                Frames(1);
                foreach (var sphere in spheres.Where(s => s.activeSelf && s.transform.position == ball.transform.position))
                    sphere.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
            }
        }
        finally
        {
            GameController.sendCurrentScore -= onScore;
        }
        // Each sphere adds one point and hides itself, so the last reported score is 2.
        Assert.Equal((2, false, false), (score, spheres[0].activeSelf, spheres[1].activeSelf));
    }

    [Fact]
    public void FinishShipFliesThePlayerAwayWithTheCameraBehind()
    {
        var ball = Ball();
        var shipObject = Make("Ship");
        shipObject.transform.position = new Vector3(0, 0, 50);
        shipObject.transform.rotation = Quaternion.Euler(0, 90, 0);
        var source = shipObject.AddComponent<AudioSource>();
        // The ship is turned 90 degrees about y, so its local direction (0, 0, 2) is expected to
        // move it along world +x.
        var ship = Add<Ship>(shipObject, ("speed", 5f), ("direction", new Vector3(0, 0, 2)), ("finishClip", Clip("finish", 3)));
        // Main Camera is created with its tag, presumably so that the camera lookup by tag finds
        // it.
        var camera = Make("Main Camera", null, "MainCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<MenuCameraController>();
        Load();
        Frames(1);
        shipObject.SendMessage("OnTriggerEnter", Surface("Rock"));
        Frames(1);
        // A Rock tag neither finishes the level nor moves the ship.
        Assert.Equal((false, new Vector3(0, 0, 50)), (ball.finish, shipObject.transform.position));
        shipObject.SendMessage("OnTriggerEnter", ball.GetComponent<Collider>());
        Frames(50);
        Assert.True(ball.finish);
        // After fifty frames the ship has moved 5 units along x. The camera is expected at the
        // same x, 50 units behind on z.
        Near(new Vector3(5, 0, 50), shipObject.transform.position);
        Near(new Vector3(5, 0, 0), camera.transform.position);
        Assert.Equal("finish", Playing(source));
    }

    [Fact]
    public void DeathZoneTakesALifePlaysTheDeathSoundAndRespawns()
    {
        var ball = Ball();
        var hit = ball.gameObject.AddComponent<AudioSource>();
        // Two sources are attached; the death sound is expected on simpleSrc, the one held as hit.
        var sound = Add<ballSound>(ball.gameObject, ("loopedSrc", ball.gameObject.AddComponent<AudioSource>()), ("simpleSrc", hit));
        Clips(sound, "deathSound");
        Add<GameController>(Make("GameController"));
        var zone = Make("DeathZone");
        zone.AddComponent<DeathZone>();
        var deathCollider = zone.AddComponent<Collider>();
        var spawn = Make("Spawn");
        spawn.transform.position = new Vector3(0, 3, 0);
        Load();
        var lives = new List<int>();
        Action<int> onDamage = lives.Add;
        GameController.DamageCount += onDamage;
        try
        {
            // Entering a non-death collider must not cost a life.
            ball.SendMessage("OnTriggerEnter", Surface("Rock"));
            ball.transform.position = new Vector3(4, -20, 0);
            ball.SendMessage("OnTriggerEnter", deathCollider);
            // Without a spawn point set, touching the death zone leaves the ball where it fell.
            Assert.Equal(new Vector3(4, -20, 0), ball.transform.position);
            ball.spawnPoint = spawn;
            // A falling velocity is set so the test can check that the respawn clears it.
            ball.rb.velocity = new Vector3(0, -9, 0);
            for (int i = 0; i < 3; i++)
                ball.SendMessage("OnTriggerEnter", deathCollider);
        }
        finally
        {
            GameController.DamageCount -= onDamage;
        }
        // Each of the three deaths reports the remaining lives, counting down from 3.
        Assert.Equal(new[] { 3, 2, 1 }, lives);
        // After the respawn the ball sits at the spawn point, is at rest, and the death sound is
        // playing.
        Assert.Equal((new Vector3(0, 3, 0), Vector3.zero, "deathSound"), (ball.transform.position, ball.rb.velocity, Playing(hit)));
    }

    [Fact]
    public void LevelBuilderBuildsTheChosenLevelAndSkybox()
    {
        foreach (var name in new[] { "Level1", "Level2" })
        {
            var prefab = new GameObject(name);
            var label = Make("Label", prefab);
            label.AddComponent<Text>();
            Add<RussianTranslation>(label, ("translatedText", name));
            // Both level prefabs and skyboxes are registered under Levels/ and Skyboxes/ with the
            // same name.
            Resources.Register("Levels/" + name, prefab);
            Resources.Register("Skyboxes/" + name, new Material { name = "Sky" + name });
        }
        // levelIndex 1 selects the second registered level, Level2.
        Add<levelBuilder>(Make("Builder"), ("levelIndex", 1));
        Load();
        Frames(2);
        var level = GameObject.Find("Level2(Clone)");
        // The label's text is expected to be the name given as translatedText.
        Assert.Equal("Level2", level.transform.GetChild(0).GetComponent<Text>().text);
        Assert.Null(GameObject.Find("Level1(Clone)"));
        Assert.Equal("SkyLevel2", RenderSettings.skybox.name);
    }

    [Fact]
    public void TriggerDestroyHidesItsObjectOnGroundAndStartPointFindsTheShip()
    {
        var target = Make("Target");
        var trigger = Add<TriggerDestroy>(Make("Trigger"), ("objToDestroy", target));
        var start = Make("Start").AddComponent<StartPoint>();
        Load();
        Frames(1);
        // A Wall tag leaves the target active; only Ground hides it.
        trigger.OnTriggerEnter(Surface("Wall"));
        Assert.True(target.activeSelf);
        trigger.OnTriggerEnter(Surface("Ground"));
        Assert.False(target.activeSelf);
        // _player is private, so it is read through reflection.
        var player = typeof(StartPoint).GetField("_player", BindingFlags.NonPublic | BindingFlags.Instance);
        Assert.Null(player.GetValue(start));
        var ship = Make("SpaceShip4");
        // The ship is created after start, and one more frame is enough for StartPoint to find it.
        Frames(1);
        Assert.Same(ship, player.GetValue(start));
    }
}
