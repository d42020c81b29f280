/*
 * Fades the alpha of a Text, or of an Image when no Text exists, toward a target. TriggerFading
 * sets the starting alpha at once, stores the target and speed, and arms the fade. Update then
 * steps the alpha each frame until it reaches the target.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorFadeEffect : MonoBehaviour {
	
	private Color startColor;
	public float transparentValue = 0;

	private float fadingSpeed = 1;

	private Text elementText;
	private Image elementImage;

	private int ElementID;

	private bool fade = false;


	void Awake () {
		elementText = GetComponent<Text>();
		// ElementID 0 selects the Text, and the Image is fetched only when no Text component
		// exists.
		if(elementText  == null && ElementID == 0){
			elementImage = GetComponent<Image>();
			ElementID = 1;
		}
	}

	// Update is called once per frame
	void Update () {
		if(fade == true){
			ShiftColor();
		}
	}

	private void ShiftColor(){

		// MoveTowards changes alpha by at most fadingSpeed per second and never overshoots, so a
		// speed of 1 fades from 1 to 0 in one second.
		float target = transparentValue;
		Color currentColor = new Color();

		if(ElementID == 0){
			currentColor = elementText.color;
		}
		if(ElementID == 1){
			currentColor = elementImage.color;
		}
		// Fade out
		currentColor.a = Mathf.MoveTowards(currentColor.a, target, fadingSpeed * Time.deltaTime);
		
		if(ElementID == 0){
			elementText.color = currentColor;
		}
		if(ElementID == 1){
			elementImage.color = currentColor;
		}
		
		// Stop fading at target alpha value
		if(ElementID == 0){
			// The exact equality holds because MoveTowards lands exactly on the target.
			if(elementText.color.a == target){
				fade = false;
			}
		}
		if(ElementID == 1){
			if(elementImage.color.a == target){
				fade = false;
			}
		}
	}

	/// <summary>
	/// A call like TriggerFading(0,0,1) just hides the element, since start already equals target.
	/// </summary>
	public void TriggerFading(float start, float target, float fadeSpeed){

		transparentValue = target;

		fade = true;

		fadingSpeed = fadeSpeed;
		
		
		Color currentColor = new Color();
		if(ElementID == 0){	
			currentColor = elementText.color;
		}
		if(ElementID == 1){	
			currentColor = elementImage.color;
		}
		currentColor.a = start;
		if(ElementID == 0){	
			elementText.color = currentColor;
		}
		if(ElementID == 1){	
			elementImage.color = currentColor;
		}
	}
}
