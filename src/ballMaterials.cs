/*
 * Pairs a render Material with a PhysicMaterial for paper, wood and stone.
 */
using UnityEngine;

public class ballMaterials : MonoBehaviour
{
    public Material paperTex;

    public Material woodTex;

    public Material stoneTex;

    public PhysicMaterial paperPhys;

    public PhysicMaterial woodPhys;

    public PhysicMaterial stonePhys;
}
