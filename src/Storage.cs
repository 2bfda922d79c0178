/*
 * Holds the player's progress and settings in one static Data object, which is read from and
 * written to data.json under the persistent data path with JsonUtility. Awake loads the file, or
 * builds defaults and saves them when the file is missing. After that, the getters and setters
 * work on memory only. Changes reach disk only when SaveData is called.
 */
using UnityEngine;
using System.IO;

public class Storage : MonoBehaviour
{
    private static Storage _instance;

    public static Storage Instance
    {
        get { return _instance; }
    }

    private class Data
    {
        public int currentLevel;

        public float[] bestLevelsTime;
        public float resolutionQuality = 1;
        public int qualityLevel;
        public float musicVolume = 0.5f;
        public float soundVolume = 0.5f;
        public int language;
    }

    private static Data data;
    private int finalLevel;

    private void Awake()
    {
        // Each new Storage replaces Instance, and data is static, so the most recently woken one
        // wins.
        _instance = this;

        if (File.Exists(Application.persistentDataPath + "/data.json"))
        {
            LoadData();

            // A saved file with fewer than four best times has them all reset to 999 and is
            // rewritten at once.
            if (data.bestLevelsTime.Length < 4)
            {
                data.bestLevelsTime = new[] {999f, 999f, 999f, 999f};
                SaveData();
            }
        }
        else
        {
            data = new Data();
            SetLanguage(0);
            data.bestLevelsTime = new[] {999f, 999f, 999f, 999f};
            SaveData();

            // This is not saved here, and it matches the field's default of 1.
            SetResolutionQuality(1);
        }
    }

    public int GetFinalLevelIndex()
    {
        return finalLevel;
    }

    public int GetLanguageIndex()
    {
        return data.language;
    }

    public void SetLanguage(int value)
    {
        data.language = value;
    }

    public int GetCurrentLevelIndex()
    {
        return data.currentLevel;
    }

    public float GetMusicVolume()
    {
        return data.musicVolume;
    }

    public void SetMusicVolume(float value)
    {
        data.musicVolume = value;
    }

    public void SetSoundVolume(float value)
    {
        data.soundVolume = value;
    }

    public float GetSoundVolume()
    {
        return data.soundVolume;
    }

    public void RaiseLevel()
    {
        data.currentLevel++;
    }

    public void SetQualityLevel(int index)
    {
        data.qualityLevel = index;
        // Applies the quality level immediately, as well as recording it for the next save.
        QualitySettings.SetQualityLevel(index);
    }

    public void SetResolutionQuality(float value)
    {
        data.resolutionQuality = value;
    }

    public int GetQualityLevel()
    {
        return data.qualityLevel;
    }

    public float GetResolutionQuality()
    {
        return data.resolutionQuality;
    }

    public void SaveData()
    {
        string json = JsonUtility.ToJson(data);
        File.WriteAllText(Application.persistentDataPath + "/data.json", json);
    }

    public void LoadData()
    {
        string json = File.ReadAllText(Application.persistentDataPath + "/data.json");
        data = JsonUtility.FromJson<Data>(json);
    }
}
