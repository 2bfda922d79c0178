/*
 * Holds state for an object with idle and moving parts: a moving flag, distance and speed values,
 * an animator, a public player transform, a material string, paper, wood and stone piece objects,
 * smoke, a piece destroy time, and two sound clips.
 */
using UnityEngine;

public class transformer : MonoBehaviour
{
    [SerializeField]
    private GameObject idlePart;

    [SerializeField]
    private GameObject movingPart;

    private bool isMoving;

    [SerializeField]
    private float distance;

    [SerializeField]
    private float speed;

    private Animator animator;
    public Transform playerPos;

    private string material;

    private GameObject paperPiece;

    private GameObject woodPiece;

    private GameObject stonePiece;

    private GameObject smoke;

    private float pieceDestroyTime;

    [SerializeField]
    private AudioClip transSound;

    [SerializeField]
    private AudioClip piecesSound;

    private AudioSource src;
}
