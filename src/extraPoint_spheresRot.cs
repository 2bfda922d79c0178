using System.Collections;
using UnityEngine;

public class extraPoint_spheresRot : MonoBehaviour
{
	private void Start()
	{
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void Update()
	{
	}

	private void Move(Transform player)
	{
	}

	/// <summary>
	/// Returns an IEnumerator, so it is meant to run as a coroutine spread over frames.
	/// </summary>
	private IEnumerator moveCor(Transform player)
	{
		return null;
	}

	private void OnTriggerEnter(Collider other)
	{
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
