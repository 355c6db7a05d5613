/*
 * Plays the game through text commands sent to Program.Do (click, swipe, wait, type) and frames
 * stepped with Engine.Frame, then checks labels, shop rows, sounds, shown ads and saved prefs.
 * Each test instance gets its own save folder, and the constructor loads the scene on it, so tests
 * start fresh while Relaunch and Launch reuse the folder within one test. The helpers find objects
 * by name through Engine.All and so see only what the scene currently holds.
 */
using System;
using System.IO;
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job played through the scene of example/, as a player would: touches, clicks and frames.
/// Every test starts from an empty save and an empty leaderboard.
/// </summary>
public class GameTests
{
	/// <summary>
	/// A new random folder per test instance; PlayerPrefs keeps prefs.txt in it, and every Launch
	/// inside one test reads and writes the same folder.
	/// </summary>
	readonly string save = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

	public GameTests() => Launch();

	/// <summary>
	/// Seeding before the scene loads makes the game's random choices repeat from run to run for a
	/// given seed; the frame after loading lets the scene start before any test reads it.
	/// </summary>
	void Launch(int seed = 7)
	{
		UnityEngine.Random.InitState(seed);
		Scene.Load(save);
		Engine.Frame();
	}

	/// <summary>Quits as the game is quit, then starts again on the same save.</summary>
	void Relaunch()
	{
		Application.Quit();
		Launch();
	}

	static GameManager Manager => GameManager.Instance;

	static void Do(params string[] commands)
	{
		foreach (var command in commands)
			Program.Do(command);
	}

	/// <summary>
	/// Until the More Games panel is closed a swipe does not spin the toy, as
	/// MoreGamesOpensItsAddressAndClosesToPlay shows, so most tests call this first.
	/// </summary>
	static void Play() => Do("click CloseMoreGames", "wait 1.5");

