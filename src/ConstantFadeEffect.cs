/*
 * Loops a ColorFadeEffect with one timer: it counts down to 0, fades out over MaxTime, counts back
 * up to MaxTime, fades in, and repeats. Setting disableFading fades the element out once and stops
 * the loop through disabledEffect.
 */
using UnityEngine;

public class ConstantFadeEffect : MonoBehaviour {

	public ColorFadeEffect colorFadeEffect;

	private float timer = 2;
	private float MaxTime = 1;
	private bool FadeInOut;
	private bool spawned;

	public bool disableFading = false;
	public bool disabledEffect = false;


	void Start () {
		colorFadeEffect.TriggerFading(0,1,1);
	}
	
	void Update () {

		if(disabledEffect == true){
			return;
		}
		if(timer > 2 &&  spawned == false){
			timer -= Time.deltaTime;
			if(timer <= 1){
				spawned = true;
			}
			return;
		}

		if(disableFading == true && disabledEffect == false){
			// The timer value is used as the starting alpha.
			colorFadeEffect.TriggerFading(timer,0,3);
			disabledEffect = true;
		}

		if(timer > 0 && FadeInOut == false){
			timer -= Time.deltaTime;

			if(timer <= 0){
				FadeInOut = true;
				colorFadeEffect.TriggerFading(1, 0, MaxTime);
			}
		}

		if(timer < MaxTime && FadeInOut == true){
			timer += Time.deltaTime;

			if(timer >= MaxTime){
				FadeInOut = false;
				colorFadeEffect.TriggerFading(0, 1, MaxTime);
			}

		}

	}
}
