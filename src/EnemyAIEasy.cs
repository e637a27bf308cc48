using UnityEngine;

//EASY: THE WEAKEST PUSH AND THE SLOWEST PUNCH
public class EnemyAIEasy : EnemyAIBase
{
	protected override float moveForce { get { return 100f; } }
	protected override int punchDelay { get { return 40; } }
}
