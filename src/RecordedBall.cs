/*
 * Reads movement.json once at start and replays it on the ball, one recorded sample per rendered
 * frame.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class RecordedBall : MonoBehaviour
{
	private void Start()
	{
		data = JsonUtility.FromJson<Data>(File.ReadAllText(Application.persistentDataPath + "/movement.json"));
		StartCoroutine(StartMovement());
	}

	private void Update()
	{
	}

	private void FixedUpdate()
	{
	}

	private IEnumerator StartMovement()
	{
		yield return StartCoroutine(TransformBall());
	}

	/// <summary>
	/// Puts the ball on one recorded position and rotation a frame.
	/// </summary>
	private IEnumerator TransformBall()
	{
		// The count comes from positions alone; the recorder fills both lists together.
		for (int i = 0; i < data.positions.Count; i++)
		{
			transform.position = data.positions[i];
			// Rotations were saved as Euler angles, so they are turned back into a quaternion.
			transform.rotation = Quaternion.Euler(data.rotations[i]);
			// Samples were taken per physics step but shown per frame, so playback speed follows
			// the frame rate.
			yield return null;
		}
	}

	private Data data;

	public class Data
	{
		public List<Vector3> positions;

		public List<Vector3> rotations;
	}
}
