using System.Collections.Generic;
using UnityEngine;

public class MovementWriting : MonoBehaviour
{
	private void Start()
	{
	}

	private void FixedUpdate()
	{
	}

	private void Update()
	{
	}

	private void StartWriting()
	{
	}

	private void StopWriting()
	{
	}

	private void WriteToFile()
	{
	}

	[SerializeField]
	private Transform target;

	private bool isWriting;

	private MovementWriting.Data data;

	/// <summary>
	/// Rotations are kept as Vector3 values, not Quaternions.
	/// </summary>
	public class Data
	{
		public List<Vector3> positions;

		public List<Vector3> rotations;
	}
}
