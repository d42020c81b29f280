/*
 * Collects every ColorFadeEffect under this object once in Awake and starts the same fade on all
 * of them.
 */
using UnityEngine;

public class FadeGroupEffect : MonoBehaviour {

	private ColorFadeEffect[] colorFadeEffects;

	void Awake () {
		colorFadeEffects = GetComponentsInChildren<ColorFadeEffect>();
	}

	public void FadeAllElements(float start, float end, float speed){
		foreach(ColorFadeEffect FadeEffect in colorFadeEffects){
			FadeEffect.TriggerFading(start, end, speed);
		}
	}

}
