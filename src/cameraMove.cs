/*
 * Orbits the camera around the player in 45-degree steps, from the Q/E keys or from Rotating, and
 * moves the camera between the ship's flight and the player. Rise detaches the camera and starts
 * the ship's Fly coroutine. Descent, called repeatedly, reattaches the camera and eases it down
 * from cameraFlyDistance above its start offset. isRotating lets only one Rotate coroutine run at
 * a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class cameraMove : MonoBehaviour
{
    [SerializeField] private Transform Player;
    [SerializeField] private float rotateSpeed;
    private bool isRotating;
    [SerializeField] private Transform _camera;
    [SerializeField] private Ship _ship;
    private Vector3 startCamPos;
    private Quaternion startCamRotation;
    [SerializeField] private float flySpeed;
    [SerializeField] private float cameraFlyDistance;
    private float lerpSpeed;
    public bool isInFly;
    public bool spectate;



    private void OnEnable()
    {
        // UnHook removes itself on the first UnPause, so this subscription fires once per enable.
        GlobalEventsSystem.UnPause += UnHook;
        // This offset and rotation are the resting pose Descent returns to, so they depend on
        // where the camera sits when the component is enabled.
        startCamPos = _camera.position - Player.position;
        startCamRotation = _camera.rotation;
        isInFly = false;
        isRotating = false;
    }
    // Start is called before the first frame update
    void Start()
    {
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void UnHook()
    {
        GlobalEventsSystem.UnPause -= UnHook;
    }
    // Update is called once per frame
    void Update()
    {
       
        // Keys are ignored while timeScale is zero.
        if(Time.timeScale>0)
        {
       
            if(Input.GetKey(KeyCode.Q))
            {
                if(!isRotating)
                {
                    isRotating = true;
                    StartCoroutine(Rotate(1,rotateSpeed));
                }
            }
            
            if(Input.GetKey(KeyCode.E))
            {
                if(!isRotating)
                {
                    isRotating = true;
                    StartCoroutine(Rotate(-1,rotateSpeed));
                }
            }
            
        }
    }
   
 
    public void Rotating(int sign)
    {
        if(!isRotating)
        {
            isRotating = true;
            StartCoroutine(Rotate(sign,rotateSpeed));
        }
    }
    
    
    public void Rise()
    {
        // isInFly blocks a second flight until Descent clears it; lerpSpeed restarts at 0 for the
        // next descent.
        if(!isInFly&&GameData.instance.Player.finish==false)
        {
        
            isInFly = true;
            lerpSpeed = 0;
            _camera.SetParent(null);
            StartCoroutine(_ship.Fly());
        }
    }
    public void Descent()
    {
        if(GameData.instance.pauseScreen.activeInHierarchy||GameData.instance.endScreen.activeInHierarchy||GameData.instance.popUp.activeInHierarchy)
        {
            return;
        }
        if(GameData.instance.Player.finish||spectate)
        {
            isInFly = false;
            isRotating = false;
            _ship.isInFly = false;
            _camera.SetParent(Player);
            _camera.position = _camera.position + new Vector3(0,cameraFlyDistance,0);
            _camera.rotation = startCamRotation;
            _ship.Lerp();
            // lerpSpeed grows by flySpeed per call, so with flySpeed 5 the camera reaches its
            // resting offset after 20 calls; Lerp clamps t at 1 after that.
            lerpSpeed += flySpeed;
            // This replaces the raised position set above with a point between the raised and
            // resting offsets.
            _camera.position = Vector3.Lerp(Player.position+startCamPos+new Vector3(0,cameraFlyDistance,0),Player.position+startCamPos,lerpSpeed/100);
        }
    }
    
    /// <summary>
    /// Stops after about 1/speed seconds, when turnProgress reaches 1; the turned angle is 45 degrees
    /// only approximately, since each frame's step is added without clamping.
    /// </summary>
    public IEnumerator Rotate(float sign, float speed)
    {
        float turnProgress = 0;
        // The target is the current rotation turned 45 degrees about Y; with speed 2 the loop ends
        // after about 0.5 seconds.
        Quaternion qTo = _camera.rotation * Quaternion.Euler(0, 45*sign, 0);
        while(Quaternion.Angle(_camera.rotation, qTo)!=0 && turnProgress < 1)
        {
                _camera.RotateAround(Player.position,Vector3.up,45*sign*Time.deltaTime*speed);
                turnProgress+= Time.deltaTime*speed;
                yield return null;
        }
        // Cleared only when the coroutine ends, which lets Update and Rotating start the next
        // turn.
        isRotating = false;
    }
}
