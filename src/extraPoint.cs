using UnityEngine;
using UnityEngine.Events;

public class extraPoint : MonoBehaviour
{
	/// <summary>
	/// Handlers receive a Transform; extraPoint_spheresRot.Move(Transform) has the matching
	/// signature.
	/// </summary>
	public event UnityAction<Transform> pointsMove;

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void OnTriggerEnter(Collider other)
	{
	}

	/// <summary>
	/// Private but serialized, so it is assigned in the Inspector.
	/// </summary>
	[SerializeField]
	private GameObject _collider;

	public float speed;

	public float distY;
}
