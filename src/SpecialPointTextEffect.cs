using UnityEngine;

public class SpecialPointTextEffect : MonoBehaviour {
	
	
	public ColorFadeEffect specialPoint_FadeFX;
	
	public float UpSpeed = 50;

	// Use this for initialization
	void Start () {
		// Starts hidden: alpha is set to 0 and fades toward 0.
		specialPoint_FadeFX.TriggerFading(0,0,1);
	}
	
	// Update is called once per frame
	void Update () {

		transform.position += transform.up*Time.deltaTime*UpSpeed;
		
	}

	/// <summary>
	/// Places this text at the screen position of a world point, keeping its own z. It then fades
	/// from visible to hidden in 1.25 s.
	/// </summary>
	public void TriggerSpecialEffect(Vector3 TargetPosition){

		// World to Screen Point
		Vector3 TargetScreenPosition = Camera.main.WorldToScreenPoint(TargetPosition);
		transform.position = new Vector3(TargetScreenPosition.x ,TargetScreenPosition.y,transform.position.z);
		specialPoint_FadeFX.TriggerFading(1, 0, .8f);

	}
	


}
