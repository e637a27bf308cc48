/*
 * Drives one fighter in a ball game: it reads input, moves and flips the character, counters the
 * ball when it is close and on the faced side, and takes damage from a ball the other side last
 * countered. Input is caught in Update as flags and consumed in FixedUpdate, which does the
 * physics. Both fighters share the static ballStatus and enemy fields, so a counter by one changes
 * what can hurt the other. Awake reads the persistent GameModeController to choose which AI
 * components run on Player2. Game over or Escape slows time almost to a halt until a reload or
 * until the pause panel closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GameController : MonoBehaviour
{
	/// <summary>
	/// Static and found by name, so every instance points at the same Player2 object.
	/// </summary>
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
	public SpriteRenderer background;
	public Sprite[] backgroundSprites;
	public Animator anim;
    /// <summary>
    /// maxForward caps the ball's speed just before a counter adds its impulse.
    /// </summary>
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
		myColour = "blue";
	/// <summary>
	/// Colour of whoever last countered the ball, shared by all instances; green means it hurts
	/// nobody.
	/// </summary>
	private static string ballStatus = "green";
	private GameObject gameMode;

	void Awake(){
		Time.timeScale = 1;
		rigidb = GetComponent<Rigidbody2D>();
		enemy = GameObject.Find ("Player2");
		if(GameObject.Find("GameModeController")){ //GETTING GAME MODE
			gameMode = GameObject.Find ("GameModeController");
			if(gameMode.GetComponent<GameModeControllerScript> ().singlePlayer == true){
				// Player2 gets no input names in single player; Start sees the null and does not
				// give it the P2 buttons.
				if(this.name == "Player2"){ //ZERO CONTROLLER
					jumpButton = null;
					horizontalCtrl = null;
					counterButton = null;
				}
				// Later difficulty blocks override earlier ones; with no difficulty flag set,
				// these three components stay as the scene has them.
				enemy.GetComponent<EnemyAgressiveAI> ().enabled = false;
				if(gameMode.GetComponent<GameModeControllerScript> ().easy == true){
					enemy.GetComponent<EnemyAIEasy> ().enabled = true;
					enemy.GetComponent<EnemyAIMedium> ().enabled = false;
					enemy.GetComponent<EnemyAI> ().enabled = false;
				}
				if(gameMode.GetComponent<GameModeControllerScript> ().medium == true){
					enemy.GetComponent<EnemyAIEasy> ().enabled = false;
					enemy.GetComponent<EnemyAIMedium> ().enabled = true;
					enemy.GetComponent<EnemyAI> ().enabled = false;
				}
				if(gameMode.GetComponent<GameModeControllerScript> ().hard == true){
					enemy.GetComponent<EnemyAIEasy> ().enabled = false;
					enemy.GetComponent<EnemyAIMedium> ().enabled = false;
					enemy.GetComponent<EnemyAI> ().enabled = true;
				}
			}
			// Two-player mode turns off all four listed AI components on Player2.
			if(gameMode.GetComponent<GameModeControllerScript> ().twoPlayers == true){
				enemy.GetComponent<EnemyAgressiveAI> ().enabled = false;
				enemy.GetComponent<EnemyAI> ().enabled = false;
				enemy.GetComponent<EnemyAIEasy> ().enabled = false;
				enemy.GetComponent<EnemyAIMedium> ().enabled = false;
			}
		}
	}

	void Start(){
		// The int overload of Random.Range excludes its upper bound, so any index from 0 to
		// Length-1 can be picked.
		background.sprite = backgroundSprites[Random.Range(0, backgroundSprites.Length)];
		// Unless Awake cleared them, as in single player, where the AI plays Player2.
		if(this.name == "Player2" && jumpButton != null){ //SETTING PLAYER 2's CONTROLS
			jumpButton = "JumpP2";
			horizontalCtrl = "HorizontalP2";
			counterButton = "ActionP2";
		}
	}
	void Update(){
		healthBar.value = health;
		// The mask 3 << n sets bits n and n+1, so the line from the body to groundCheck hits the
		// Ground layer or the layer after it.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 3 << LayerMask.NameToLayer("Ground")); //LINECAST TO SEE IF GROUNDED
		if (Input.GetButtonDown(jumpButton) && grounded) { //BE CAREFUL WITH UPDATE & FIXEDUPDATE (INPUT RELIABLE ON UPDATE)
			jump = true;
		}
		// Caught per frame here and consumed by the next physics step, as the jump is; not while
		// paused, when no physics step runs.
		if (Input.GetButtonDown(counterButton) && !pausePanel.activeSelf) {
			counter = true;
		}
		// Only in hard single player; the switch happens when Player2's health is exactly 10, e.g.
		// 100 minus three 30-point hits.
		if(gameMode && gameMode.GetComponent<GameModeControllerScript> ().hard == true && gameMode.GetComponent<GameModeControllerScript> ().singlePlayer == true){
			if(enemy.GetComponent<GameController>().health == 10) { //ENEMY2 CHANGE TO AGRESSIVE IF HE'S GOING TO LOSE
                enemy.GetComponent<EnemyAgressiveAI> ().enabled = true;
				enemy.GetComponent<EnemyAI> ().enabled = false;
				enemy.GetComponent<EnemyAIEasy> ().enabled = false;
				enemy.GetComponent<EnemyAIMedium> ().enabled = false;
			}
		}
	}

	void FixedUpdate()
	{
		// Starts another Pause coroutine on every physics step while Escape is held.
		if(Input.GetKey(KeyCode.Escape)){ //PAUSE MENU
			StartCoroutine("Pause");
		}
		if(this.GetComponent<Rigidbody2D> ().velocity.x != 0){ //ANIMATIONS
			this.GetComponent<Animator>().SetBool("IsRunning", true);
		}
		else{
			this.GetComponent<Animator>().SetBool("IsRunning", false);
		}

		// Player1 faces front on D with the sprite flipped and back on A; Player2 faces front on
		// LeftArrow unflipped and back on RightArrow.
		if(this.name == "Player1"){ //PLAYER 1 CONTROLLER
			if(Input.GetKey (KeyCode.D)){
				this.GetComponent<SpriteRenderer> ().flipX = true;
				P1IsFacingFront = true;
			}
			if(Input.GetKey (KeyCode.A)){
				this.GetComponent<SpriteRenderer> ().flipX = false;
				P1IsFacingFront = false;
			}
		}
		if(this.name == "Player2"){ //PLAYER 2 CONTROLLER
			if(Input.GetKey (KeyCode.LeftArrow)){
				this.GetComponent <SpriteRenderer> ().flipX = false;
				P2IsFacingFront = true;
			}
			if(Input.GetKey (KeyCode.RightArrow)){
				this.GetComponent <SpriteRenderer> ().flipX = true;
				P2IsFacingFront = false;
			}
		}

		//IS COUNTERABLE OR NOT
		if(this.name == "Player1"){
			// Counterable when the ball lies on the faced side: for Player1 to its right when
			// facing front, to its left otherwise; e.g. ball x 3, player x 1, facing front gives
			// true.
			if(((ball.GetComponent <Rigidbody2D>().position.x < transform.position.x) && (!P1IsFacingFront)) || ((ball.GetComponent <Rigidbody2D>().position.x > transform.position.x) && (P1IsFacingFront))){
				counterable = true;
			}
			else
				counterable = false;
		}
		if(this.name == "Player2"){
			// Mirrored for Player2: facing front means the ball must be to its left.
			if(((ball.GetComponent <Rigidbody2D>().position.x > transform.position.x) && (!P2IsFacingFront)) || ((ball.GetComponent <Rigidbody2D>().position.x < transform.position.x) && (P2IsFacingFront))){
				counterable = true;
			}
			else
				counterable = false;
		}

		// Force is added only while not already at maxSpeed in the input's direction: x 1 at
		// velocity 5 gives 5, not below 5, so no push; the clamp then trims any overshoot to ±5.
		float x = Input.GetAxis (horizontalCtrl);
        if(x * rigidb.velocity.x < maxSpeed) //DEFINING MOVEMENT
			rigidb.AddForce(Vector2.right * x * moveForce);
		if(Mathf.Abs (rigidb.velocity.x) > maxSpeed)
			rigidb.velocity = new Vector2(Mathf.Sign(rigidb.velocity.x) * maxSpeed, rigidb.velocity.y);

		// A press during the 0.5 s cooldown is dropped, since counter is cleared below either way;
		// a punch starts the cooldown even when it misses.
		if(counter && canHit){ //CLASH
			this.GetComponent<Animator>().SetTrigger("Punch");
			// The ball must be inside the trigger radius and on the faced side to be sent back.
			if(inradius && counterable){
				isBallActive = true;
				Counter ();
			}
			StartCoroutine("Wait");
		}
		counter = false;

		// jump starts true, so the first physics step applies one jump; after that it is set only
		// by a grounded press in Update.
		if(jump){
			rigidb.AddForce(new Vector2(0, jumpForce));
			jump = false;
        }

		if(grounded){
			GetComponent<Animator>().SetBool("Jump", false);
		}
		else{
			GetComponent<Animator>().SetBool("Jump", true);
		}

		// Below speed 10 the shared status turns green, which LoseHealth ignores, so a slowed ball
		// hurts nobody.
		if(ball.GetComponent<Rigidbody2D>().velocity.magnitude < 10){ //BALL MUST GO BACK TO GREEN IF IT LOSES SPEED
			ballStatus = "green";
			ball.GetComponent<SpriteRenderer>().sprite = ballGreenSprite;
		}
	}

	void OnTriggerEnter2D(Collider2D other){
		if(other.tag == "Ball"){ //BALL IS INSIDE THE RADIUS
			inradius = true;
		}
	}

	void OnTriggerExit2D(Collider2D other){
		if(other.tag == "Ball"){ //BALL IS NO LONGER INSIDE THE RADIUS
			inradius = false;
		}
	}

	/// <summary>
	/// Records the ball's speed at contact so LoseHealth can choose the damage.
	/// </summary>
	void OnCollisionEnter2D (Collision2D col){
		if(col.gameObject.tag == "Ball"){
			ballSpeed = ball.GetComponent<Rigidbody2D> ().velocity.magnitude;
            LoseHealth();
		}
	}
	/// <summary>
	/// Claims the ball for this fighter's colour, caps its speed at maxForward, then adds an
	/// impulse of 30 times the offset from this fighter to the ball: a ball 1 unit to the right
	/// gets (30, 0).
	/// </summary>
	void Counter(){
        if(this.gameObject.name == "Player1") { //GOES TO COUNTER COLOR (PLAYER 1 = BLUE)
            ballStatus = "blue";
            ball.GetComponent<SpriteRenderer>().sprite = ballP1Sprite;
        } else if(this.gameObject.name == "Player2") { //GOES TO COUNTER COLOR (PLAYER 2 = RED)
            ballStatus = "red";
            ball.GetComponent<SpriteRenderer>().sprite = ballP2Sprite;
		}
        ball.GetComponent<AudioSource>().Play();
		ball.GetComponent <Rigidbody2D>().velocity = Vector3.ClampMagnitude(ball.GetComponent<Rigidbody2D>().velocity, maxForward);
		ball.GetComponent <Rigidbody2D>().AddForce((ball.transform.position - transform.position)*30, ForceMode2D.Impulse);
	}

	void LoseHealth(){
		// Damage needs no active immunity and a ball coloured by the other side: above speed 30 it
		// costs 30, else 10; from 20, a fast hit gives -10, clamped to 0, which starts Reload.
		if(hit == false && myColour != ballStatus && ballStatus != "green") { //CLASH RESULTS
			if(ballSpeed > 30f){
                health -= 30f;
                StartCoroutine("Invulnerability");
            }
            else{
                health -= 10f;
                StartCoroutine("Invulnerability");
            }
			GetComponent<AudioSource> ().Play();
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
	/// Scaled time is nearly stopped, so the 5-second wait counts real time; then normal speed
	/// returns and the current scene reloads.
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
	/// Holds time nearly still until something deactivates pausePanel, then restores speed 1.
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
	/// WaitForSeconds counts scaled time, so the 0.5 s of immunity stretches while the game is
	/// slowed.
	/// </summary>
	IEnumerator Invulnerability(){
		hit = true;
		yield return new WaitForSeconds(0.5f);
		hit = false;
		print ("invulnerable");
	}

	/// <summary>
	/// Punch cooldown that FixedUpdate reads through canHit.
	/// </summary>
	IEnumerator Wait(){
		print ("waiting");
		canHit = false;
		yield return new WaitForSeconds (0.5f);
		canHit = true;
	}
}
