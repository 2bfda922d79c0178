// Stand-in for the on-screen joystick asset, not the asset itself: the host sets the stick's axes.
using UnityEngine;

public class Joystick : MonoBehaviour
{
    public float Horizontal { get; set; }
    public float Vertical { get; set; }
}
