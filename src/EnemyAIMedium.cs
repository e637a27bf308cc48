using UnityEngine;

//MEDIUM
public class EnemyAIMedium : EnemyAIBase
{
	protected override float moveForce { get { return 200f; } }
	protected override int punchDelay { get { return 20; } }
}
