/*
 * Records the target's world position and Euler rotation on every physics step while recording is
 * on. The R key toggles recording, and stopping it writes both sample lists as JSON to
 * movement.json in the persistent data folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MovementWriting : MonoBehaviour
{
	private void Start()
	{
		data = new Data();
		// Both lists must exist before FixedUpdate adds to them.
		data.positions = new List<Vector3>();
		data.rotations = new List<Vector3>();
	}

	private void FixedUpdate()
	{
		if (isWriting)
		{
			// Each step adds to both lists, so index i of positions and rotations always describe
			// the same moment.
			data.positions.Add(target.position);
			data.rotations.Add(target.eulerAngles);
		}
	}

	private void Update()
	{
		// R starts the recording and, pressed again, ends it.
		if (Input.GetKeyDown(KeyCode.R))
		{
			if (isWriting)
				StopWriting();
			else
				StartWriting();
		}
	}

	private void StartWriting()
	{
		isWriting = true;
	}

	private void StopWriting()
	{
		isWriting = false;
		// Samples from earlier recordings stay in data and are written again.
		WriteToFile();
	}

	private void WriteToFile()
	{
		File.WriteAllText(Application.persistentDataPath + "/movement.json", JsonUtility.ToJson(data));
	}

	[SerializeField]
	private Transform target;

	private bool isWriting;

	private Data data;

	public class Data
	{
		public List<Vector3> positions;

		public List<Vector3> rotations;
	}
}
