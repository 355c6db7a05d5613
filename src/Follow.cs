using UnityEngine;

/// <summary>
/// Pins this object to the player's position every frame.
/// </summary>
public class Follow : MonoBehaviour
{
	public Transform player;
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
		transform.position = player.position;
	}
}
