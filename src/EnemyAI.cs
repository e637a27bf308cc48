using UnityEngine;

//HARD
public class EnemyAI : EnemyAIBase
{
	protected override float moveForce { get { return 300f; } }
	protected override int punchDelay { get { return 8; } }
}
