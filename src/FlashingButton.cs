/*
 * Flashes a button's hover colour in one-second cycles: the timer counts down, turning the
 * highlight on at half a second left and off at zero.
 */
using UnityEngine;

public class FlashingButton : UIButtonColor
{
	UILabel label;
	UISprite sprite;
	float flashDuration = 1.0f;
	float flashTime;
	bool on = false;

	void Start(){
		flashTime = flashDuration;
	}
	
	void Update(){
		flashTime -= Time.deltaTime;
		if (flashTime <= flashDuration/2 && flashTime > 0) {
			if(!on){
				on = true;
				base.OnHover(true);
			}
		}else if(flashTime <= 0){
			on = false;
			base.OnHover(false);
			flashTime = flashDuration;
		}
		
		
	}
}
