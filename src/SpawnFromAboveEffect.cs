/*
 * Slides an object between its start position and an offset of maxValue, vertically or, when
 * SpawnPosition is 1, leftward by one screen width. OutIn sets the direction: false moves toward
 * the start and true moves toward the offset.
 */
using UnityEngine;

public class SpawnFromAboveEffect : MonoBehaviour {

	public float Lerper = 1;
	public float lerpTime = .5f;

	public float maxValue = 60;
	public bool OutIn;

	private float basePositionX, basePositionY;

	public int SpawnPosition; // 0 = up vertical; 1 = horizontal

	// Use this for initialization
	void Start () {
	
		if(SpawnPosition == 1){
			maxValue = -Screen.width;
		}
		basePositionY = transform.position.y;
		basePositionX = transform.position.x;
	}
	
	// Update is called once per frame
	void Update () {
		// The step below can push Lerper past 0 or 1, so it is clamped before use.
		Lerper = Mathf.Clamp(Lerper, 0, 1);

		Vector3 pos = transform.position;
		if(SpawnPosition == 0){
			pos.y = Mathf.Lerp(basePositionY, maxValue + basePositionY , Lerper);
		}
		if(SpawnPosition == 1){
			pos.x = Mathf.Lerp(basePositionX, maxValue + basePositionX , Lerper);
		}
		transform.position = pos;

		if(OutIn == false){
			// lerpTime is the length of a full slide in seconds, so 0.5 changes Lerper by 2 per
			// second.
			Lerper -= Time.deltaTime /lerpTime ;
		}else{
			Lerper += Time.deltaTime /lerpTime ;
		}
	}
}
