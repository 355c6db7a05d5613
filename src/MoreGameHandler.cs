/*
 * Shows a random icon and link pair on an install button at start or on request. Closing hides the
 * button and turns play back on after one second.
 */
using System.Collections.Generic;
using UnityEngine;

public class MoreGameHandler : MonoBehaviour {

    public List<string> lstURL;
    public List<Sprite> lstIcon;

    public ButtonGameHandler btnInstall;

    private int rand;
    // Use this for initialization
    void Start ()
    {
        ChangeMoreGame();
    }
	
    public void ChangeMoreGame()
    {
        // One index serves both lists, so lstIcon needs at least as many entries as lstURL.
        rand = Random.Range(0, lstURL.Count);

        btnInstall.Init(lstIcon[rand], lstURL[rand]);
    }

    public void OnMoreGameCloseClick()
    {
        Invoke("EnableCanPlay", 1f);
        this.btnInstall.gameObject.SetActive(false);
        GameManager.Instance.blackBG.SetActive(false);
    }

	// Update is called once per frame
	void Update () {
		
	}

    private void EnableCanPlay()
    {
        GameManager.Instance.canPlay = true;
    }
}
