/*
 * Spawns one level prefab and sets the matching skybox, both picked by levelIndex.
 */
using UnityEngine;

public class levelBuilder : MonoBehaviour
{
	private void Awake()
	{
		levelPrefabs = Resources.LoadAll<GameObject>("Levels");
		skyboxes = Resources.LoadAll<Material>("Skyboxes");
	}

	private void Start()
	{
		// Awake has already filled both arrays, and the same index pairs a prefab with a skybox.
		Instantiate(levelPrefabs[levelIndex]);
		RenderSettings.skybox = skyboxes[levelIndex];
	}

	private void Update()
	{
	}

	private GameObject[] levelPrefabs;

	private Material[] skyboxes;

	public int levelIndex;
}
