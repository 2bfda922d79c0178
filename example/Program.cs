// Plays the engine's part for one level: loads the scene as a scene file would (objects built
// inactive, components added, serialized fields set, then activated) and runs a scripted play
// through it frame by frame. Every printed value is read from the game's own objects.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

var level = new GameObject("Level");
level.SetActive(false);
GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
{
    var g = new GameObject(name) { tag = tag };
    g.transform.SetParent((parent ?? level).transform);
    return g;
}
T Add<T>(GameObject g, params (string field, object value)[] fields) where T : Component, new()
{
    var c = g.AddComponent<T>();
    foreach (var (field, value) in fields)
        Host.Set(c, field, value);
    return c;
}
AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
MusicData Music(params AudioClip[] clips)
{
    var data = ScriptableObject.CreateInstance<MusicData>();
    Host.Set(data, "clips", clips);
    return data;
}
void Frames(int count)
{
    for (int i = 0; i < count; i++)
        Host.Frame(0.02f);
}
void Step(string what, string result) => Console.WriteLine($"{what,-22} | {result}");

// Saved choices from the menus, as PlayerPrefs hold them.
PlayerPrefs.SetInt("level", 1);
PlayerPrefs.SetFloat("MusicVolume", 80);
PlayerPrefs.SetFloat("SoundVolume", 60);

Add<Storage>(Make("Storage"));
var storage = ScriptableObject.CreateInstance<MusicStorage>();
Host.Set(storage, "data", new[] { Music(Clip("theme-level0", 90)), Music(Clip("theme-level1", 90)) });
Host.Set(storage, "atmos", new[] { Music(Clip("atmos-wind", 30)), Music(Clip("atmos-final", 30)) });
Host.Set(storage, "fallSound", Clip("fall", 1));
Host.Set(storage, "finishMenuSound", Clip("finish-menu", 2));
var mixer = new AudioMixer();
var soundObject = Make("SoundManager");
var soundtrack = soundObject.AddComponent<AudioSource>();
var atmos = soundObject.AddComponent<AudioSource>();
Add<SoundManager>(soundObject, ("musicStorage", storage), ("mixer", mixer), ("soundtrackSource", soundtrack), ("otherSource", atmos), ("storageIndex", 1));
var mainMusic = Add<AudioSource>(Make("EEmusic"), ("clip", Clip("main-music", 120)), ("loop", true));
var gameController = Add<GameController>(Make("GameController"));

// The ball, three parent levels deep as ballSound reads it.
var ball = Make("Ball", Make("Track", Make("Balls")), "Player");
var body = ball.AddComponent<Rigidbody>();
var ballCollider = ball.AddComponent<Collider>();
Add<ballController>(ball, ("speed", 20f));
var loopSource = ball.AddComponent<AudioSource>();
var hitSource = ball.AddComponent<AudioSource>();
Add<ballSound>(ball, ("loopedSrc", loopSource), ("simpleSrc", hitSource), ("woodGroundHit", Clip("wood-hit", 0.5f)),
    ("stoneGroundHit", Clip("stone-hit", 0.5f)), ("deathSound", Clip("death", 1)), ("ballSpawn", Clip("ball-landing", 0.5f)));
var rollSource = ball.AddComponent<AudioSource>();
var rollHitSource = ball.AddComponent<AudioSource>();
Add<BallRollingClip>(ball, ("loopedSource", rollSource), ("hitSource", rollHitSource), ("playerRigidbody", body),
    ("woodLoop", Clip("wood-roll", 4)), ("stoneLoop", Clip("stone-roll", 4)), ("paperLoop", Clip("paper-roll", 4)));

// The ship: the camera rig's overview flight and the finish the ball flies away on.
var ship = Make("Ship");
ship.transform.position = new Vector3(0, 0, 60);
var engine = Make("EngineEffect", ship);
var shipComponent = Add<Ship>(ship, ("speed", 8f), ("direction", Vector3.up), ("finishClip", Clip("ship-finish", 6)), ("engineEffect", engine));
ship.AddComponent<AudioSource>();

