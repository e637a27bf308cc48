using UnityEngine;

//ON HARD WHEN PLAYER2 IS GOING TO LOSE: PUSHES HARDEST AND PUNCHES AT ONCE
public class EnemyAgressiveAI : EnemyAIBase
{
	protected override float moveForce { get { return 500f; } }
	protected override int punchDelay { get { return 0; } }
}
