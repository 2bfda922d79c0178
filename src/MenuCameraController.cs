using UnityEngine;

/// <summary>
/// On the main camera: at the finish it follows the ship that flies the player away.
/// </summary>
public class MenuCameraController : MonoBehaviour
{
    private Transform target;
    private Vector3 offset;

    public void StartFlying(GameObject player, GameObject ship)
    {
        player.GetComponent<ballController>().finish = true;
        target = ship.transform;
        offset = transform.position - target.position;
        ship.SendMessage("StartFlying");
    }

    private void LateUpdate()
    {
        if (target != null)
            transform.position = target.position + offset;
    }
}
