using UnityEngine;
using UnityEngine.UI;

public class ItemRankingHandler : MonoBehaviour {

	public Text txtIndex;
	public Text txtName;
	public Text txtScore;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Fills one leaderboard row; _index is the 1-based rank.
	/// </summary>
	public void Init(int _index, string _name , int _score)
	{
		txtIndex.text = _index+"";
		txtName.text = _name ;
		txtScore.text = _score +"";
	}
}
