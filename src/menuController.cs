/*
 * Holds Inspector-assigned references for a menu: main, level-select, settings and loading panels,
 * an audio source with two clips, an array of level buttons and a loading-bar image.
 */
using UnityEngine;
using UnityEngine.UI;

public class menuController : MonoBehaviour
{
    [SerializeField]
    private GameObject mainMenu;

    [SerializeField]
    private GameObject levelSelector;

    [SerializeField]
    private GameObject settingsMenu;

    [SerializeField]
    private GameObject loadingScreen;

    [SerializeField]
    private AudioSource source;

    [SerializeField]
    private AudioClip uifx;

    [SerializeField]
    private AudioClip levelFX;

    [SerializeField]
    private Button[] levelButtons;

    [SerializeField]
    private Image loadingBar;
}
