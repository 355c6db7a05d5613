/*
 * Switches among three shop panels. The chosen panel is shown, its tab turns white and the other
 * two turn gray.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopHandler : MonoBehaviour {
	public GameObject part1;
	public GameObject part2;
	public GameObject part3;

    public Button btn1;
    public Button btn2;
    public Button btn3;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void OnTabClick(int index)
	{
		// Play is turned off before the speed check, so a click while spinning (Speed > 0)
		// disables play but leaves the tabs unchanged. An index outside 0 to 2 also changes
		// nothing except canPlay.
		GameManager.Instance.canPlay = false;
		if(GameManager.Instance.Speed >0)
		{
			return;
		}
		switch(index)
		{
		case 0:
			part1.SetActive (true);
			part2.SetActive (false);
			part3.SetActive (false);
            btn1.image.color = Color.white;
            btn2.image.color = Color.gray;
            btn3.image.color = Color.gray;
                break;
		case 1:
			part1.SetActive (false);
			part2.SetActive (true);
			part3.SetActive (false);
                btn1.image.color = Color.gray;
                btn2.image.color = Color.white;
                btn3.image.color = Color.gray;
            break;
		case 2:
			part1.SetActive (false);
			part2.SetActive (false);
			part3.SetActive (true);
                btn1.image.color = Color.gray;
                btn2.image.color = Color.gray;
                btn3.image.color = Color.white;
            break;
		}
	}
}
