/*
 * At Start, replaces the text of the Text component on the same object with the serialized string,
 * overwriting whatever the label held in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class RussianTranslation : MonoBehaviour {

    [SerializeField] private string translatedText;

    private Text text;

    private void Start() {
        text = GetComponent<Text>();
        text.text = translatedText;
    }

}
