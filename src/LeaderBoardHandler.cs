/*
 * Drives an online leaderboard: Awake requests the top rankings, and every reply comes back to the
 * same OnSuccess or OnException callbacks. The shared dataType field records which request is in
 * flight, so it must be set before each call. Replies chain further requests: the rank table is
 * followed by the player's own ranking, and a save or score edit is followed by the same lookup.
 * Registering a name works by looking it up first. If the lookup succeeds, the failure text is
 * shown. If it fails, OnException saves a new score under that name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.shephertz.app42.paas.sdk.csharp;
using com.shephertz.app42.paas.sdk.csharp.user;
using com.shephertz.app42.paas.sdk.csharp.game;
using UnityEngine.UI;
using AssemblyCSharp;

public enum ResponseDataType
{
	None,
	Save,
	Rank,
    GetAUser,
    Update
}

public  class LeaderBoardHandler : MonoBehaviour, App42CallBack {
    /// <summary>
    /// Tells the shared callbacks which request they are answering; a second request sent before a
    /// reply arrives overwrites it.
    /// </summary>
    private ResponseDataType dataType;
    private const string USERNAME = "USERNAME";
	private const string SCORE = "SCORE";
	private const string DEVICEID = "DEVICEID";
	private const string USERID = "USERID";
	public GameObject leaderBoardPre;
    public Transform contain;
	Constant cons = new Constant();
  	ServiceAPI sp = null;
    ScoreBoardService scoreBoardService = null;
	public string success;
    /// <summary>
    /// Grows by 100 for each ranking row and sets the height of the scroll content, e.g. 2 rows
    /// give 200.
    /// </summary>
    int height;
    public GameObject fail;
    public InputField inpName;
    public GameObject txtFail;
    public Text txtmyName;
    public Text txtMyRank;
    public Text txtMyScore;
    public double userScore = 1000;
	public double Score1 = 2000;
	public int max = 2;
	public int offSet = 1;
    string result = string.Empty;
	/// <summary>
	/// The service must be built before OnGetData, which needs sp to create the score board
	/// service.
	/// </summary>
	void Awake()
	{
        if (PlayerPrefs.GetString(USERNAME).Length < 1)
        {
            inpName.transform.parent.gameObject.SetActive(true);
        }
        sp = new ServiceAPI (cons.apiKey, cons.secretKey);

        OnGetData();
    }

    /// <summary>
    /// Puts placeholders back each time the panel is shown, until a GetAUser reply fills in the
    /// player's row.
    /// </summary>
    private void OnEnable()
    {
        txtMyRank.text = "-";
        txtMyScore.text = "-";
        txtmyName.text = "-";
    }

    private void OnGetData()
    {
        dataType = ResponseDataType.Rank;
        scoreBoardService = sp.BuildScoreBoardService();
		scoreBoardService.GetTopNRankings (cons.gameName, max, this);
    }

	// Update is called once per frame
	void Update () {

	}
    /// <summary>
    /// A stored USERID longer than 3 characters marks a registered player. If the score beats the
    /// stored "TOTALSCORE" value (empty counts as 0), the score is edited by id. With "150" stored,
    /// 200 is edited and 100 only refreshes the player's ranking.
    /// </summary>
    public void UpdateScore(double score)
    {
        string userID = PlayerPrefs.GetString(USERID);
        Debug.Log(PlayerPrefs.GetString(SCORE));
        if (userID.Length > 3 && score > double.Parse(PlayerPrefs.GetString("TOTALSCORE") != string.Empty ? PlayerPrefs.GetString("TOTALSCORE") : "0"))
        {
            Debug.Log("fdfdff");
            PlayerPrefs.SetString(SCORE, score.ToString());
            dataType = ResponseDataType.Update;
            if (sp == null)
                Debug.Log("null");
            else
            {
                scoreBoardService = sp.BuildScoreBoardService();
                scoreBoardService.EditScoreValueById(userID, score, this);
            }
        }
        else if (userID.Length > 3)
        {
            if (sp != null)
            {
                scoreBoardService = sp.BuildScoreBoardService();
                dataType = ResponseDataType.GetAUser;
                GetAUser(PlayerPrefs.GetString(USERNAME));
            }
        }
    }


    /// <summary>
    /// Depends on scoreBoardService having been built already, here by OnGetData or UpdateScore.
    /// </summary>
    public void GetAUser(string username)
    {
        dataType = ResponseDataType.GetAUser;
        scoreBoardService.GetUserRanking(cons.gameName, username, this);
    }

    /// <summary>
    /// Sends a lookup of the trimmed name with dataType None. An empty name shows the failure text
    /// without sending a request.
    /// </summary>
    public void SaveScore(string _userName, double _score)
    {

        if (_userName.Length > 0)
        {
            dataType = ResponseDataType.None;
            scoreBoardService.GetUserRanking(cons.gameName, _userName.Trim(), this);
        }
        else
        {
            txtFail.SetActive(true);
        }
    }

	/// <summary>
	/// The dim background is hidden before anything else, on success as well as in OnException.
	/// </summary>
	public void OnSuccess(object obj)
	{

        GameManager.Instance.blackBG.SetActive(false);
        if (obj is Game)
		{
			Game gameObj = (Game)obj;

			result = gameObj.ToString ();
            // A None reply means the lookup found an existing entry for that name, so the failure
            // text is shown and nothing is saved.
            if(dataType == ResponseDataType.None)
            {
                txtFail.SetActive(true);
            }
			if(gameObj.GetScoreList()!=null)
			{
				IList<Game.Score> scores = gameObj.GetScoreList ();
                // The first score of a save reply is the new entry. Its id becomes USERID, which
                // UpdateScore checks before editing.
                if (dataType == ResponseDataType.Save)
                {
                    inpName.transform.parent.gameObject.SetActive(false);
                    PlayerPrefs.SetString(USERID, scores[0].GetScoreId());
                    GetAUser(PlayerPrefs.GetString(USERNAME));
                }
                else if (dataType == ResponseDataType.Rank)
                {

                    // Row i gets rank i + 1, and its score value is truncated to int for display.
                    for (int i = 0; i < scores.Count; i++)
                    {
						GameObject row = GameObject.Instantiate(leaderBoardPre);
						row.GetComponent<ItemRankingHandler>().Init(i + 1, scores[i].GetUserName(), (int)scores[i].GetValue());
						row.transform.SetParent (contain);
						row.transform.localScale = Vector3.one;
						row.transform.localPosition = Vector3.zero;
                        height += 100;
                    }
                    contain.GetComponent<RectTransform>().sizeDelta = new Vector2 (contain.GetComponent<RectTransform>().sizeDelta.x, height);
                    // Chains straight into the player's own ranking, so this reply's dataType is
                    // replaced.
                    GetAUser(PlayerPrefs.GetString(USERNAME));
                }
                else if (dataType == ResponseDataType.GetAUser)
                {
                    txtFail.gameObject.SetActive(false);
                    txtMyRank.text = scores[0].GetRank()+"";
                    txtMyScore.text = scores[0].GetValue()+"";
                    txtmyName.text = scores[0].GetUserName();
                }
                else if (dataType == ResponseDataType.Update)
                {
                    // After an edit, fetches the player's refreshed ranking.
                    dataType = ResponseDataType.GetAUser;
                    GetAUser(PlayerPrefs.GetString(USERNAME));
                }
			}
		}
		else
		{
            // Any result that is not a Game is cast to a game list and only logged.
            if (dataType == ResponseDataType.Rank)
            {
                fail.SetActive(true);
            }
            IList<Game> gameList = (IList<Game>)obj;

			result = gameList.ToString ();
			for(int i=0;i<gameList.Count;i++)
			{
				Debug.Log("GameName is   : "+gameList[i].GetName());
				Debug.Log("Description is  : "+gameList[i].GetDescription());
			}
		}
	}

	/// <summary>
	/// A failed None lookup is taken to mean the name is free. The name and the current Count are
	/// stored, and a new score is saved whose reply arrives as Save. Full chain: SaveScore, a
	/// failed lookup, SaveUserScore, a Save reply that stores the id, then GetAUser.
	/// </summary>
	public void OnException(System.Exception e)
	{
        GameManager.Instance.blackBG.SetActive(false);
        if (dataType == ResponseDataType.Rank)
        {
            fail.SetActive(true);
        }

        result = e.ToString ();
        Debug.Log ("EXCEPTION : "+e);
        if (dataType == ResponseDataType.None)
        {
            dataType = ResponseDataType.Save;
            PlayerPrefs.SetString(USERNAME, inpName.text.Trim());
            PlayerPrefs.SetString(SCORE, GameManager.Instance.Count.ToString());
            scoreBoardService = sp.BuildScoreBoardService();
            scoreBoardService.SaveUserScore(cons.gameName, inpName.text.Trim(), GameManager.Instance.Count, this);
        }
    }

    public string getResult()
	{
		return result;
	}

    public void OnSaveScoreClick()
    {
        SaveScore(inpName.text, GameManager.Instance.Count);
    }

    /// <summary>
    /// Play resumes one second after the panel closes, through Invoke.
    /// </summary>
    public void OnCloseClick()
    {
        Invoke("EnableCanPlay", 1f);
        GameManager.Instance.leaderBoard.SetActive(false);
    }

    private void EnableCanPlay()
    {
        GameManager.Instance.canPlay = true;
    }
}
