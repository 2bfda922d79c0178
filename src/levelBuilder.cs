using UnityEngine;

public class levelBuilder : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private GameObject[] levelPrefabs;

	private Material[] skyboxes;

	/// <summary>
	/// Public, so other scripts or the Inspector can choose which level to build.
	/// </summary>
	public int levelIndex;
}
