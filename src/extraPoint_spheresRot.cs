using System.Collections;
using UnityEngine;

public class extraPoint_spheresRot : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnEnable()
	{
		ePointscontroller.pointsMove += Move;
	}

	private void OnDisable()
	{
		ePointscontroller.pointsMove -= Move;
	}

	private void Update()
	{
		if (!isChasing)
		{
			// x, y and z are degrees a second about each axis through the central sphere.
			transform.RotateAround(centralSphere.position, Vector3.right, x * Time.deltaTime);
			transform.RotateAround(centralSphere.position, Vector3.up, y * Time.deltaTime);
			transform.RotateAround(centralSphere.position, Vector3.forward, z * Time.deltaTime);
		}
	}

	private void Move(Transform player)
	{
		isChasing = true;
		StartCoroutine(moveCor(player));
	}

	/// <summary>
	/// Returns an IEnumerator, so it is meant to run as a coroutine spread over frames.
	/// </summary>
	private IEnumerator moveCor(Transform player)
	{
		// The step grows each frame, so the sphere speeds up until it reaches the player.
		while (transform.position != player.position)
		{
			speedToPlayer += Time.deltaTime;
			transform.position = Vector3.MoveTowards(transform.position, player.position, speedToPlayer);
			yield return null;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			GameController.instance.AddScore(1);
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Serialized references are set in the Inspector rather than found at runtime.
	/// </summary>
	[SerializeField]
	private Transform centralSphere;

	[SerializeField]
	private extraPoint ePointscontroller;

	[SerializeField]
	private float x;

	[SerializeField]
	private float y;

	[SerializeField]
	private float z;

	/// <summary>
	/// Per-instance state, so each sphere tracks its own chase.
	/// </summary>
	private bool isChasing;

	private float speedToPlayer;
}
