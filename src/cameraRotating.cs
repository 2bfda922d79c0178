/*
 * Orbits this object around rotObject about the world up axis at speed degrees a second.
 */
using UnityEngine;

public class cameraRotating : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
		transform.RotateAround(rotObject.position, Vector3.up, speed * Time.deltaTime);
	}

	[SerializeField]
	private Transform rotObject;

	[SerializeField]
	private float speed;
}
