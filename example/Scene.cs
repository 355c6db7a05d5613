using System.Collections.Generic;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene as the engine's scene file would hold it: every object and inspector field the
/// scripts use, wired as they expect. Positions are screen pixels (1080 x 1920, origin bottom left).
/// </summary>
public static class Scene
{
	/// <summary>Starts the game afresh with its saves in dataPath: the scene is built, then gets Awake.</summary>
	public static void Load(string dataPath)
	{
		// Both resets come before any object is made, since every new GameObject adds itself to
		// Engine.objects.
		Engine.Reset(dataPath);
		Ad.Reset();
		var canvasObject = Make("Canvas", null);
		var root = canvasObject.transform;
		var canvas = canvasObject.AddComponent<Canvas>();
		var manager = Make("GameManager", root).AddComponent<GameManager>();
		Make("Input", root).AddComponent<SwipeHandler>();

		manager.lstBG = new List<Sprite> { new Sprite { name = "background1" }, new Sprite { name = "background2" } };
		var bg1 = Picture("Background1", root, "background1", 540, 960).gameObject.AddComponent<Fade>();
		var bg2 = Picture("Background2", root, "background2", 540, 960).gameObject.AddComponent<Fade>();
		bg1.isStart = true;
		bg1.otherBG = bg2.gameObject;
		bg2.otherBG = bg1.gameObject;
		bg2.indexImg = 1;
		// The second background turns fully transparent at once (duration 0), so only background1
		// is seen at start.
		bg2.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
		manager.bg = bg1.GetComponent<Image>();
		manager.background = Make("Background", root, 540, 960);
		// The collider spans the whole 1080 x 1920 screen.
		manager.background.AddComponent<BoxCollider>().size = new Vector3(1080, 1920, 1);
		manager.canvas = canvas;

		// The toy: part 1 > part 2 > part 3, one child deep each, and its glow.
		manager.player = Make("Player", root, 540, 960).AddComponent<PlayerHandler>();
		manager.player.gameObject.AddComponent<DragHandler>();
		manager.player.gameObject.AddComponent<BoxCollider>().size = new Vector3(300, 300, 1);
		// Each part becomes the child of the one before, so part 2 is
		// player.GetChild(0).GetChild(0), as the shop test reads it.
		var part = manager.player.transform;
		for (int i = 1; i <= 3; i++)
			part = Picture("ToyPart" + i, part, "part" + i + "_1").transform;
		// The glow is a sibling of the player, not its child; Follow is given the player's
		// transform to track. It starts fully transparent.
		manager.player.effect = Picture("Glow", root, "glow").gameObject.AddComponent<Effect>();
		manager.player.effect.GetComponent<Image>().CrossFadeAlpha(0, 0, true);
		manager.player.effect.gameObject.AddComponent<Follow>().player = manager.player.transform;

		var sound = Make("SoundManager", root).AddComponent<SoundManager>();
		sound.gameObject.AddComponent<AudioSource>();
		sound.bg = Clip("music");
		sound.win = Clip("win");
		sound.lose = Clip("lose");
		sound.coin = Clip("coin");
		sound.enemy1 = Clip("hit1");
		sound.enemy2 = Clip("hit2");
		sound.enemy3 = Clip("hit3");
		Make("Ads", root).AddComponent<GoogleMobileAdsDemoScript>();

		var game = Make("Game", root).transform;
		manager.game = game.gameObject;
		// These labels sit under Game, so hiding Game hides them all together.
		manager.swipe = Label("Swipe", game, "Swipe the toy to spin it").gameObject;
		manager.txtCount = Label("Count", game);
		manager.txtCount.gameObject.AddComponent<Animator>();
		manager.txtTurn = Label("Turn", game);
		manager.txtTurn.gameObject.AddComponent<Animator>();
		manager.txtLevel = Label("Level", game);
		manager.txtTotal = Label("Coins", game);
		manager.txtScore = Label("Score", game);
		manager.txtTime = Label("Time", game);
		// The time label stays hidden until the countdown.
		manager.txtTime.gameObject.SetActive(false);
		Button("Shop", game, manager.OnShopClick);
		Button("Board", game, manager.OnLeaderBoardClick);
		// Effects and Music get their listeners after creation because each one needs the button
		// itself; passing null to Button adds no listener.
		var effects = Button("Effects", game, null, "effects");
		effects.onClick.AddListener(() => sound.OnEffectClick(effects));
		var music = Button("Music", game, null, "music");
		music.onClick.AddListener(() => sound.OnMusicClick(music));
		manager.win = Label("Win", root, "YOU WIN").gameObject;
		manager.lose = Label("Lose", root, "YOU LOSE").gameObject;
		// Both banners start hidden.
		foreach (var banner in new[] { manager.win, manager.lose })
		{
			banner.AddComponent<AutoDisable>();
			banner.SetActive(false);
		}

		// The shop: three tabs, each a panel with the row GameManager fills.
		var shop = Make("ShopPanel", root).AddComponent<ShopHandler>();
		manager.shop = shop.gameObject;
		var panels = new GameObject[3];
		var rows = new Transform[3];
		var tabs = new Button[3];
		for (int i = 0; i < 3; i++)
		{
			// A copy for each pass: the lambda would otherwise capture the shared loop variable i,
			// and every tab would call OnTabClick(3).
			int index = i;
			tabs[i] = Button("Tab" + (i + 1), shop.transform, () => shop.OnTabClick(index));
			panels[i] = Make("Part" + (i + 1) + "Panel", shop.transform);
			// Only the first tab's panel shows at start.
			panels[i].SetActive(i == 0);
			rows[i] = Make("Part" + (i + 1) + "Items", panels[i].transform).transform;
		}
		shop.part1 = panels[0];
		shop.part2 = panels[1];
		shop.part3 = panels[2];
		shop.btn1 = tabs[0];
		shop.btn2 = tabs[1];
		shop.btn3 = tabs[2];
		manager.part1Contain = rows[0];
		manager.part2Contain = rows[1];
		manager.part3Contain = rows[2];
		Button("Play", shop.transform, manager.OnPlayClick);
		shop.gameObject.SetActive(false);
		// The item template has no parent, so it stays outside the canvas; GameManager gets it as
		// itemPre.
		var item = Make("Item", null);
		item.AddComponent<Image>();
		item.AddComponent<ItemHandler>().btn = item.AddComponent<Button>();
		Engine.Prefab(item);
		manager.itemPre = item;
		manager.sprLock = new Sprite { name = "lock" };

		// Enemies come from one of eight points around the toy.
		var enemies = Make("EnemyManager", root).AddComponent<EnemyManager>();
		// The eight points lie 1800 px out from the screen centre. For example, topright sits at
		// local (1800, 1800), which is world (2340, 2760), beyond the 1080 x 1920 screen.
		enemies.spawnPositions = Make("SpawnPositions", root, 540, 960).transform;
		var sides = new[] { PosType.top, PosType.bottom, PosType.left, PosType.right, PosType.topright, PosType.bottomright, PosType.topleft, PosType.bottomleft };
		var offsets = new[] { new Vector3(0, 1), new Vector3(0, -1), new Vector3(-1, 0), new Vector3(1, 0), new Vector3(1, 1), new Vector3(1, -1), new Vector3(-1, 1), new Vector3(-1, -1) };
		for (int i = 0; i < 8; i++)
		{
			var point = Make(sides[i].ToString(), enemies.spawnPositions, offsets[i].x * 1800, offsets[i].y * 1800);
			point.AddComponent<PositionEnemyType>().type = sides[i];
		}
		enemies.lstEnemy = new List<GameObject>();
		for (int i = 0; i < 3; i++)
		{
			var enemy = Make("Enemy" + (i + 1), null);
			enemy.AddComponent<Animator>();
			enemy.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
			// Enemy1 to Enemy3 take EnemyType values 0 to 2, in order.
			enemy.AddComponent<EnemyHandler>().type = (EnemyType)i;
			Engine.Prefab(enemy);
			enemies.lstEnemy.Add(enemy);
		}
		enemies.coin = Make("Coin", null);
		enemies.coin.AddComponent<BoxCollider>().size = new Vector3(200, 200, 1);
		enemies.coin.AddComponent<CoinHandler>();
		Engine.Prefab(enemies.coin);
		enemies.enemyContain = Make("Enemies", root).transform;
		enemies.coinContain = Make("Coins", root, 540, 960).transform;

		// The leaderboard, closed at start.
		var board = Make("LeaderBoard", root).AddComponent<LeaderBoardHandler>();
		manager.leaderBoard = board.gameObject;
		var row = Make("Row", null);
		var ranking = row.AddComponent<ItemRankingHandler>();
		ranking.txtIndex = Label("RowRank", row.transform);
		ranking.txtName = Label("RowName", row.transform);
		ranking.txtScore = Label("RowScore", row.transform);
		Engine.Prefab(row);
		board.leaderBoardPre = row;
		board.contain = Make("Rows", board.transform).transform;
		board.fail = Label("Fail", board.transform, "No scores yet").gameObject;
		board.fail.SetActive(false);
		var namePanel = Make("NamePanel", board.transform);
		board.inpName = Make("Name", namePanel.transform).AddComponent<InputField>();
		Button("Save", namePanel.transform, board.OnSaveScoreClick);
		board.txtFail = Label("NameFail", namePanel.transform, "Type a name nobody has").gameObject;
		board.txtFail.SetActive(false);
		namePanel.SetActive(false);
		board.txtMyRank = Label("MyRank", board.transform);
		board.txtMyScore = Label("MyScore", board.transform);
		board.txtmyName = Label("MyName", board.transform);
		Button("CloseBoard", board.transform, board.OnCloseClick);
		board.gameObject.SetActive(false);

		// The black background and the "more games" popup, shown at start.
		manager.blackBG = Picture("BlackBG", root, "black").gameObject;
		var moreGames = Make("MoreGames", root).AddComponent<MoreGameHandler>();
		moreGames.lstURL = new List<string> { "https://example.com/games/toy-racer", "https://example.com/games/toy-puzzle" };
		moreGames.lstIcon = new List<Sprite> { new Sprite { name = "toy-racer" }, new Sprite { name = "toy-puzzle" } };
		// Install is given no click by Button; its handler is added once btnInstall exists.
		// CloseMoreGames is made Install's child.
		var install = Button("Install", root, null);
		moreGames.btnInstall = install.gameObject.AddComponent<ButtonGameHandler>();
		install.onClick.AddListener(moreGames.btnInstall.OnInstallClick);
		Button("CloseMoreGames", install.transform, moreGames.OnMoreGameCloseClick);

		// Begin comes last, so every field wired above is set before the scene gets Awake.
		Engine.Begin();
	}

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		var label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static Image Picture(string name, Transform parent, string sprite, float x = 0, float y = 0)
	{
		var image = Make(name, parent, x, y).AddComponent<Image>();
		image.sprite = sprite == null ? null : new Sprite { name = sprite };
		return image;
	}

	static Button Button(string name, Transform parent, UnityAction onClick, string sprite = null)
	{
		var button = Picture(name, parent, sprite).gameObject.AddComponent<Button>();
		if (onClick != null)
			button.onClick.AddListener(onClick);
		return button;
	}

	static AudioClip Clip(string name) => new AudioClip { name = name };
}
