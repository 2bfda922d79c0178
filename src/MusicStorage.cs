/*
 * Asset grouping the per-level soundtracks, two ambient tracks, and the fall and finish-menu
 * clips.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Music Storage", menuName = "Music Storage")]
public class MusicStorage : ScriptableObject {

    [SerializeField] private MusicData[] data;

    [SerializeField] private MusicData[] atmos;

    [SerializeField] private AudioClip fallSound;

    [SerializeField] private AudioClip finishMenuSound;

    public AudioClip FallSound { get { return fallSound; } }

    public AudioClip FinishMenuSound { get { return finishMenuSound; } }

    /// <summary>
    /// Returns the entry directly with no range check. An index outside the array throws
    /// IndexOutOfRangeException.
    /// </summary>
    public MusicData GetLevelSoundTrack(int index) {
        return data[index];
    }

    /// <summary>
    /// The atmos array needs at least two entries: element 0 serves ordinary levels and element 1
    /// the last level.
    /// </summary>
    public MusicData GetAtmos(bool isLastLevel) {
        if(!isLastLevel)
            return atmos[0];
        else
            return atmos[1];
    }

}
