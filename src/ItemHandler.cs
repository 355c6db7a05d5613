/*
 * Applies a clicked shop item's button sprite to one of three parts through the game manager and
 * hands over a sound index picked for the item. It then closes the first shop panel and turns play
 * back on one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemHandler : MonoBehaviour {
	public int id;
	public ItemType type;
	public Button btn;
	private GameManager manager;
	private int soundIndex;
	// Use this for initialization
	void Start () {
		if(!manager)
		{
			manager = GameManager.Instance;
		}

		// Picked once, in Start; the integer form of Random.Range excludes its upper bound, so the
		// value lies in 0 to Length - 1.
		soundIndex = Random.Range (0,SoundManager.Instance.lstSound.Length);
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void OnItemClick()
	{
		if(type == ItemType.part1)
		{
			manager.InitPart1 (btn.image.sprite);
		}
		else if(type == ItemType.part2)
		{
			manager.InitPart2 (btn.image.sprite);
		}
		else if(type == ItemType.part3)
		{
			manager.InitPart3 (btn.image.sprite);
		}

		manager.soundIndex = soundIndex;

		Invoke ("EnableCanPlay",1f);
		manager.shop.GetComponent<ShopHandler> ().part1.SetActive ( false);
	}

	private void EnableCanPlay()
	{
		GameManager.Instance.canPlay = true;
	}
}
