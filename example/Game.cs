// The engine's host part: the input settings, the game's three scenes as objects, and commands read
// from standard input, each answered with one status line of what a player would see.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Game
{
	static void Main()
	{
		Start();
		Console.WriteLine(Status());
		string line;
		while (!Host.ended && (line = Console.ReadLine()) != null)
			Console.WriteLine(Run(line));
	}

	/// <summary>Sets the project's input settings and loads the main menu.</summary>
	public static void Start()
	{
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Host.layers[8] = "Ground";
		Host.axes["Horizontal"] = new[] { KeyCode.A, KeyCode.D };
		Host.axes["HorizontalP2"] = new[] { KeyCode.LeftArrow, KeyCode.RightArrow };
		Host.buttons["Jump"] = new[] { KeyCode.W };
		Host.buttons["JumpP2"] = new[] { KeyCode.UpArrow };
		Host.buttons["ActionP1"] = new[] { KeyCode.Space };
		Host.buttons["ActionP2"] = new[] { KeyCode.Return };
		Host.scenes = new Action[] { Menu, Arena, Options };
		Host.Load(0);
	}

	/// <summary>Runs one command: key NAME [FRAMES], wait FRAMES, click OBJECT METHOD, slide OBJECT VALUE.</summary>
	public static string Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int frames = 1;
		switch (words.FirstOrDefault())
		{
			case "key" when words.Length is 2 or 3 && Enum.TryParse(words[1], out KeyCode key) && (words.Length == 2 || int.TryParse(words[2], out frames)):
				Host.Hold(key);
				Frames(frames);
				Host.Release(key);
				break;
			case "wait" when words.Length == 2 && int.TryParse(words[1], out frames):
				Frames(frames);
				break;
			// As a UI button wired to the object does, also when it is hidden.
			case "click" when words.Length == 3 && Host.Find(words[1]) is GameObject target && Host.Send(target, words[2]):
				Frames(1);
				break;
			case "slide" when words.Length == 3 && Host.Find(words[1])?.GetComponent<Slider>() is Slider slider && float.TryParse(words[2], out float value):
				slider.value = value;
				Frames(1);
				break;
			default:
				return "error: can't read '" + line + "'";
		}
		return Status();
	}

	static void Frames(int count)
	{
		for (int i = 0; i < count && !Host.ended; i++)
			Host.Frame();
	}

	public static string Status()
	{
		if (Host.ended)
			return "the game has quit";
		switch (Application.loadedLevel)
		{
			case 0:
				var mode = GameObject.Find("GameModeController")?.GetComponent<GameModeControllerScript>();
				string panel = new[] { "MainPanel", "ModePanel", "DifficultyPanel" }.FirstOrDefault(name => GameObject.Find(name));
				string chosen = mode == null ? "none" : mode.twoPlayers ? "two players" : !mode.singlePlayer ? "none"
					: "single player" + (mode.easy ? " easy" : mode.medium ? " medium" : mode.hard ? " hard" : "");
				return $"menu | {panel} shown | mode: {chosen}";
			case 1:
				var players = new[] { "Player1", "Player2" }.Select(name => GameObject.Find(name)).ToArray();
				var ai = new MonoBehaviour[] { players[1].GetComponent<EnemyAIEasy>(), players[1].GetComponent<EnemyAIMedium>(), players[1].GetComponent<EnemyAI>(), players[1].GetComponent<EnemyAgressiveAI>() };
				var ball = GameObject.Find("Ball");
				var result = Host.Find("Panel");
				return "arena | " + string.Join(" | ", players.Select(p => $"{p.name} health {p.GetComponent<GameController>().health} facing {(p.GetComponent<SpriteRenderer>().flipX ? "right" : "left")} at {p.transform.position.x:0.0},{p.transform.position.y:0.0} bombs {p.GetComponent<LayBombs>().bombCount}"))
					+ $" | Player2 AI: {ai.FirstOrDefault(m => m.enabled)?.GetType().Name ?? "none"} | ball {ball.GetComponent<SpriteRenderer>().sprite.name} speed {ball.GetComponent<Rigidbody2D>().velocity.magnitude:0.0}"
					+ $" | time scale {Time.timeScale} | pause panel {(Host.Find("PausePanel").activeSelf ? "shown" : "hidden")} | result "
					+ (result.activeSelf ? Host.Find("Ending").GetComponent<Text>().text : "hidden");
			default:
				return $"options | volume {AudioListener.volume:0.00}";
		}
	}

	static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, bool active = true)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.position = new Vector3(x, y, 0);
		g.SetActive(active);
		return g;
	}

	static void Box(GameObject g, float width, float height, bool isTrigger = false)
	{
		var box = g.AddComponent<Collider2D>();
		box.size = new Vector2(width, height);
		box.isTrigger = isTrigger;
	}

	// Missing art: blank placeholders with a name.
	static Sprite Art(string name) { return new Sprite { name = name }; }

	static void Menu()
	{
		Make("GameModeController").AddComponent<GameModeControllerScript>();
		var canvas = Make("Canvas");
		var restart = canvas.AddComponent<Restart>();
		canvas.AddComponent<ApplicationManager>();
		restart.panelMain = Make("MainPanel", parent: canvas);
		restart.panelSec = Make("ModePanel", parent: canvas, active: false);
		restart.panelThird = Make("DifficultyPanel", parent: canvas, active: false);
		Make("Toggler").AddComponent<ActiveStateToggler>();
	}

	static void Arena()
	{
		var ground = Make("Ground", 0, -1);
		ground.tag = "ground";
		ground.layer = 8;
		Box(ground, 24, 2);
		Box(Make("Wall", -12, 6), 1, 14);
		Box(Make("Wall", 12, 6), 1, 14);
		var background = Make("Background").AddComponent<SpriteRenderer>();
		var ball = Make("Ball", -2, 0.25f);
		ball.tag = "Ball";
		ball.AddComponent<Rigidbody2D>();
		Box(ball, 0.5f, 0.5f);
		var green = Art("green");
		ball.AddComponent<SpriteRenderer>().sprite = green;
		ball.AddComponent<AudioSource>();
		Sprite blue = Art("blue"), red = Art("red");
		var menu = Make("Menu");
		var panel = Make("Panel", active: false);
		var ending = Make("Ending", parent: panel).AddComponent<Text>();
		var pausePanel = Make("PausePanel", active: false);
		Make("Canvas").AddComponent<Restart>().pausePanel = pausePanel;
		var backgrounds = new[] { Art("background 1"), Art("background 2") };
		foreach (var name in new[] { "Player1", "Player2" })
		{
			var player = Make(name, name == "Player1" ? -5 : 5, 1);
			player.tag = "Player";
			var body = player.AddComponent<Rigidbody2D>();
			body.mass = 5;
			body.drag = 5;
			Box(player, 1, 2);
			Box(player, 4, 3, true); // punch radius
			var controller = player.AddComponent<GameController>();
			controller.anim = player.AddComponent<Animator>();
			player.AddComponent<SpriteRenderer>().flipX = name == "Player1"; // each faces the other
			player.AddComponent<AudioSource>();
			player.AddComponent<LayBombs>();
			controller.background = background;
			controller.backgroundSprites = backgrounds;
			controller.ball = ball;
			controller.menu = menu;
			controller.panel = panel;
			controller.pausePanel = pausePanel;
			controller.ballP1Sprite = blue;
			controller.ballP2Sprite = red;
			controller.ballGreenSprite = green;
			controller.ending = ending;
			controller.healthBar = Make("HealthBar" + name).AddComponent<Slider>();
			controller.groundCheck = Make("GroundCheck", player.transform.position.x, -0.1f, player).transform;
			if (name == "Player2")
			{
				controller.status = "P1 Wins!";
				controller.myColour = "red";
				player.AddComponent<EnemyAIEasy>().enabled = false;
				player.AddComponent<EnemyAIMedium>().enabled = false;
				player.AddComponent<EnemyAI>().enabled = false;
				player.AddComponent<EnemyAgressiveAI>().enabled = false;
			}
		}
		var crate = Make("BombCrate", 0, 6);
		crate.AddComponent<Rigidbody2D>();
		crate.AddComponent<Animator>();
		var box = Make("Crate", 0, 6, crate);
		Box(box, 1, 1);
		Box(box, 1, 1, true);
		box.AddComponent<BombPickup>().pickupClip = new AudioClip { name = "pickup" };
	}

	static void Options()
	{
		var volume = Make("VolumeSlider");
		volume.AddComponent<VolumeScript>().volumeSlider = volume.AddComponent<Slider>();
	}
}
