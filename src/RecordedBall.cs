using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RecordedBall : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
	}

	private IEnumerator StartMovement()
	{
		return null;
	}

	private IEnumerator TransformBall()
	{
		return null;
	}

	private RecordedBall.Data data;

	/// <summary>
	/// Has the same fields as MovementWriting.Data, so both classes describe the same recording.
	/// </summary>
	public class Data
	{
		public List<Vector3> positions;

		public List<Vector3> rotations;
	}
}
