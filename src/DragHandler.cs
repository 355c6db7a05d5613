using UnityEngine;

/// <summary>
/// Lets the finger drag the toy during defence; enabled by SwipeHandler.PlayDefens.
/// </summary>
public class DragHandler : MonoBehaviour
{
	Vector3 originalPos;
	void Awake()
	{
		originalPos = transform.position;
	}

	void Update()
	{
		if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved)
			transform.position += (Vector3)Input.GetTouch(0).deltaPosition;
	}

	/// <summary>
	/// Ends the round: the toy goes back, dragging stops and GameManager zooms back in.
	/// </summary>
	public void MoveToOriginal()
	{
		transform.position = originalPos;
		enabled = false;
		GameManager.Instance.zoomIn = true;
	}
}
