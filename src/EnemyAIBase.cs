using UnityEngine;

/// <summary>
/// Plays Player2 while enabled: walks to the ball, faces it as the arrow keys do, and counters it
/// through Player2's GameController as a punch does. The difficulties differ only in the force
/// they push with and the physics steps they keep the ball counterable before they punch.
/// </summary>
public abstract class EnemyAIBase : MonoBehaviour
{
	protected abstract float moveForce { get; }
	protected abstract int punchDelay { get; }
	private GameController controller;
	private Rigidbody2D rigidb;
	private int steps;

	void Awake(){
		controller = GetComponent<GameController>();
		rigidb = GetComponent<Rigidbody2D>();
	}

	void FixedUpdate(){
		float x = controller.ball.transform.position.x - transform.position.x;
		rigidb.AddForce(Vector2.right * Mathf.Sign(x) * moveForce);
		// For Player2 facing front means looking left.
		controller.P2IsFacingFront = x < 0;
		GetComponent<SpriteRenderer>().flipX = x >= 0;
		if(controller.inradius && controller.counterable && controller.canHit){
			if(steps++ >= punchDelay){ //CLASH
				GetComponent<Animator>().SetTrigger("Punch");
				gameObject.SendMessage("Counter");
				controller.StartCoroutine("Wait");
				steps = 0;
			}
		}
		else
			steps = 0;
	}
}
