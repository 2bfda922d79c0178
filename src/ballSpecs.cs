/*
 * Stores a ball's speed, mass and drag privately, plus public physics and render materials.
 */
using UnityEngine;

public class ballSpecs : MonoBehaviour
{
    private float speed;

    private float mass;

    private float drag;

    public PhysicMaterial material;

    public Material texture;
}
