using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class UiController
{
    private void ChangeButtonColor()
    {
        if (!lookButtonIsPressed)
        {
            lookButton.color = darkButtonColor;
        }
    }

    IEnumerator WaitAndStartLevel()
    {
        // Restart starts the fade after its delay; the level reloads once the white screen is up.
        isInFade = false;
        while (!isInFade)
        {
            yield return null;
        }

        Time.timeScale = 1;
        SceneManager.LoadScene(levelIndex);
    }
}
