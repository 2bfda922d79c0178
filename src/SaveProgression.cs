using System.IO;
using UnityEngine;

/// <summary>
/// The player's settings, kept in their own file beside Storage's data.json. Zero means unset.
/// </summary>
public class SaveProgression
{
    private static SaveProgression _instance;

    public static SaveProgression Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = File.Exists(FilePath)
                    ? JsonUtility.FromJson<SaveProgression>(File.ReadAllText(FilePath))
                    : new SaveProgression();
            }
            return _instance;
        }
    }

    private static string FilePath
    {
        get { return Application.persistentDataPath + "/progression.json"; }
    }

    public float volumeMusic;
    public float volumeSound;
    public float screenScale;
    public int gameplayQuality;
    public bool tiltingEnabled;

    public void SaveGameProgression()
    {
        File.WriteAllText(FilePath, JsonUtility.ToJson(this));
    }
}
