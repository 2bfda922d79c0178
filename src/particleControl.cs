/*
 * Keeps a private ParticleSystem reference and an Inspector-set float named startTime.
 */
using UnityEngine;

public class particleControl : MonoBehaviour
{
    private ParticleSystem _clouds;

    [SerializeField]
    private float startTime;
}
