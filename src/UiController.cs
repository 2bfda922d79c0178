/*
 * Connects on-screen input and game events to the player ball, the camera and the menus. While
 * enabled, it handles damage and score events from GameController by hiding life icons and
 * updating the score text. Every physics step it turns the joystick into a move vector for the
 * player. Pause and finish menus stop the game by setting Time.timeScale to 0, so resume and
 * next-level paths set it back to 1.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public partial class UiController : MonoBehaviour
{
    [SerializeField] private Animator fallScreenAnimator;
    [SerializeField] private ballController _player;
    [SerializeField] private cameraMove _camera;
    [SerializeField] private Joystick joystick;
    [HideInInspector] public bool lookButtonIsPressed;
    [SerializeField] public Image lifeBarSlider;
    public GameObject[] lifeObjects;
    private bool isForwardButtonDown;
    private Ship _ship;
    public GameObject finishMenu;
    public GameObject inGameUI;
    public Image whiteScreen;
    private bool isInFade;
    [SerializeField] private GameObject pauseMenu;
    [SerializeField] private GameObject nextLevelButton;
    private int levelIndex;
    public Image lookButton;
    private Color darkButtonColor;
    [SerializeField] private Text scoreText;

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static events from calling a
        // disabled or destroyed controller.
        GameController.DamageCount += ProcessLifes;
        GameController.sendCurrentScore += UpdateScore;
    }

    private void OnDisable()
    {
        GameController.DamageCount -= ProcessLifes;
        GameController.sendCurrentScore -= UpdateScore;
    }


    void StartFade()
    {
        whiteScreen.enabled = true;
        isInFade = true;
    }

    // Start is called before the first frame update
    void Start()
    {
        // The soundChanged flag makes sound default to on only the first time, leaving the
        // player's later choice alone.
        if (PlayerPrefs.GetInt("soundChanged") != 1)
        {
            PlayerPrefs.SetInt("isSoundOpen", 1);
            PlayerPrefs.SetInt("soundChanged", 1);
        }

        DontDestroyOnLoad(GameObject.Find("SoundManager"));
        DontDestroyOnLoad(GameObject.Find("EEmusic"));
        _ship = FindObjectOfType<Ship>();
        foreach (var i in lifeObjects)
        {
            i.SetActive(true);
        }

        levelIndex = PlayerPrefs.GetInt("level");
        _player = FindObjectOfType<ballController>();
        // The short delay lets the scene draw a frame before the white screen is shown.
        Invoke("StartFade", .01f);
        // The next-level button stays visible only when the stored level is 1 or 3.
        if (PlayerPrefs.GetInt("level") != 1 && PlayerPrefs.GetInt("level") != 3)
        {
            nextLevelButton.SetActive(false);
        }

        darkButtonColor = lookButton.color;
        // 192/255 is about 0.75 opacity.
        darkButtonColor.a = 192f / 255f;
        lookButton.color = darkButtonColor;
    }

    void OpenFinishMenuWithDelay()
    {
        StartCoroutine("OpenFinishMenu");
    }

    public void Restart()
    {
        ChangeButtonColor();
        SoundManager.Instance.PlayFallSound();
        // Stopping and freezing the rigidbody keeps physics from moving the ball while the fade
        // and reload run.
        _player.rb.velocity = Vector3.zero;
        _player.rb.isKinematic = true;
        inGameUI.SetActive(false);

        _ship.SetEngineEffect(false);
        Invoke("StartFade", 2f);
        StartCoroutine(WaitAndStartLevel());
    }

    void ProcessLifes(int count)
    {
        ChangeButtonColor();
        // Hides icons from the front as count falls: with 3 icons, count 3 hides index 0 and count
        // 1 hides index 2.
        lifeObjects[lifeObjects.Length - count].SetActive(false);
        if (count == 1)
        {
            // On the last life the finish menu opens after 1.4 s plus the 1.5 s wait in
            // OpenFinishMenu.
            Invoke("OpenFinishMenuWithDelay", 1.4f);
        }
    }


    void FixedUpdate()
    {
        var x = joystick.Horizontal;
        var z = joystick.Vertical;
        // With the joystick idle the ball still moves straight ahead.
        if (x == 0 && z == 0)
        {
            z = 1;
        }

        Vector3 moveVector = new Vector3(x, 0, z);


        _player.Move(moveVector, isForwardButtonDown);
    }

    public void TouchRise()
    {
        _camera.Rise();
    }

    public void TouchDescent()
    {
        _camera.Descent();
    }

    public void OnForwardButtonDown()
    {
        isForwardButtonDown = true;
    }

    public void OnForwardButtonUp()
    {
        isForwardButtonDown = false;
    }

    public void OnLookButtonClick()
    {
        lookButtonIsPressed = true;
        ChangeButtonColor();
    }

    public void OnRotateButtonClick(int sign)
    {
        _camera.Rotating(sign);
    }

    private void UpdateScore(int sentScore)
    {
        scoreText.text = $"{sentScore}";
    }

    IEnumerator OpenFinishMenu()
    {
        yield return new WaitForSeconds(1.5f);
        GoToMenu();
    }

    public void GoToMenu()
    {
        inGameUI.SetActive(false);
        Time.timeScale = 0;
        finishMenu.SetActive(true);
    }

    public void NextLevel()
    {
        Time.timeScale = 1;
        // Loads the scene whose build index is one past the stored level, after undoing the
        // pause's zero time scale.
        SceneManager.LoadScene(PlayerPrefs.GetInt("level") + 1);
    }

    public void OpenPauseMenu()
    {
        Time.timeScale = 0;
        pauseMenu.SetActive(true);
        inGameUI.SetActive(false);
    }

    public void ClosePauseMenu()
    {
        Time.timeScale = 1;
        pauseMenu.SetActive(false);
        inGameUI.SetActive(true);
        GlobalEventsSystem.RaiseUnPause();
    }
}