	/// <summary>
	/// Runs at most seconds times 60 frames and stops as soon as the condition holds; 10 seconds
	/// allows up to 600 frames, and the final assertion fails the test if the condition never
	/// became true.
	/// </summary>
	static void WaitFor(Func<bool> done, float seconds)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++)
			Engine.Frame();
		Assert.True(done());
	}

	/// <summary>
	/// Matches by name only, so any object with that name counts.
	/// </summary>
	static bool Shown(string name) => Engine.All<Transform>().Any(t => t.name == name);

	/// <summary>
	/// First throws when no Text has that name, so a missing label fails the test.
	/// </summary>
	static string Text(string name) => Engine.All<Text>().First(t => t.name == name).text;

	/// <summary>
	/// Sprite names of the row's items in child order; a locked item shows the sprite named lock.
	/// </summary>
	static string[] Row(Transform row) => row.Cast<Transform>().Select(t => t.GetComponent<Image>().sprite.name).ToArray();

	[Fact]
	public void LaunchShowsProgressShopMusicBannerAndMoreGames()
	{
		Assert.Equal("LEVEL 1", Text("Count"));
		Assert.Equal("1 spins", Text("Turn"));
		Assert.Equal("Coins 00", Text("Coins"));
		Assert.Equal(new[] { "part1_1", "part1_2", "part1_3", "part1_4", "part1_5", "lock", "lock", "lock" }, Row(Manager.part1Contain));
		Assert.Equal(8, Row(Manager.part3Contain).Length);
		var music = SoundManager.Instance.GetComponent<AudioSource>();
		Assert.True(music.isPlaying && music.loop && music.clip.name == "music");
		Assert.True(Ad.bannerShowing);
		Assert.True(Shown("Install") && Shown("BlackBG"));
	}

	[Fact]
	public void SwipeSpinsTheToyWithinFiftyToOneFiftyAndSlowsItDown()
	{
		Play();
		// An 800 pixel swipe in 0.1 seconds gives the top speed of 150, while the 100 pixel swipe
		// over 1 second below gives the lowest, 50.
		Do("swipe 300 500 300 1300 0.1");
		Assert.Equal(150, Manager.Speed);
		Assert.True(Manager.player.isLeft);
		Assert.Equal("0 spins", Text("Turn"));
		var angle = Manager.player.transform.rotation;
		Do("wait 1");
		Assert.NotEqual(angle, Manager.player.transform.rotation);
		Assert.InRange(Manager.Speed, 100, 149);
		Assert.Single(Engine.sounds, s => s.StartsWith("spin"));

		// Loads the scene again on the same save and seed, so the second half starts from a fresh
		// round.
		Launch();
		Play();
		Do("swipe 800 1200 800 1300 1");
		Assert.Equal(50, Manager.Speed);
		Assert.False(Manager.player.isLeft);
		var glow = Manager.player.effect.GetComponent<Image>();
		Assert.Equal(0, glow.alpha);
		Do("wait 4.5");
		Assert.InRange(Manager.Speed, 1, 40);
		Assert.True(glow.alpha > 0.5f);
	}

	[Fact]
	public void RoundWonOnTheCountdownRaisesTheLevelAndGivesBackSpins()
	{
		Play();
		Do("swipe 540 900 540 1000 1", "wait 0.6");
		// Drags the toy off every enemy's path.
		Do("swipe 540 960 6000 -1000 3", "wait 2");
		Assert.True(Manager.canvas.scaleFactor <= 1 / 3f);
		WaitFor(() => Shown("Time"), 10);
		Do("wait 5");
		Assert.True(int.Parse(Text("Time")) < 10);
		WaitFor(() => Shown("Win"), 10);
		// The third argument is decimal precision, so any scale that rounds to 1.0 passes.
		Assert.Equal(1, Manager.canvas.scaleFactor, 1);
		Assert.Equal("LEVEL 2", Text("Count"));
		Assert.Equal("2 spins", Text("Turn"));
		// The stored value is one less than the shown level, and spins are the stored value plus
		// one: stored 1 gives LEVEL 2 and 2 spins.
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL"));
		Assert.Empty(Engine.All<EnemyHandler>());
		Assert.Contains("win", Engine.sounds);
	}

	[Fact]
	public void EnemyTouchingTheStoppedToyLosesTheRound()
	{
		Play();
		Do("swipe 540 900 540 1000 1");
		WaitFor(() => Shown("Lose"), 40);
		Assert.Contains("lose", Engine.sounds);
		Assert.Equal("LEVEL 1", Text("Count"));
		Assert.Equal("1 spins", Text("Turn"));
		Assert.Equal(new Vector3(540, 960), Manager.player.transform.position);
		Assert.Contains("interstitial", Ad.shown);
	}

	[Fact]
	public void SpinningToyScoresOnEnemiesAndPicksUpCoins()
	{
		Launch(55);
		Play();
		Do("swipe 300 500 300 1300 0.1");
		WaitFor(() => Manager.Score > 0 && Manager.Total > 0, 40);
		Assert.Equal("Coins " + Manager.Total.ToString("00"), Text("Coins"));
		Assert.Contains("coin", Engine.sounds);
		Assert.Contains(Engine.sounds, s => s.StartsWith("hit"));
		// Coins picked up and enemies hit are pooled once, even when the stage is cleared after.
		WaitFor(() => Shown("Lose") || Shown("Win"), 60);
		var spawner = EnemyManager.Instance;
		// A count equal to its distinct count means no coin or enemy was queued twice.
		foreach (var pool in new[] { spawner.queCoin, spawner.queEnemy1, spawner.queEnemy2, spawner.queEnemy3 })
			Assert.Equal(pool.Count, pool.Distinct().Count());
	}

	[Fact]
	public void UntouchedCoinComesBackOnScreenEveryFiveSeconds()
	{
		Play();
		Do("swipe 300 500 300 1300 0.1", "wait 2");
		EnemyManager.Instance.SpawnCoin();
		var coin = Engine.All<CoinHandler>().Single().transform;
		Do("wait 4.9");
		// 540 and 960 are the centres of the 1080 by 1920 screen; just before five seconds the
		// coin lies outside this box, and just after it is back inside.
		Assert.True(Math.Abs(coin.position.y - 960) > 670 || Math.Abs(coin.position.x - 540) > 450);
		Do("wait 0.2");
		Assert.InRange(coin.position.x, 540 - 450, 540 + 450);
		Assert.InRange(coin.position.y, 960 - 670, 960 + 670);
	}

	[Fact]
	public void ShopTabsPutAnItemOnTheToy()
	{
		Play();
		Do("click Shop");
		Assert.True(Shown("ShopPanel") && !Shown("Game"));
		Assert.Contains("interstitial", Ad.shown);
		Do("click Tab2");
		Assert.True(Shown("Part2Panel") && !Shown("Part1Panel") && !Shown("Part3Panel"));
		Assert.Equal(Color.white, Manager.shop.GetComponent<ShopHandler>().btn2.image.color);
		Assert.Equal(Color.gray, Manager.shop.GetComponent<ShopHandler>().btn1.image.color);
		// Index 2 is the third item of the second tab, whose sprite is part2_3.
		Do("click Item(Clone) 2");
		Assert.Equal("part2_3", Manager.player.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite.name);
		Do("click Play");
		Assert.True(Shown("Game") && !Shown("ShopPanel"));
	}

	[Fact]
	public void LockedItemsUnlockWithThirtyCoinsOrByVideo()
	{
		Play();
		// Unlocking item 5, sprite part2_6, takes 30 of the 31 coins, leaving 1; the video unlock
		// of item 6 costs none.
		Manager.Total = 31;
		Do("click Shop", "click Item(Clone) 5");
		Assert.Equal(1, Manager.Total);
		Assert.Equal(new[] { "part2_6", "lock", "lock" }, Row(Manager.part2Contain).Skip(5));
		Do("click Item(Clone) 6");
		Assert.Contains("video", Ad.shown);
		Assert.Equal(8, Manager.Limit);
		Assert.DoesNotContain("lock", Row(Manager.part3Contain));
		Assert.Equal(1, Manager.Total);
	}

	[Fact]
	public void LeaderBoardRegistersANameAndRanksThePlayer()
	{
		Play();
		Do("click Board", "wait 0.1");
		Assert.True(Shown("Fail") && Shown("NamePanel"));
		Do("click Save");
		Assert.True(Shown("NameFail"));
		Do("type ann", "click Save", "wait 0.1");
		Assert.False(Shown("NamePanel"));
		Assert.Equal(new[] { "1", "1", "ann" }, new[] { Text("MyRank"), Text("MyScore"), Text("MyName") });
		Do("click CloseBoard", "wait 1");
		Manager.Score = 4;
		Manager.Score = 0;
		Manager.Score = 0;
		Do("click Board");
		// Shows a dash until the board's data arrives after the wait.
		Assert.Equal("-", Text("MyScore"));
		Do("wait 0.1");
		Assert.Equal(new[] { "1", "3", "ann" }, new[] { Text("MyRank"), Text("MyScore"), Text("MyName") });
		Relaunch();
		Play();
		Do("click Board", "wait 0.1");
		Assert.Equal(new[] { "1", "ann", "3" }, new[] { Text("RowRank"), Text("RowName"), Text("RowScore") });
	}

	[Fact]
	public void NameAlreadyTakenIsRefused()
	{
		Play();
		Do("click Board", "type ann", "click Save", "wait 0.1", "click CloseBoard");
		// Only the prefs file is deleted; the board still lists ann after relaunch, so ann is a
		// name already taken for the new player.
		File.Delete(Path.Combine(save, "prefs.txt"));
		Launch();
		Play();
		Do("click Board", "wait 0.1");
		Assert.Equal("ann", Text("RowName"));
		Do("type ann", "click Save", "wait 0.1");
		Assert.True(Shown("NamePanel") && Shown("NameFail"));
	}

	[Fact]
	public void EffectsAndMusicSwitchOffAndOn()
	{
		Play();
		var sound = SoundManager.Instance;
		Do("click Effects", "click Music");
		// A switched-off button is drawn at half alpha; two clicks each bring music and effects
		// back at full alpha.
		Assert.Equal(0.5f, Engine.All<Button>().First(b => b.name == "Effects").image.alpha);
		Assert.False(sound.GetComponent<AudioSource>().isPlaying);
		Engine.sounds.Clear();
		Do("swipe 300 500 300 1300 0.1", "wait 1");
		Assert.Empty(Engine.sounds);
		Launch();
		Play();
		Do("click Music", "click Music", "click Effects", "click Effects");
		Assert.True(SoundManager.Instance.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(1f, Engine.All<Button>().First(b => b.name == "Music").image.alpha);
	}

	[Fact]
	public void MoreGamesOpensItsAddressAndClosesToPlay()
	{
		// The More Games panel is still up, so this swipe leaves the speed at 0.
		Do("swipe 300 500 300 1300 0.1");
		Assert.Equal(0, Manager.Speed);
		Do("click Install");
		Assert.Contains(Engine.log, l => l.StartsWith("OpenURL https://example.com/games/"));
		Do("click CloseMoreGames", "wait 1.1");
		Assert.False(Shown("Install") || Shown("BlackBG"));
		Do("swipe 300 500 300 1300 0.1");
		Assert.Equal(150, Manager.Speed);
	}

	[Fact]
	public void ProgressIsKeptAfterQuitting()
	{
		Play();
		Manager.indexLevel = 2;
		Manager.Count = 3;
		// 35 coins less 30 for item 5 of the first tab leaves 5, shown as Coins 05, and that row
		// then has 6 unlocked items instead of 5.
		Manager.Total = 35;
		Do("click Shop", "click Item(Clone) 5");
		Relaunch();
		Assert.Equal("LEVEL 3", Text("Count"));
		Assert.Equal("3 spins", Text("Turn"));
		Assert.Equal("Coins 05", Text("Coins"));
		Assert.Equal(6, Row(Manager.part1Contain).Count(s => s != "lock"));
	}

	[Fact]
	public void BackgroundsCrossfadeAfterAMinute()
	{
		var first = Engine.All<Fade>().First(f => f.isStart);
		var second = first.otherBG.GetComponent<Fade>();
		// 61 seconds lands in the middle of the first crossfade; 1.1 seconds more finishes it.
		Do("wait 61");
		Assert.InRange(first.GetComponent<Image>().alpha, 0.1f, 0.9f);
		Do("wait 1.1");
		Assert.Equal(0, first.GetComponent<Image>().alpha);
		Assert.Equal(1, second.GetComponent<Image>().alpha);
		Assert.NotEqual(first.indexImg, second.indexImg);
		Assert.Equal(Manager.lstBG[first.indexImg], first.GetComponent<Image>().sprite);
	}

	[Fact]
	public void TapUnderFiftyPixelsSpendsNoSpin()
	{
		Play();
		// A 40 pixel move is under the 50 pixel threshold.
		Do("swipe 300 500 300 540 0.1");
		Assert.Equal(0, Manager.Speed);
		Assert.Equal("1 spins", Text("Turn"));
	}

	[Theory]
	[InlineData("LEVEL", 3, "4 spins")]
	[InlineData("LEVEL", 4, "5 spins")]
	[InlineData("LIMIT", 0, "1 spins")]
	public void StoredProgressSetsSpinsAndUnlocks(string key, int value, string spins)
	{
		// Saving before Launch puts the value in the file the scene loads; stored LEVEL 3 gives 4
		// spins, and none of these keys changes the first row's 5 unlocked items.
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
		Launch();
		Assert.Equal(spins, Text("Turn"));
		Assert.Equal(5, Row(Manager.part1Contain).Count(s => s != "lock"));
	}

	[Fact]
	public void TabsAndLeaderBoardWaitWhileTheToySpins()
	{
		Play();
		// Board, Shop and tab clicks made while the toy spins open nothing.
		Do("swipe 300 500 300 1300 0.1", "click Board");
		Assert.False(Shown("LeaderBoard"));
		Do("click Shop", "swipe 300 500 300 1300 0.1", "click Tab2");
		Assert.False(Shown("Part2Panel"));
	}
}
