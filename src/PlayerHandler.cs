using UnityEngine;

/// <summary>
/// Spins the toy by manager.Speed degrees per frame, direction set by isLeft.
/// </summary>
public class PlayerHandler : MonoBehaviour {
	[HideInInspector]
	public float speed;

	[HideInInspector]
	public bool isLeft;


	private GameManager manager;
	private Vector3 left = new Vector3 (0,0,-1);
	private Vector3 right = new Vector3 (0,0,1);

	public Effect effect;

	bool isChangeA;
	bool isSoundPlayed;
	// Use this for initialization
	void Start () {
		if(!manager)
		{
			manager = GameManager.Instance;
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		if(gameObject.activeSelf && manager.Speed >0)
		{
			transform.RotateAround(transform.position,isLeft? left:right,manager.Speed);
			// Above 40 the effect fades out; above 17 the part sound plays at full volume, once
			// until the spin slows to 17.
			if(manager.Speed>40)
			{
				effect.FadeOut ();

			}
				
			if(manager.Speed >17)
			{
				if(!isSoundPlayed)
					SoundManager.Instance.PlaySound( manager.soundIndex,1);
				isSoundPlayed = true;
			}
			else
				isSoundPlayed = false;
		}
	}
}
