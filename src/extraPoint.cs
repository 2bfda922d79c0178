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
		startPosition = transform.position;
	}

	private void Update()
	{
		transform.position = startPosition + new Vector3(0, Mathf.Sin(Time.time * speed) * distY, 0);
	}

	private void OnTriggerEnter(Collider other)
	{
		// The collider is turned off, so the spheres are sent to the player only once.
		if (other.CompareTag("Player"))
		{
			_collider.SetActive(false);
			pointsMove?.Invoke(other.transform);
		}
	}

	private Vector3 startPosition;

	/// <summary>
	/// Private but serialized, so it is assigned in the Inspector.
	/// </summary>
	[SerializeField]
	private GameObject _collider;

	public float speed;

	public float distY;
}
