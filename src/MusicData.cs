/*
 * Asset holding a list of audio clips. It is created from the editor's Create menu and exposes the
 * clips only through the read-only Clips property.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New Music Data", menuName = "Music Data")]
public class MusicData : ScriptableObject {

    [SerializeField] private AudioClip[] clips;

    public AudioClip[] Clips { get {return clips;} }

}
