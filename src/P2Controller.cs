/*
 * Empty component: its Start and Update do nothing.
 */
using UnityEngine;

//NOT USED
public class P2Controller : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