// The rig that cameraMove turns around the ball, with its views: 0 behind the ball, 1 the overview.
var rig = Make("CameraRig", ball);
Make("View0", rig).transform.localPosition = new Vector3(0, 2, -6);
Make("View1", rig).transform.localPosition = new Vector3(0, 30, -20);
var cameraRig = Add<cameraMove>(rig, ("Player", ball.transform), ("_camera", rig.transform), ("_ship", shipComponent),
    ("rotateSpeed", 2f), ("flySpeed", 10f), ("cameraFlyDistance", 5f));
var camera = Make("Main Camera", null, "MainCamera");
camera.AddComponent<Camera>();
Add<cameraObject>(camera, ("cameraParent", rig.transform), ("Player", ball.transform), ("_ship", shipComponent));
camera.AddComponent<MenuCameraController>();

// The in-game UI.
var canvas = Make("Canvas");
var inGameUI = Make("InGameUI", canvas);
var lives = new[] { Make("Life1", inGameUI), Make("Life2", inGameUI), Make("Life3", inGameUI) };
var pauseMenu = Make("PauseMenu", canvas);
var finishMenu = Make("FinishMenu", canvas);
var popUp = Make("PopUp", canvas);
foreach (var menu in new[] { pauseMenu, finishMenu, popUp })
    menu.SetActive(false);
var joystick = Make("Joystick", inGameUI).AddComponent<Joystick>();
var scoreText = Make("Score", inGameUI).AddComponent<Text>();
var ui = Add<UiController>(canvas, ("_camera", cameraRig), ("joystick", joystick), ("lifeObjects", lives), ("finishMenu", finishMenu),
    ("inGameUI", inGameUI), ("whiteScreen", Make("WhiteScreen", canvas).AddComponent<Image>()), ("pauseMenu", pauseMenu),
    ("nextLevelButton", Make("NextLevel", finishMenu)), ("lookButton", Make("LookButton", inGameUI).AddComponent<Image>()), ("scoreText", scoreText));
Add<GameData>(Make("GameData"), ("Player", ball.GetComponent<ballController>()), ("pauseScreen", pauseMenu), ("endScreen", finishMenu),
    ("popUp", popUp), ("mainMusic", mainMusic.gameObject));

// The track: surfaces, a fan, a bridge part, a checkpoint, a death zone and a bonus point.
var wood = Make("WoodFloor", null, "Wooden").AddComponent<Collider>();
var stone = Make("StoneFloor", null, "Stone").AddComponent<Collider>();
var woodRail = Make("WoodRail", null, "barrierWood");
var fan = Make("Fan");
Add<Fan>(fan, ("force", 2500f), ("body", Make("Blades", fan).transform), ("rotationSpeed", 12f));
var bridge = Make("BridgePart");
bridge.AddComponent<HingeJoint>();
var flapSource = bridge.AddComponent<AudioSource>();
Add<BridgeFlap>(bridge, ("source", flapSource), ("sound", Clip("flap", 1)));
bridge.AddComponent<BridgePart>();
var checkpoint = Make("Checkpoint");
checkpoint.transform.position = new Vector3(0, 0, 20);
checkpoint.AddComponent<AudioSource>();
checkpoint.AddComponent<MeshRenderer>();
var fireOn = Make("FireOn", checkpoint);
var fireOff = Make("FireOff", checkpoint);
Add<checkpointFireActivator>(checkpoint, ("firesToActivate", fireOn), ("firesToDeactivate", fireOff), ("activateSound", Clip("checkpoint", 2)));
var deathZone = Make("DeathZone");
deathZone.AddComponent<DeathZone>();
var bonus = Make("Bonus");
bonus.transform.position = new Vector3(0, 1, 10);
var bonusPoint = Add<extraPoint>(bonus, ("_collider", Make("BonusCollider", bonus)), ("speed", 2f), ("distY", 0.5f));
var spheres = Enumerable.Range(0, 3).Select(i =>
{
    var sphere = Make("Sphere" + i, bonus);
    sphere.transform.localPosition = new Vector3(i - 1, 0, 1);
    Add<extraPoint_spheresRot>(sphere, ("centralSphere", bonus.transform), ("ePointscontroller", bonusPoint), ("y", 90f));
    return sphere;
}).ToArray();

