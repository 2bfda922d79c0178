using UnityEngine;

public class cameraRotating : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	/// <summary>
	/// Serialized so the target is set in the Inspector.
	/// </summary>
	[SerializeField]
	private Transform rotObject;

	[SerializeField]
	private float speed;
}
