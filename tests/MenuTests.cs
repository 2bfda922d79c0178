/*
 * Drives the game's menu, save and in-game UI scripts through whole small scenes and checks what
 * they leave in the stub engine's state, on disk and in the mixer. Each test builds its objects
 * under the inactive scene root, wires private fields by name, activates the root with Load() and
 * steps 0.02 s frames before asserting. Saved data is read back from the per-test data folder as
 * raw JSON, so the tests check what was written and not only what the scripts hold. Settings() and
 * Play() are the two scene builders, and each test calls one of them first.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
    /// <summary>
    /// The Scene constructor points the data folder at a new temporary directory, so each test
    /// starts with no saved files unless it writes one itself.
    /// </summary>
    private static string DataFile(string name) => Application.persistentDataPath + "/" + name;

    /// <summary>
    /// Returns the settings menu and each control it drives, after the scene has loaded and run one
    /// frame.
    /// </summary>
    private (SettingsMenu menu, AudioMixer mixer, Slider music, Slider sound, Slider resolution, Dropdown quality, Toggle tilt) Settings()
    {
        // Clears SaveProgression's private static _instance before loading, so a value kept by an
        // earlier test in the same process cannot be used here.
        typeof(SaveProgression).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        var go = Make("Settings");
        var mixer = new AudioMixer();
        // Each control is a child of the settings object, holding one UI component.
        T Control<T>(string name) where T : Component, new() => Make(name, go).AddComponent<T>();
        var (music, sound, resolution) = (Control<Slider>("Music"), Control<Slider>("Sound"), Control<Slider>("Resolution"));
        var (quality, tilt) = (Control<Dropdown>("Quality"), Control<Toggle>("Tilt"));
        // Names are private fields of SettingsMenu, set by reflection through Host.Set before
        // activation.
        var menu = Add<SettingsMenu>(go, ("musicSlider", music), ("soundSlider", sound), ("resolutionSlider", resolution),
            ("qualityDropdown", quality), ("tiltToggle", tilt), ("mixer", mixer));
        // Activation runs the awake-time code; the following frame runs what waits for the first
        // update.
        Load();
        Frames(1);
        return (menu, mixer, music, sound, resolution, quality, tilt);
    }

    /// <summary>
    /// Gives NaN for a parameter that was never set, so a missing mixer write fails the assertion
    /// instead of passing as zero.
    /// </summary>
    private static float Db(AudioMixer mixer, string name) => mixer.GetFloat(name, out var value) ? value : float.NaN;

    [Fact]
    public void SettingsLoadSavedValuesIntoTheControlsThenApplyAndSaveChanges()
    {
        // The file is written before Settings() builds the menu, so loading sees these saved
        // values.
        File.WriteAllText(DataFile("progression.json"),
            "{\"volumeMusic\":0.5,\"volumeSound\":0.25,\"screenScale\":0.9,\"gameplayQuality\":2,\"tiltingEnabled\":true}");
        var (menu, mixer, music, sound, resolution, quality, tilt) = Settings();
        Assert.Equal((0.5f, 0.25f, 0.9f, 2, true, 2), (music.value, sound.value, resolution.value, quality.value, tilt.isOn, QualitySettings.GetQualityLevel()));
        menu.SetQuality(1);
        menu.SetResolutionQuality(0.8f);
        menu.SetMusicVolume(0.576f);
        menu.SetSoundVolume(1.152337f);
        // The new size is applied at once through the stub Screen.
        Assert.Equal((1, 2194, 1234), (QualitySettings.GetQualityLevel(), Screen.width, Screen.height));
        // 0.576 is half of the 1.152337 maximum, and 20·log10(0.5) ≈ −6.02 dB.
        Assert.Equal(-6.02f, Db(mixer, "volumeMusic"), 2);
        // The sound volume is the maximum itself, so it maps to 0 dB.
        Assert.Equal(0f, Db(mixer, "soundSource"), 3);
        // Reading the file back shows the changes were saved as well as applied.
        var saved = JsonUtility.FromJson<SaveProgression>(File.ReadAllText(DataFile("progression.json")));
        Assert.Equal((0.8f, 0.576f, 1.152337f, true), (saved.screenScale, saved.volumeMusic, saved.volumeSound, saved.tiltingEnabled));
    }

    [Fact]
    public void SettingsClampVolumesToTheMixerRangeAndDefaultWhatIsUnset()
    {
        var (menu, mixer, music, _, resolution, _, _) = Settings();
        Assert.Equal((1f, 0f), (SaveProgression.Instance.volumeMusic, music.value));
        // With no saved file the scale defaults to 0.8, and 1920×1080 times 0.8 gives 1536×864.
        Assert.Equal((1536, 864, 0.8f), (Screen.width, Screen.height, resolution.value));
        menu.SetMusicVolume(5);
        // 5 is above the maximum, so it is stored as 1.152337 and sent as 0 dB.
        Assert.Equal((0f, 1.152337f), (Db(mixer, "volumeMusic"), SaveProgression.Instance.volumeMusic));
        menu.SetMusicVolume(-1);
        // A negative volume is stored as 0 and sent as the −80 dB floor.
        Assert.Equal((-80f, 0f), (Db(mixer, "volumeMusic"), SaveProgression.Instance.volumeMusic));
        menu.SetSoundVolume(0.00001f);
        // 0.00001 works out near −101 dB, which is raised to the −80 dB floor.
        Assert.Equal(-80f, Db(mixer, "soundSource"));
    }

    /// <summary>
    /// Reads data.json directly instead of through Storage, so the test sees what was written to
    /// disk.
    /// </summary>
    private static float[] BestTimes() =>
        JsonDocument.Parse(File.ReadAllText(DataFile("data.json"))).RootElement.GetProperty("bestLevelsTime").EnumerateArray().Select(e => e.GetSingle()).ToArray();

    [Fact]
    public void StorageFirstRunWritesTheDefaults()
    {
        // No data.json exists yet, so Storage creates one from its defaults.
        Add<Storage>(Make("Storage"));
        Load();
        Assert.Equal(new[] { 999f, 999f, 999f, 999f }, BestTimes());
        Assert.Equal((0, 0, 0.5f, 0.5f, 1f), (Storage.Instance.GetLanguageIndex(), Storage.Instance.GetCurrentLevelIndex(),
            Storage.Instance.GetMusicVolume(), Storage.Instance.GetSoundVolume(), Storage.Instance.GetResolutionQuality()));
    }

    [Fact]
    public void StorageResetsTooFewBestTimesAndKeepsTheRestOfTheFile()
    {
        // One best time where four are expected, and no music volume.
        File.WriteAllText(DataFile("data.json"), "{\"currentLevel\":2,\"bestLevelsTime\":[12.5],\"soundVolume\":0.8}");
        Add<Storage>(Make("Storage"));
        Load();
        // The short array is replaced by four 999 entries.
        Assert.Equal(new[] { 999f, 999f, 999f, 999f }, BestTimes());
        // The saved level and sound volume survive; the missing music volume takes its 0.5
        // default.
        Assert.Equal((2, 0.8f, 0.5f), (Storage.Instance.GetCurrentLevelIndex(), Storage.Instance.GetSoundVolume(), Storage.Instance.GetMusicVolume()));
    }

    /// <summary>
    /// Handles to the parts of the scene Play() builds, for tests to read and poke.
    /// </summary>
    private sealed class Level
    {
        public UiController ui;
        public ballController ball;
        public Ship ship;
        public cameraMove rig;
        public Joystick joystick;
        public GameObject[] lives;
        public GameObject pauseMenu, finishMenu, inGameUI, engine, camera;
        public Image lookButton;
        public Text score;
    }

    /// <summary>The ball, its camera rig with two views, the ship and the in-game UI.</summary>
    private Level Play()
    {
        // The camera rig is parented to the ball, so it follows it until a flight takes it off.
        var l = new Level { ball = Ball() };
        var shipObject = Make("Ship");
        l.engine = Make("Engine", shipObject);
        l.ship = Add<Ship>(shipObject, ("engineEffect", l.engine));
        var rigObject = Make("Rig", l.ball.gameObject);
        // View0 sits close behind the ball and View1 high above it. The camera tests compare the
        // camera's position with these children by index.
        Make("View0", rigObject).transform.localPosition = new Vector3(0, 2, -6);
        Make("View1", rigObject).transform.localPosition = new Vector3(0, 30, -20);
        l.rig = Add<cameraMove>(rigObject, ("Player", l.ball.transform), ("_camera", rigObject.transform), ("_ship", l.ship),
            ("rotateSpeed", 2f), ("flySpeed", 10f), ("cameraFlyDistance", 5f));
        // Tagged MainCamera so that Camera.main finds it.
        l.camera = Make("Main Camera", null, "MainCamera");
        Add<cameraObject>(l.camera, ("cameraParent", rigObject.transform), ("Player", l.ball.transform), ("_ship", l.ship));
        var canvas = Make("Canvas");
        l.inGameUI = Make("InGameUI", canvas);
        l.lives = new[] { Make("Life1", l.inGameUI), Make("Life2", l.inGameUI), Make("Life3", l.inGameUI) };
        l.pauseMenu = Make("Pause", canvas);
        l.finishMenu = Make("Finish", canvas);
        var popUp = Make("PopUp", canvas);
        // The menus start hidden so tests can see them open.
        foreach (var menu in new[] { l.pauseMenu, l.finishMenu, popUp })
            menu.SetActive(false);
        l.joystick = Make("Joystick", l.inGameUI).AddComponent<Joystick>();
        l.lookButton = Make("Look", l.inGameUI).AddComponent<Image>();
        l.score = Make("Score", l.inGameUI).AddComponent<Text>();
        l.ui = Add<UiController>(canvas, ("_camera", l.rig), ("joystick", l.joystick), ("lifeObjects", l.lives), ("finishMenu", l.finishMenu),
            ("inGameUI", l.inGameUI), ("whiteScreen", Make("White", canvas).AddComponent<Image>()), ("pauseMenu", l.pauseMenu),
            ("nextLevelButton", Make("Next", l.finishMenu)), ("lookButton", l.lookButton), ("scoreText", l.score));
        Add<GameController>(Make("GameController"));
        Add<GameData>(Make("GameData"), ("Player", l.ball), ("pauseScreen", l.pauseMenu), ("endScreen", l.finishMenu), ("popUp", popUp));
        Load();
        // Two frames run before the test acts.
        Frames(2);
        return l;
    }

    [Fact]
    public void UiShowsScoreAndLivesAndTheLastLifeOpensTheFinishMenu()
    {
        var l = Play();
        GameController.instance.AddScore(1);
        GameController.instance.AddScore(1);
        // Two scores of 1 show as "2".
        Assert.Equal("2", l.score.text);
        GameController.instance.TakeDamage();
        GameController.instance.TakeDamage();
        Frames(150);
        // After two hits the first two life icons are hidden and the third is still shown.
        Assert.Equal(new[] { false, false, true, false }, l.lives.Select(o => o.activeSelf).Append(l.finishMenu.activeSelf));
        GameController.instance.TakeDamage();
        GameController.instance.TakeDamage();
        // Four hits with three lives; at 140 frames (2.8 s) the finish menu is still closed.
        Frames(140);
        Assert.False(l.finishMenu.activeSelf);
        Frames(10);
        // It opens by 150 frames (3 s), freezing time and hiding the in-game UI.
        Assert.Equal((true, false, 0f), (l.finishMenu.activeSelf, l.inGameUI.activeSelf, Time.timeScale));
        Assert.False(l.lives[2].activeSelf);
    }

    [Fact]
    public void UiPausesResumesGoesOnAndRestartsTheLevel()
    {
        // The saved level index that next-level and restart work from.
        PlayerPrefs.SetInt("level", 2);
        var l = Play();
        bool unPaused = false;
        System.Action onUnPause = () => unPaused = true;
        var position = l.ball.transform.position;
        l.ui.OpenPauseMenu();
        Frames(5);
        // Five frames while paused leave the ball exactly where it was.
        Assert.Equal((0f, true, false, position), (Time.timeScale, l.pauseMenu.activeSelf, l.inGameUI.activeSelf, l.ball.transform.position));
        // The handler is added only around ClosePauseMenu, so only that call can set unPaused.
        GlobalEventsSystem.UnPause += onUnPause;
        l.ui.ClosePauseMenu();
        GlobalEventsSystem.UnPause -= onUnPause;
        Assert.Equal((1f, false, true, true), (Time.timeScale, l.pauseMenu.activeSelf, l.inGameUI.activeSelf, unPaused));
        l.ui.NextLevel();
        // Level 2 plus one gives build index 3.
        Assert.Equal(3, SceneManager.requestedBuildIndex);
        // Child 0 of the finish menu is the "Next" button made in Play().
        Assert.False(l.ui.finishMenu.transform.GetChild(0).gameObject.activeSelf);

        var sound = Make("SoundManager");
        sound.SetActive(false);
        var storage = ScriptableObject.CreateInstance<MusicStorage>();
        Clips(storage, "fallSound");
        var effects = sound.AddComponent<AudioSource>();
        Add<SoundManager>(sound, ("musicStorage", storage), ("mixer", new AudioMixer()), ("otherSource", effects));
        // Awake makes it the instance; its Start would need the level's saved data.
        sound.SetActive(true);
        // Disabled after Awake so that Start does not run.
        sound.GetComponent<SoundManager>().enabled = false;
        l.ui.Restart();
        // Restart plays the fall sound through the manager's effects source. It also freezes and
        // stops the ball and hides the in-game UI and the ship's engine.
        Assert.Equal(("fallSound", true, Vector3.zero, false, false), (Playing(effects), l.ball.rb.isKinematic, l.ball.rb.velocity, l.inGameUI.activeSelf, l.engine.activeSelf));
        Frames(95);
        // 95 frames (1.9 s) after the restart, the last request is still 3.
        Assert.Equal(3, SceneManager.requestedBuildIndex);
        Frames(10);
        // By 105 frames (2.1 s) the saved level 2 is requested again.
        Assert.Equal(2, SceneManager.requestedBuildIndex);
    }

    [Fact]
    public void UiButtonsMoveTheBallTurnAndLiftTheCameraAndKeepTheLookButtonLit()
    {
        var l = Play();
        // The two frames in Play() have already pushed the ball forward along z.
        Assert.Equal(new Vector3(0, 0, 0.4f), l.ball.rb.velocity);
        l.joystick.Horizontal = 1;
        l.ui.OnForwardButtonDown();
        Frames(1);
        Assert.Equal(new Vector3(0.4f, 0, 0.4f), l.ball.rb.velocity);
        l.ui.OnForwardButtonUp();
        // Frozen so the rig's rotation is checked apart from the ball's movement.
        l.ball.rb.isKinematic = true;
        l.ui.OnRotateButtonClick(-1);
        Frames(30);
        // −45° reads as 315° in Euler angles.
        Assert.Equal(315f, l.rig.transform.eulerAngles.y, 1);
        l.ui.TouchRise();
        // Rising switches the ship to view 1 and takes the rig off the ball.
        Assert.Equal((1, null), (l.ship.currentView, l.rig.transform.parent));
        var lit = new Color(1, 1, 1, 1);
        l.lookButton.color = lit;
        GameController.instance.TakeDamage();
        // A hit dims the lit look button to alpha 192/255.
        Assert.Equal(192f / 255f, l.lookButton.color.a);
        l.lookButton.color = lit;
        l.ui.OnLookButtonClick();
        GameController.instance.TakeDamage();
        // After the look button is clicked, a hit leaves its colour as it was.
        Assert.Equal(lit, l.lookButton.color);
    }

    [Fact]
    public void CameraTurnsOnQAndEAndFollowsTheShipsView()
    {
        var l = Play();
        l.ball.rb.isKinematic = true;
        // The key is held for one frame only, so GetKeyDown reports a single press.
        Input.SetKey(KeyCode.Q, true);
        Frames(1);
        Input.SetKey(KeyCode.Q, false);
        Frames(30);
        // One Q press turns the rig 45° within 30 frames.
        Assert.Equal(45f, l.rig.transform.eulerAngles.y, 1);
        Input.SetKey(KeyCode.E, true);
        Frames(1);
        Input.SetKey(KeyCode.E, false);
        Frames(60);
        // One E press turns it back to no rotation.
        Assert.Equal(0f, Quaternion.Angle(Quaternion.identity, l.rig.transform.rotation), 1);
        // Outside a flight the camera sits at View0.
        Assert.Equal(l.rig.transform.GetChild(0).position, l.camera.transform.position);
        l.ui.TouchRise();
        Frames(40);
        // After rising, the camera has moved to View1 within 40 frames.
        Assert.Equal(l.rig.transform.GetChild(1).position, l.camera.transform.position);
    }

    [Fact]
    public void DescentBringsTheCameraBackOnlyAtTheFinishAndNotOverAMenu()
    {
        var l = Play();
        l.ui.TouchRise();
        l.ui.TouchRise();
        Frames(1);
        // Two rises and a frame put the ship in flight.
        Assert.True(l.ship.isInFly);
        l.ui.TouchDescent();
        // Descent before the finish leaves the rig off the ball.
        Assert.Null(l.rig.transform.parent);
        l.ball.finish = true;
        // An open pause menu blocks the descent even at the finish.
        l.pauseMenu.SetActive(true);
        l.ui.TouchDescent();
        Assert.Null(l.rig.transform.parent);
        l.pauseMenu.SetActive(false);
        l.ui.TouchDescent();
        Frames(1);
        // With the finish reached and no menu open, one descent ends the flight: the rig goes back
        // under the ball in view 0.
        Assert.Equal((l.ball.transform, 0, false, false), (l.rig.transform.parent, l.ship.currentView, l.ship.isInFly, l.rig.isInFly));
    }
}
