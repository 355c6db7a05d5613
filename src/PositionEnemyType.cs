using UnityEngine;

/// <summary>
/// Marks a position with a PosType for other code to read.
/// </summary>
public class PositionEnemyType : MonoBehaviour {
	public PosType type;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
