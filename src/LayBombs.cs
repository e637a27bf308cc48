using UnityEngine;

/// <summary>
/// The bombs a player holds. BombPickup adds one for each crate the player touches.
/// </summary>
public class LayBombs : MonoBehaviour
{
	public int bombCount;
}
