using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What a player does, each through the example's scenes and commands on one shared engine, as
// the game keeps static state across scenes. The tests of one class run one at a time.
public class GameTests
{
	static GameController Player(int number) { return Host.Find("Player" + number).GetComponent<GameController>(); }

	static GameObject Ball { get { return Host.Find("Ball"); } }

	static void Arena(string mode)
	{
		Game.Start();
		Game.Run("click Canvas " + mode);
	}

	static void Place(Component target, float x, float y) { target.transform.position = new Vector3(x, y, 0); }

	// The ball at that speed reaching the target, as the engine's collision message brings it.
	static void Hit(Component target, float speed)
	{
		Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(speed, 0);
		Host.Send(target.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = Ball });
	}

	[Fact]
	public void MenuPanelsShowOneAtATime()
	{
		Game.Start();
		string[] panels = { "MainPanel", "ModePanel", "DifficultyPanel" }, buttons = { "goBack", "playingMode", "difficulty" };
		foreach (var button in buttons.Reverse())
		{
			Game.Run("click Canvas " + button);
			Assert.Equal(panels.Select((p, i) => buttons[i] == button), panels.Select(p => Host.Find(p).activeSelf));
		}
	}

	[Fact]
	public void ChosenModeStartsTheArena()
	{
		Arena("singlePlayerMedium");
		var mode = GameObject.Find("GameModeController").GetComponent<GameModeControllerScript>();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(mode.singlePlayer && mode.medium && !mode.twoPlayers && !mode.easy && !mode.hard);
	}

	[Fact]
	public void ModeSurvivesLoadsAndMenuCopiesDestroyThemselves()
	{
		Arena("twoPlayerGame");
		Game.Run("click Canvas mainMenu");
		Assert.Equal(0, Application.loadedLevel);
		Assert.Single(Host.objects, g => g.name == "GameModeController");
		Assert.True(GameObject.Find("GameModeController").GetComponent<GameModeControllerScript>().twoPlayers);
	}

	[Fact]
	public void ArenaStartsWithOneAIByDifficultyAndNoneForTwoPlayers()
	{
		foreach (var (mode, expected) in new[] { ("singlePlayerEasy", "EnemyAIEasy"), ("singlePlayerHard", "EnemyAI"), ("twoPlayerGame", null) })
		{
			Arena(mode);
			Game.Run("wait 1");
			var player = Player(2);
			var ai = new MonoBehaviour[] { player.GetComponent<EnemyAIEasy>(), player.GetComponent<EnemyAIMedium>(), player.GetComponent<EnemyAI>(), player.GetComponent<EnemyAgressiveAI>() };
			Assert.Equal(expected, ai.SingleOrDefault(m => m.enabled)?.GetType().Name);
			Assert.Equal(expected == null ? "HorizontalP2" : null, player.horizontalCtrl);
			Assert.Contains(player.background.sprite, player.backgroundSprites);
		}
		// With no mode controller, as the arena allows, both controllers' Updates run clean.
		var controller = GameObject.Find("GameModeController");
		controller.SetActive(false);
		Host.Load(1);
		Player(1).gameObject.AddComponent<newGameController>().ball = Ball;
		TextWriter stderr = Console.Error, errors = new StringWriter();
		Console.SetError(errors);
		Game.Run("wait 1");
		Console.SetError(stderr);
		controller.SetActive(true);
		Assert.Equal("", errors.ToString());
	}

	[Fact]
	public void KeysMoveTurnAndJumpEachPlayer()
	{
		Arena("twoPlayerGame");
		Game.Run("wait 50");
		GameController one = Player(1), two = Player(2);
		Game.Run("key A");
		Assert.False(one.GetComponent<SpriteRenderer>().flipX);
		Game.Run("key D 15");
		Game.Run("key RightArrow 10");
		Assert.True(one.transform.position.x > -4.5f && two.transform.position.x > 5.5f);
		Assert.True(one.GetComponent<SpriteRenderer>().flipX && two.GetComponent<SpriteRenderer>().flipX);
		Assert.True(two.GetComponent<Animator>().parameters["IsRunning"]);
		Game.Run("wait 50");
		Game.Run("key W 5");
		Assert.True(one.transform.position.y > 1.1f && one.GetComponent<Animator>().parameters["Jump"]);
	}

	[Fact]
	public void PunchRecoloursCapsAndSendsTheBallAwayThenCoolsDown()
	{
		Arena("twoPlayerGame");
		Game.Run("wait 50");
		Game.Run("key D 20");
		var ball = Ball.GetComponent<Rigidbody2D>();
		ball.velocity = new Vector2(-100, 0);
		Time.timeScale = 0.5f; // the press comes in a frame with no physics step
		Game.Run("key Space 2");
		Time.timeScale = 1;
		Assert.Equal("blue", Ball.GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(Ball.GetComponent<AudioSource>().isPlaying);
		Assert.True(ball.velocity.x > 0);
		Assert.False(Player(1).canHit);
		Game.Run("wait 30");
		Assert.True(Player(1).canHit);
	}

	[Fact]
	public void NoCounterOutOfRadiusOrBehind()
	{
		Arena("twoPlayerGame");
		Game.Run("wait 50");
		Game.Run("key Space");
		Game.Run("wait 30");
		Place(Player(1), -1, 1);
		Game.Run("wait 1");
		Game.Run("key Space 2");
		Assert.Equal("green", Ball.GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(0, Ball.GetComponent<Rigidbody2D>().velocity.x);
	}

	[Fact]
	public void CounteredBallHurtsTheOtherPlayer()
	{
		Arena("twoPlayerGame");
		Game.Run("wait 50");
		Game.Run("key D 20");
		Game.Run("key Space");
		Game.Run("wait 40");
		Assert.Equal(70, Player(2).health);
		Assert.Equal(70, Player(2).healthBar.value);
		Assert.Equal(100, Player(1).health);
	}

	[Fact]
	public void DamageRules()
	{
		Arena("twoPlayerGame");
		Game.Run("wait 1");
		GameController one = Player(1), two = Player(2);
		Host.Send(one.gameObject, "Counter");
		Hit(one, 20); // own colour
		Hit(two, 20);
		Hit(two, 20); // invulnerable
		Assert.Equal(new[] { 100f, 90f }, new[] { one.health, two.health });
		Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
		Game.Run("wait 30");
		Assert.Equal("green", Ball.GetComponent<SpriteRenderer>().sprite.name);
		Hit(two, 40);
		Assert.Equal(90, two.health);
		Host.Send(one.gameObject, "Counter");
		Hit(two, 40);
		Assert.Equal(60, two.health);
	}

	[Fact]
	public void GameOverShowsTheResultThenReloads()
	{
		Arena("twoPlayerGame");
		Game.Run("wait 1");
		var two = Player(2);
		two.health = 10;
		Host.Send(Player(1).gameObject, "Counter");
		Hit(two, 20);
		Game.Run("wait 240");
		Assert.Equal("P1 Wins!", Host.Find("Ending").GetComponent<Text>().text);
		Assert.True(Host.Find("Panel").activeSelf && Time.timeScale < 0.001f);
		Assert.Same(two, Player(2));
		Game.Run("wait 20");
		Assert.Equal(100, Player(2).health);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EscapePausesAndResumeRestartsTime()
	{
		Arena("twoPlayerGame");
		Game.Run("key Escape");
		Assert.True(Host.Find("PausePanel").activeSelf && Time.timeScale < 0.001f);
		Game.Run("click Canvas hidePanel");
		Game.Run("wait 1");
		Assert.False(Host.Find("PausePanel").activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	static int FramesToRedBall(string mode)
	{
		Arena(mode);
		int frames = 0;
		while (Ball.GetComponent<SpriteRenderer>().sprite.name != "red" && frames++ < 500)
			Game.Run("wait 1");
		return frames;
	}

	[Fact]
	public void AIPlaysPlayer2ByDifficulty()
	{
		int hard = FramesToRedBall("singlePlayerHard");
		Assert.True(hard < 500);
		Assert.True(Player(2).transform.position.x < 2 && Player(1).transform.position.x == -5);
		Place(Ball.transform, Player(2).transform.position.x + 1, 0.25f);
		Game.Run("wait 1");
		Assert.True(Player(2).GetComponent<SpriteRenderer>().flipX && !Player(2).P2IsFacingFront);
		Player(2).health = 10;
		Game.Run("wait 1");
		Assert.True(Player(2).GetComponent<EnemyAgressiveAI>().enabled && !Player(2).GetComponent<EnemyAI>().enabled);
		Assert.True(FramesToRedBall("singlePlayerEasy") > hard);
	}

	[Fact]
	public void OptionsSliderSetsTheVolume()
	{
		Game.Start();
		AudioListener.volume = 0.4f;
		Game.Run("click Canvas optionsMenu");
		Assert.Equal(0.4f, Host.Find("VolumeSlider").GetComponent<Slider>().value);
		Game.Run("slide VolumeSlider 0.7");
		Assert.Equal(0.7f, AudioListener.volume);
		Game.Run("click VolumeSlider onClick");
		Assert.Equal(0, Application.loadedLevel);
		Game.Run("click Canvas optionsMenu");
		Assert.Single(Host.objects, g => g.name == "VolumeSlider");
	}

	[Fact]
	public void RestartMainMenuAndQuit()
	{
		Arena("twoPlayerGame");
		var one = Player(1);
		Game.Run("click Canvas restart");
		Assert.NotSame(one, Player(1));
		Game.Run("click Canvas mainMenu");
		Assert.Equal(0, Application.loadedLevel);
		foreach (var quit in new[] { "Quit", "quit" })
		{
			Host.ended = false;
			Game.Run("click Canvas " + quit);
			Assert.True(Host.ended);
		}
		Host.ended = false;
	}

	[Fact]
	public void ToggleActiveFlipsTheFlag()
	{
		Game.Start();
		Game.Run("click Toggler ToggleActive");
		Assert.False(Host.Find("Toggler").activeSelf);
		Game.Run("click Toggler ToggleActive");
		Assert.True(Host.Find("Toggler").activeSelf);
	}

	[Fact]
	public void CrateLandsAndGivesABomb()
	{
		Arena("twoPlayerGame");
		Game.Run("wait 60");
		var crate = Host.Find("Crate");
		Assert.True(crate.transform.parent == null && crate.GetComponent<Rigidbody2D>() != null);
		Assert.True(Host.Find("BombCrate").GetComponent<Animator>().parameters["Land"]);
		Game.Run("key D 40");
		Assert.Equal(1, Player(1).GetComponent<LayBombs>().bombCount);
		Assert.Null(Host.Find("Crate"));
	}

	[Fact]
	public void P1ControllerFlagsGroundJumpRunAndFacing()
	{
		Arena("twoPlayerGame");
		Game.Run("wait 50");
		var controller = Player(1);
		controller.enabled = false;
		var script = controller.gameObject.AddComponent<P1Controller>();
		script.groundCheck = controller.groundCheck;
		script.healthBar = controller.healthBar;
		script.health = 80;
		script.jump = false;
		Game.Run("key W");
		Assert.True(script.grounded && script.jump);
		Assert.Equal(80, controller.healthBar.value);
		controller.GetComponent<Rigidbody2D>().velocity = new Vector2(-2, 0);
		Game.Run("key A");
		Assert.False(script.isFacingFront || controller.GetComponent<SpriteRenderer>().flipX);
		Assert.True(controller.GetComponent<Animator>().parameters["IsRunning"]);
		Game.Run("key D");
		Assert.True(script.isFacingFront && controller.GetComponent<SpriteRenderer>().flipX);
	}

	[Fact]
	public void NewGameControllerSwitchesAIAndTakesDamage()
	{
		Arena("singlePlayerEasy");
		Game.Run("wait 1");
		GameController one = Player(1), two = Player(2);
		var script = one.gameObject.AddComponent<newGameController>();
		Assert.True(two.GetComponent<EnemyAI>().enabled && !two.GetComponent<EnemyAgressiveAI>().enabled);
		script.ball = one.ball;
		script.panel = one.panel;
		script.menu = one.menu;
		script.pausePanel = one.pausePanel;
		script.ending = one.ending;
		two.health = 5;
		Game.Run("wait 1");
		Assert.True(two.GetComponent<EnemyAgressiveAI>().enabled && !two.GetComponent<EnemyAI>().enabled);
		typeof(newGameController).GetField("ballStatus", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, "red");
		Hit(one, 20);
		Hit(one, 20);
		Assert.Equal(85, script.health);
		script.health = 10;
		script.hit = false;
		Hit(one, 20);
		Assert.Equal("P2 Wins!", one.ending.text);
		Game.Run("wait 260");
		Assert.NotSame(one, Player(1));
	}
}
