/*
 * Holds the shared game state and UI: level, spins, coins and score, with the level, coin total,
 * unlock limit and lifetime score kept in PlayerPrefs. It builds three shop catalogues of player
 * parts and locks the items past the unlock limit. It also drives the round loop: Update decays
 * the spin speed, starts a ten-second countdown when the speed reaches zero, and ChangeStage
 * clears the board. Between rounds, Update shrinks the canvas to start enemy spawning, then grows
 * it back to show the win or lose screen and advance the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : SingletonMono<GameManager>
{
	public PlayerHandler player;
	public Transform part1Contain;
	public Transform part2Contain;
	public Transform part3Contain;
	public GameObject itemPre;
	public Sprite sprLock;

	public Text txtCount;
	public Text txtTurn;

	public Text txtTotal;
	public Text txtScore;

	public Text txtLevel;
	public Image bg;
	public List<Sprite> lstBG;

	double count;
	float speed;
	float currentTime;
	float totalTime = 100;
	public bool isPlay;
	public GameObject swipe;
	Sprite part1;
	Sprite part2;
	Sprite part3;

	Sprite[] sprPart1;
	Sprite[] sprPart2;
	Sprite[] sprPart3;

	int limit;
	const string LIMIT = "LIMIT";
	const string TOTAL = "TOTAL";
	const string TOTALSCORE = "TOTALSCORE";
	int total;
	public GameObject shop;
	public GameObject game;
	public GameObject leaderBoard;
	int turn;
	float friction;
	int itemWidth = 400;
	float part1ContainWidth;
	float part2ContainWidth;
	float part3ContainWidth;
	[HideInInspector]
	public bool canPlay;

	[HideInInspector]
	public int soundIndex;

	float scale = 1f;

	public GameObject blackBG;
	public Canvas canvas;
	public GameObject background;
	public Text txtTime;
	int time = 10;

	public bool isOver;
	public GameObject win;
	public GameObject lose;
	[HideInInspector]
	public bool zoomIn;
	[HideInInspector]
	public bool zoomOut;

	[HideInInspector]
	public int indexLevel;
	const string LEVEL = "LEVEL";
	int countSwipe = 5;
	int score;
	int totalScore;
	/// <summary>
	/// Every assignment adds one to totalScore whatever the new value, so each Score++ from a hit
	/// counts toward the saved lifetime total.
	/// </summary>
	public int Score
	{
		get { return score; }
		set
		{
			score = value;
			txtScore.text = "<color=red>scores</color> <color=white>" + score + "</color>";
			totalScore++;
		}

	}
	public int Turn
	{
		get { return turn; }
		set
		{
			turn = value;
			txtTurn.text = turn.ToString() + " spins";
		}
	}

	public int Total
	{
		get { return total; }
		set
		{
			total = value;
			// Two-digit format, so 7 coins read "Coins 07".
			txtTotal.text = "Coins " + total.ToString("00");
		}
	}

	public double Count
	{
		get { return count; }
		// Saves indexLevel, not count, so indexLevel must be updated before Count is set, as Awake
		// and the zoomIn branch of Update do.
		set
		{
			count = value;
			txtCount.text = "LEVEL " + count.ToString();
			txtLevel.text = "LEVEL " + count.ToString();
			PlayerPrefs.SetInt(LEVEL, indexLevel);
		}
	}
	public int Limit
	{
		get { return limit; }
		set
		{
			// Destroys and rebuilds all three catalogues, so items below the new limit lose their
			// lock.
			limit = value;
			//recalcular width part item
			part1ContainWidth = 0;
			part2ContainWidth = 0;
			part3ContainWidth = 0;

			//clear all items
			foreach (Transform item in part1Contain)
			{
				Destroy(item.gameObject);
			}
			foreach (Transform item in part2Contain)
			{
				Destroy(item.gameObject);
			}
			foreach (Transform item in part3Contain)
			{
				Destroy(item.gameObject);
			}
			//init again
			InitPart1InShop();
			InitPart2InShop();
			InitPart3InShop();
		}
	}
	public float Speed
	{
		get { return speed; }
		set
		{
			speed = value;
		}
	}
	EnemyManager enemyManage;

	bool isCalledCountDown;
	void Awake()
	{
		indexLevel = PlayerPrefs.GetInt(LEVEL);
		// Levels 0 to 3 give the index plus one spins and later levels give 5, so a saved index of
		// 2 gives 3 spins and the label "LEVEL 3".
		Turn = indexLevel >= 4 ? 5 : indexLevel + 1;
		Count = indexLevel + 1;
		countSwipe = Turn;
	}

	// Use this for initialization
	void Start()
	{
		originalScalfactor = canvas.scaleFactor;
		bg.sprite = lstBG[Random.Range(0, lstBG.Count)];
		totalScore = PlayerPrefs.GetInt(TOTALSCORE);
		enemyManage = EnemyManager.Instance;
		player.GetComponent<DragHandler>().enabled = false;
		soundIndex = Random.Range(0, SoundManager.Instance.lstSound.Length);
		Total = PlayerPrefs.GetInt(TOTAL);
		Constance.RequestBanner();
		GoogleMobileAdsDemoScript.Instance.RequestInterstitial();
		GoogleMobileAdsDemoScript.Instance.RequestRewardBasedVideo();
		// A missing or zero stored limit falls back to 5 unlocked items per catalogue.
		limit = PlayerPrefs.GetInt(LIMIT) > 0 ? PlayerPrefs.GetInt(LIMIT) : 5;
		InitPart1InShop();
		InitPart2InShop();
		InitPart3InShop();
	}
	void OnDisable()
	{
		// Writes the persisted values whenever the manager is disabled or destroyed.
		PlayerPrefs.SetInt(LIMIT, limit);
		PlayerPrefs.SetInt(TOTAL, total);
		PlayerPrefs.SetInt(TOTALSCORE, totalScore);
	}
	#region Init shop
	void InitPart1InShop()
	{
		// Builds one button per sprite in the Resources folder, with id set to its index, and
		// widens the container by 400 per item, so 12 sprites give a width of 4800.
		sprPart1 = Resources.LoadAll<Sprite>("Part1");
		for (int i = 0; i < sprPart1.Length; i++)
		{
			var node = Instantiate(itemPre);
			node.GetComponent<ItemHandler>().btn.image.sprite = sprPart1[i];
			node.GetComponent<ItemHandler>().type = ItemType.part1;
			node.GetComponent<ItemHandler>().id = i;
			node.transform.SetParent(part1Contain);
			node.transform.localScale = Vector3.one;
			node.transform.localPosition = Vector3.zero;
			part1ContainWidth += itemWidth;
			node.GetComponent<ItemHandler>().btn.onClick.AddListener(node.GetComponent<ItemHandler>().OnItemClick);
			// With limit 5, ids 0 to 4 keep their own click handler, while id 5 onward show the
			// lock sprite and run OnPlayShowVideoClick instead.
			if (i >= limit)
			{
				//khoa item                   
				node.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
				node.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
				node.GetComponent<ItemHandler>().btn.onClick.AddListener(OnPlayShowVideoClick);
			}
		}
		part1Contain.GetComponent<RectTransform>().sizeDelta = new Vector2(part1ContainWidth, part1Contain.GetComponent<RectTransform>().sizeDelta.y);
	}
	/// <summary>
	/// Same construction as InitPart1InShop for the second catalogue, and all three catalogues
	/// share one limit.
	/// </summary>
	void InitPart2InShop()
	{
		sprPart2 = Resources.LoadAll<Sprite>("Part2");
		for (int i = 0; i < sprPart2.Length; i++)
		{
			var node = Instantiate(itemPre);
			node.GetComponent<ItemHandler>().btn.image.sprite = sprPart2[i];
			node.GetComponent<ItemHandler>().type = ItemType.part2;
			node.GetComponent<ItemHandler>().id = i;
			node.transform.SetParent(part2Contain);
			node.transform.localScale = Vector3.one;
			node.transform.localPosition = Vector3.zero;
			part2ContainWidth += itemWidth;
			node.GetComponent<ItemHandler>().btn.onClick.AddListener(node.GetComponent<ItemHandler>().OnItemClick);
			if (i >= limit)
			{
				//khoa item                    
				node.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
				node.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
				node.GetComponent<ItemHandler>().btn.onClick.AddListener(OnPlayShowVideoClick);
			}
		}
		part2Contain.GetComponent<RectTransform>().sizeDelta = new Vector2(part2ContainWidth, part2Contain.GetComponent<RectTransform>().sizeDelta.y);
	}

	void InitPart3InShop()
	{
		sprPart3 = Resources.LoadAll<Sprite>("Part3");
		for (int i = 0; i < sprPart3.Length; i++)
		{
			var node = Instantiate(itemPre);
			node.GetComponent<ItemHandler>().btn.image.sprite = sprPart3[i];
			node.GetComponent<ItemHandler>().type = ItemType.part3;
			node.GetComponent<ItemHandler>().id = i;
			node.transform.SetParent(part3Contain);
			node.transform.localScale = Vector3.one;
			node.transform.localPosition = Vector3.zero;
			part3ContainWidth += itemWidth;
			node.GetComponent<ItemHandler>().btn.onClick.AddListener(node.GetComponent<ItemHandler>().OnItemClick);
			if (i >= limit)
			{
				//khoa item                   
				node.GetComponent<ItemHandler>().btn.image.sprite = sprLock;
				node.GetComponent<ItemHandler>().btn.onClick.RemoveAllListeners();
				node.GetComponent<ItemHandler>().btn.onClick.AddListener(OnPlayShowVideoClick);
			}
		}
		part3Contain.GetComponent<RectTransform>().sizeDelta = new Vector2(part3ContainWidth, part3Contain.GetComponent<RectTransform>().sizeDelta.y);
	}
	#endregion
	#region UI action
	public void OnShopClick()
	{
		// Zeroing speed halts the spin, so an enemy touch in this state counts as a loss.
		speed = 0;
		game.SetActive(false);
		shop.SetActive(true);
		GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
		// Values 7 to 9 pass, so a new interstitial is requested three times in ten.
		if (Random.Range(0, 10) > 6)
			GoogleMobileAdsDemoScript.Instance.RequestInterstitial();
	}
	public void OnPlayClick()
	{
		speed = 0;
		game.SetActive(true);
		shop.SetActive(false);
	}
	public void OnPlayShowVideoClick()
	{
		// A single 30-coin price raises the shared limit once, unlocking one more item in each
		// catalogue; with fewer coins a rewarded video is shown instead.
		if (Total >= 30)
		{
			Limit++;
			Total -= 30;
		}
		else
		{
			GoogleMobileAdsDemoScript.Instance.ShowRewardBasedVideo();
		}
	}
	#endregion
	#region Init Player
	/// <summary>
	/// The three part images are nested, part 2 under part 1 and part 3 under part 2, so each
	/// InitPart method walks one child level deeper.
	/// </summary>
	public void InitPart1(Sprite spr)
	{
		part1 = spr;
		player.transform.GetChild(0).GetComponent<Image>().sprite = part1;
	}
	public void InitPart2(Sprite spr)
	{
		part2 = spr;
		player.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = part2;
	}
	public void InitPart3(Sprite spr)
	{
		part3 = spr;
		player.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Image>().sprite = part3;
	}
	#endregion
	/// <summary>
	/// Starts the decay in Update from whatever value Speed holds.
	/// </summary>
	public void StartPlay()
	{
		currentTime = totalTime;
		isPlay = true;
	}
	IEnumerator CountDown()
	{
		// Marks the countdown as running so Update starts no second chain; only the end of the
		// zoomOut branch clears this flag.
		isCalledCountDown = true;
		yield return new WaitForSeconds(1);
		if (isOver)
		{
			StopAllCoroutines();
			yield break;
		}
		// Each run ticks once and starts the next, so from 10 the label counts 9 down to 0, and
		// the run after that calls ChangeStage.
		if (time > 0)
		{
			time--;
			txtTime.text = time.ToString();
			StartCoroutine(CountDown());
		}
		else
		{
			StopAllCoroutines();
			ChangeStage();
		}
	}
	public void ChangeStage()
	{
		// Shared end of a round, reached from a timeout here and from a losing touch in
		// EnemyHandler.
		Score = 0;
		player.GetComponent<DragHandler>().MoveToOriginal();
		txtTime.gameObject.SetActive(false);
		enemyManage.ClearStage();
	}
	public void OnLeaderBoardClick()
	{
		// Ignored while the player is still spinning.
		if (speed > 0)
			return;
		canPlay = false;
		leaderBoard.GetComponent<LeaderBoardHandler>().UpdateScore(totalScore);
		leaderBoard.SetActive(true);

	}
	float originalScalfactor;
	Ray ray;
	RaycastHit hit;
	void Update()
	{
		if (zoomOut)
		{
			// At 0.5 per second, an original factor of 1 shrinks to one third in about 1.3 s
			// before spawning starts.
			if (canvas.scaleFactor > originalScalfactor / 3)
			{
				swipe.SetActive(false);
				lose.SetActive(false);
				win.SetActive(false);

				canvas.scaleFactor -= Time.deltaTime * 0.5f;
			}
			else
			{
				// Resets the countdown to 10 and clears the round flags before the next level's
				// spawning starts.
				StopAllCoroutines();
				time = 10;
				isCalledCountDown = false;
				isOver = false;
				zoomOut = false;
				enemyManage.SpawEnemyForLevel();
			}
		}

		if (zoomIn)
		{
			// While the canvas grows back, calling StopAllCoroutines every frame keeps any
			// countdown from running during the transition.
			if (canvas.scaleFactor < originalScalfactor)
			{
				StopAllCoroutines();
				canvas.scaleFactor += Time.deltaTime * 0.5f;
			}
			else
			{
				swipe.SetActive(true);
				if (isOver)
					lose.SetActive(true);
				else
				{
					win.SetActive(true);
					SoundManager.Instance.PlayWin();
				}
				canPlay = true;
				txtTurn.GetComponent<Animator>().enabled = false;
				txtTurn.transform.localScale = Vector3.one;
				txtCount.GetComponent<Animator>().enabled = false;
				txtCount.transform.localScale = Vector3.one;
				Turn = indexLevel >= 4 ? 5 : indexLevel + 1;
				txtTime.text = time.ToString();
				zoomIn = false;
				background.GetComponent<BoxCollider>().enabled = true;
				// Only a win advances the level, and setting Count then saves the new indexLevel.
				if (!isOver)
					indexLevel++;
				Turn = indexLevel >= 4 ? 5 : indexLevel + 1;
				Count = indexLevel + 1;
				countSwipe = Turn;
				GoogleMobileAdsDemoScript.Instance.ShowInterstitial();
				if (Random.Range(0, 10) > 6)
					GoogleMobileAdsDemoScript.Instance.RequestInterstitial();
			}
		}
		if (isPlay)
		{
			if (Speed <= 40)
			{
				player.effect.FadeIn(1);
			}
			// Decay is per frame: each frame removes deltaTime plus 0.03, or 0.2 once speed is 40
			// or less, so at 60 frames per second a speed above 40 falls by about 2.8 per second.
			speed = speed - Time.deltaTime - (Speed <= 40 ? 0.2f : 0.03f);
			if (speed <= 0)
			{
				isPlay = false;
				txtTime.gameObject.SetActive(true);
				// Only the first stop in a round starts the countdown chain.
				if (!isCalledCountDown)
				{
					txtTime.text = time.ToString();
					StartCoroutine(CountDown());
				}
				player.effect.FadeIn(0);
				speed = 0;
			}
		}
	}
}
