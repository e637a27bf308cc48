/*
 * A reduced fighter controller: it sets Player2's AI from the game mode, handles pause and the
 * ball's return to green, and applies damage, with no movement, facing or counter code of its own.
 * Player2 swaps to its aggressive AI once its GameController health is 10 or less. Game over slows
 * time until a 5-second real-time wait reloads the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class newGameController : MonoBehaviour
{
	private static GameObject enemy;
	private Rigidbody2D rigidb;
	[HideInInspector] public bool
		facingRight = true,
		jump = true,
		P1IsFacingFront = true,
		P2IsFacingFront = true,
		hit,
		counter,
		counterable = true,
		canHit = true,
		grounded,
		inradius;
	public Animator anim;
    private float moveForce = 365f, maxSpeed = 5f, maxForward = 30f, jumpForce = 1500f;
	public float health = 100f;
	public GameObject ball, menu, panel, pausePanel;
	public Sprite ballP1Sprite, ballP2Sprite, ballGreenSprite;
	public bool isBallActive;
	public Transform groundCheck;
	public Text ending;
	public Slider healthBar;
	private float ballSpeed;
	public string
		jumpButton = "Jump",
		horizontalCtrl = "Horizontal",
		counterButton = "ActionP1",
		status = "P2 Wins!",
		fire = "Fire1P1",
		myColour = "blue";
	private static string ballStatus = "green";
	private GameObject gameMode;

	void Awake(){
		Time.timeScale = 1;
		enemy = GameObject.Find ("Player2");
		if(GameObject.Find("GameModeController")){ //GETTING GAME MODE
			gameMode = GameObject.Find ("GameModeController");
			// Single player turns on the plain AI and turns off the aggressive one; two-player
			// mode turns off both.
			if(gameMode.GetComponent<GameModeControllerScript> ().singlePlayer == true){
				enemy.GetComponent<EnemyAgressiveAI> ().enabled = false;
				enemy.GetComponent<EnemyAI> ().enabled = true;
			}
			if(gameMode.GetComponent<GameModeControllerScript> ().twoPlayers == true){
				enemy.GetComponent<EnemyAgressiveAI> ().enabled = false;
				enemy.GetComponent<EnemyAI> ().enabled = false;
			}
		}
	}

	void Update(){
		// Uses <= 10, so the switch also happens when health drops past 10, e.g. from 25 to 10 or
		// to 0; health is read from Player2's GameController component.
		if(gameMode && gameMode.GetComponent<GameModeControllerScript> ().singlePlayer == true && enemy.GetComponent<GameController>().health <= 10) { //ENEMY2 CHANGE TO AGRESSIVE IF HE'S GOING TO LOSE
			enemy.GetComponent<EnemyAgressiveAI> ().enabled = true;
			enemy.GetComponent<EnemyAI> ().enabled = false;
		}
	}

	void FixedUpdate()
	{
		if(Input.GetKey(KeyCode.Escape)){ //PAUSE MENU
			StartCoroutine("Pause");
		}

		// A ball slower than 10 goes back to green, which LoseHealth treats as harmless.
		if(ball.GetComponent<Rigidbody2D>().velocity.magnitude < 10){ //BALL MUST GO BACK TO GREEN IF IT LOSES SPEED
			ballStatus = "green";
			ball.GetComponent<SpriteRenderer>().sprite = ballGreenSprite;
		}
	}

	void OnCollisionEnter2D (Collision2D col){
		if(col.gameObject.tag == "Ball"){
			ballSpeed = ball.GetComponent<Rigidbody2D> ().velocity.magnitude;
			LoseHealth();
		}
	}

	void LoseHealth(){
		// Hits cost 30 above speed 30 and 15 otherwise, each starting 3 s of immunity; e.g. a slow
		// hit at health 10 gives -5, clamped to 0, which starts Reload.
		if(hit == false && myColour != ballStatus && ballStatus != "green") { //CLASH RESULTS
			if(ballSpeed > 30f){
				health -= 30f;
				StartCoroutine("Invulnerability");
                GetComponent<AudioSource>().Play();
			}
			else{
				health -= 15f;
				StartCoroutine("Invulnerability");
                GetComponent<AudioSource>().Play();
			}
			if (health < 0)
			{
				health = 0;
			}
			if(health == 0)
			{
				StartCoroutine(Reload ());

			}
		}
	}

	/// <summary>
	/// Waits 5 real seconds because scaled time is nearly stopped, then restores speed and reloads
	/// the current scene.
	/// </summary>
	IEnumerator Reload(){ //RESTART GAME
		panel.SetActive (true);
		Time.timeScale = 0.00001f;
		ending.text = status;
		float pauseEndTime = Time.realtimeSinceStartup + 5;
		while (Time.realtimeSinceStartup < pauseEndTime)
		{
			yield return 0;
		}
		Time.timeScale = 1; 
		menu.SetActive (false);
		Application.LoadLevel(Application.loadedLevel);
	}

	/// <summary>
	/// Ends when something deactivates pausePanel, such as Restart.hidePanel.
	/// </summary>
	IEnumerator Pause(){ //PAUSE MENU
		pausePanel.SetActive (true);
		Time.timeScale = 0.00001f;
		while(pausePanel.activeSelf)
		{
			yield return 0;
		}
		Time.timeScale = 1; 
	}

    /// <summary>
    /// Counts 3 s of scaled time, so slowing time lengthens the immunity.
    /// </summary>
    IEnumerator Invulnerability(){
        hit = true;
        yield return new WaitForSeconds(3f);
        hit = false;
    }

    IEnumerator Wait(){
		print ("waiting");
		canHit = false;
		yield return new WaitForSeconds (0.5f);
		canHit = true;
	}
}
