/*
 * Handles one fighter's ground check, jump request, health bar display, running animation and
 * facing, without applying any movement or jump force itself. Update records grounded and sets
 * jump on a grounded press; FixedUpdate sets IsRunning from horizontal velocity and flips the
 * sprite on D or A.
 */
using UnityEngine;
using UnityEngine.UI;

public class P1Controller : MonoBehaviour
{
	private Rigidbody2D rigidb;
	[HideInInspector] public bool
        grounded,
        jump = true,
        isFacingFront = true;
	public float health = 100f;
	public string jumpButton = "Jump";
	public Transform groundCheck;
	public Slider healthBar;

	void Awake(){
        rigidb = GetComponent<Rigidbody2D>();
	}

	void Update(){
		healthBar.value = health;
		// 3 << n covers the Ground layer and the layer after it.
		grounded = Physics2D.Linecast(transform.position, groundCheck.position, 3 << LayerMask.NameToLayer("Ground")); //LINECAST TO SEE IF GROUNDED
		if(Input.GetButtonDown(jumpButton) && grounded){ //BE CAREFUL WITH UPDATE & FIXEDUPDATE (INPUT RELIABLE ON UPDATE)
			jump = true;
		}
	}

	void FixedUpdate()
	{
		if(this.GetComponent<Rigidbody2D> ().velocity.x != 0){
			this.GetComponent<Animator>().SetBool("IsRunning", true);
		}
		else{
			this.GetComponent<Animator>().SetBool("IsRunning", false);
		}
        
        if(Input.GetKey (KeyCode.D)){
			this.GetComponent<SpriteRenderer> ().flipX = true;
			isFacingFront = true;
		}
		if(Input.GetKey (KeyCode.A)){
			this.GetComponent<SpriteRenderer> ().flipX = false;
			isFacingFront = false;
		}
	}
}
