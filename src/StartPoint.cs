using UnityEngine;

public class StartPoint : MonoBehaviour
{
    private GameObject _player;
    // Start is called before the first frame update
    void Start()
    {
        // Looked up by exact object name; Update keeps searching each frame while it is not found.
        _player = GameObject.Find("SpaceShip4");
    }

    // Update is called once per frame
    void Update()
    {
        if (_player == null)
        {
            _player = GameObject.Find("SpaceShip4");
        }
    }
}
