/*
 * Slides this object's x position between startXValue and switchXValue, driven each frame by the
 * public switchMenu flag. When it has slid back to startXValue, it sets the shared
 * GameEventsManager.ActiveMenu to 0.
 */
using UnityEngine;

public class CameraSwitchMenuView : MonoBehaviour {

	private float startXValue;
	public bool switchMenu;
	private float switchXValue = -20;
	/// <summary>
	/// Both directions share this 0 to 1 progress value, so flipping switchMenu mid-slide continues
	/// from the current point instead of jumping.
	/// </summary>
	private float lerper = 0;
	private float switchSpeed = 2;

	private Vector3 objectPosition;

	private GameEventsManager gameEventsManager;


	void Start () {
		gameEventsManager = FindObjectOfType<GameEventsManager>();
	}
	
	// Update is called once per frame
	void Update () {
		objectPosition = transform.position;

	
		if(switchMenu == true){
			if(objectPosition.x == switchXValue){
				return;
			}else{
				MoveCamera(true); // switching left
			}
		}

		if(switchMenu == false){
			if(objectPosition.x == startXValue){
				return;
			}else{
				MoveCamera(false); // switching right

				// This checks the updated local copy, so ActiveMenu is reset on the same frame the
				// slide lands exactly on the start, which the clamp in MoveCamera makes possible.
				if(objectPosition.x == startXValue){
					// If MoveCamera is stopped and returns local start position.
					if(gameEventsManager.ActiveMenu != 0){
						gameEventsManager.ActiveMenu = 0;
					}
				}
			}
		}
		
		transform.position = objectPosition;
	
	}




	private void MoveCamera(bool left){

		if(left == true){
			lerper += Time.deltaTime * switchSpeed;
		}else{
			lerper -= Time.deltaTime * switchSpeed;	
		}
		// With switchSpeed 2, a full slide takes half a second; lerper 0.5 gives an x halfway
		// between startXValue and -20.
		lerper = Mathf.Clamp(lerper, 0, 1);
		objectPosition.x = Mathf.Lerp(startXValue, switchXValue, lerper);
	}
}
