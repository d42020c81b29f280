using UnityEngine;

public class SelfDestroy : MonoBehaviour {

	public float DestructionTimer = 3f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		DestructionTimer -= Time.deltaTime;

		// Removes the object once DestructionTimer seconds have passed.
		if(DestructionTimer <= 0){
			Destroy(gameObject);
		}


	}

}
