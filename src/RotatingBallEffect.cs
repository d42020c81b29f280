/*
 * Spins this object around its local x axis at speed degrees per second.
 */
using UnityEngine;

public class RotatingBallEffect : MonoBehaviour {

	public float speed = 300;
	
	void Update () {
	
		transform.Rotate(speed * Time.deltaTime, 0,0); 
	
	}
}
