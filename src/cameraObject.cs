/*
 * Each LateUpdate eases this object toward the position and rotation of the cameraParent child
 * indexed by the ship's currentView; Start first places it at child 0's local position.
 */
using UnityEngine;

public class cameraObject : MonoBehaviour
{

    [SerializeField] private Transform cameraParent;
    [SerializeField] private Transform Player;
    [SerializeField] private Ship _ship;
    private bool spectate;
    private void OnEnable()
    {
        GlobalEventsSystem.UnPause += UnHook;

    }
    void Start()
    {
        
        this.transform.localPosition = cameraParent.GetChild(0).localPosition;
    }

    private void UnHook()
    {
        GlobalEventsSystem.UnPause -= UnHook;
    }
    // Update is called once per frame
    void LateUpdate()
    {
            // t is 20*deltaTime, about 0.33 at 60 fps; a frame longer than 0.05 seconds gives t of
            // 1 or more and snaps to the target.
            this.transform.position = Vector3.Lerp(this.transform.position,cameraParent.GetChild(_ship.currentView).position,20*Time.deltaTime);
            this.transform.rotation = Quaternion.Lerp(this.transform.rotation,cameraParent.GetChild(_ship.currentView).rotation,20*Time.deltaTime);
            
    }
}
