/*
 * Deactivates the assigned object when a collider tagged Ground enters this trigger.
 */
using UnityEngine;

public class TriggerDestroy : MonoBehaviour
{
    [SerializeField] private GameObject objToDestroy;

    public void OnTriggerEnter(Collider trigger)
    {
        if (trigger.CompareTag("Ground"))
        {
            objToDestroy.SetActive(false);
        }
    }
}
