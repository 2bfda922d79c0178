/*
 * Spins a vortex mesh to a random angle and scrolls its texture over time.
 */
using UnityEngine;
using Object = UnityEngine.Object;

public class Vortex: MonoBehaviour
{
    [SerializeField] private float speed;
    private Material material;
    
    void Start()
    {
        transform.localEulerAngles = new Vector3(270, 0, Random.Range(0, 360));
        material = gameObject.GetComponentInChildren<MeshRenderer>().material;
    }
    
    
    void Update()
    {
        // With speed 2 at 3.25 s the offset is -0.25; the modulo keeps it between -1 and 0.
        material.mainTextureOffset = new Vector2(0, -Time.time / 2 * speed % 1);
    }
}
