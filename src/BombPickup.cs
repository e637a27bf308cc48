/*
 * A pickup that, when the Player touches it, plays a sound, adds one bomb and destroys its root
 * object; on its first ground contact it detaches and gains its own physics body.
 */
using UnityEngine;

public class BombPickup : MonoBehaviour
{
	public AudioClip pickupClip;
	Animator anim;
	bool landed;
	
	void Awake()
	{
		anim = transform.root.GetComponent<Animator>();
	}
	
	void OnTriggerEnter2D (Collider2D other)
	{
		if(other.tag == "Player")
		{
			AudioSource.PlayClipAtPoint(pickupClip, transform.position);
			other.GetComponent<LayBombs>().bombCount += 1;
			Destroy(transform.root.gameObject);
		}
		else if(other.tag == "ground" && !landed)
		{
			anim.SetTrigger("Land");
			transform.parent = null;
			gameObject.AddComponent<Rigidbody2D>();
			landed = true;
		}
	}
}
