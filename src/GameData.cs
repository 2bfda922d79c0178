using UnityEngine;

/// <summary>
/// The scene's shared references, set in the Inspector.
/// </summary>
public class GameData : MonoBehaviour
{
    public static GameData instance;

    public ballController Player;
    public GameObject pauseScreen;
    public GameObject endScreen;
    public GameObject popUp;
    public GameObject mainMusic;

    private void Awake()
    {
        instance = this;
    }
}