string Lives() => $"{lives.Count(l => l.activeSelf)} lives shown";
string Playing(AudioSource s) => s.isPlaying ? s.clip.name : "silent";
float Db(string name) => mixer.GetFloat(name, out var value) ? value : float.NaN;

level.SetActive(true);
Storage.Instance.SetLanguage(1);
Frames(1);
Step("level loaded", $"{Lives()}, theme {Playing(soundtrack)}, atmos {Playing(atmos)}, music {Db("Soundtrack"):F1} dB, sound {Db("Sound"):F1} dB");

joystick.Horizontal = 1;
Frames(25);
Step("joystick right", $"ball velocity {body.velocity}, at {ball.transform.position}");
joystick.Horizontal = 0;

ball.SendMessage("OnTriggerEnter", wood);
Frames(10);
ball.SendMessage("OnCollisionEnter", new Collision(woodRail));
Step("on wood", $"rolling {Playing(rollSource)} at volume {rollSource.volume:F2}, hit {Playing(hitSource)}");
ball.SendMessage("OnCollisionExit", new Collision(woodRail));
ball.SendMessage("OnTriggerExit", wood);
ball.SendMessage("OnTriggerEnter", stone);
Frames(30);
Step("on stone", $"rolling {Playing(rollSource)} at volume {rollSource.volume:F2}");

for (int i = 0; i < 10; i++)
{
    fan.SendMessage("OnTriggerStay", ballCollider);
    Frames(1);
}
Step("over the fan", $"ball velocity {body.velocity}, blades at {fan.transform.GetChild(0).localEulerAngles.y:F0} degrees");

bonus.SendMessage("OnTriggerEnter", ballCollider);
for (int i = 0; i < 100 && spheres.Any(s => s.activeSelf); i++)
{
    Frames(1);
    foreach (var sphere in spheres.Where(s => s.activeSelf && s.transform.position == ball.transform.position))
        sphere.SendMessage("OnTriggerEnter", ballCollider);
}
Step("bonus point", $"spheres left {spheres.Count(s => s.activeSelf)}, score text {scoreText.text}");

checkpoint.SendMessage("OnTriggerEnter", ballCollider);
Frames(1);
Step("checkpoint", $"fire on {fireOn.activeSelf}, fire off {fireOff.activeSelf}, sound {Playing(checkpoint.GetComponent<AudioSource>())}, spawn {GameData.instance.Player.spawnPoint.name}");

ball.SendMessage("OnTriggerEnter", deathZone.AddComponent<Collider>());
Frames(1);
Step("death zone", $"{Lives()}, sound {Playing(hitSource)}, ball back at {ball.transform.position}");

bridge.SendMessage("OnTriggerEnter", ballCollider);
bridge.SendMessage("OnCollisionEnter", new Collision(ball));
Step("bridge", $"flap {Playing(flapSource)}, motor on {bridge.GetComponent<HingeJoint>().useMotor} at force {bridge.GetComponent<HingeJoint>().motor.force}");

ui.OpenPauseMenu();
Frames(5);
Step("pause", $"time scale {Time.timeScale}, pause menu shown {pauseMenu.activeSelf}");
ui.ClosePauseMenu();
Frames(1);
Step("resume", $"time scale {Time.timeScale}, in-game UI shown {inGameUI.activeSelf}");

Input.SetKey(KeyCode.Q, true);
Frames(1);
Input.SetKey(KeyCode.Q, false);
Frames(30);
Step("Q turn", $"camera rig turned to {rig.transform.eulerAngles.y:F0} degrees");

ui.TouchRise();
Frames(20);
Step("overview flight", $"ship view {shipComponent.currentView}, camera at {camera.transform.position}");

ship.SendMessage("OnTriggerEnter", ballCollider);
Frames(50);
Step("finish ship", $"ball finished {GameData.instance.Player.finish}, ship at {ship.transform.position}, sound {Playing(ship.GetComponent<AudioSource>())}, camera at {camera.transform.position}");
ui.TouchDescent();
Frames(1);
Step("descent", $"ship view {shipComponent.currentView}, rig back on {rig.transform.parent.name}");
