/*
 * Plays a wheel flick on each needle trigger after the first, rotating through six MediaManager
 * wheel sources with a counter that wraps from 6 to 0.
 */
using UnityEngine;

public class NeedleTriggerScript : MonoBehaviour {

	int counter;
	bool control;

	void Start()
	{
		control = false;
	}

	void OnTriggerEnter2D(Collider2D col){

		if (control)
		{

			//Claim/Redo wheel sound fx
			MediaManager.Instance.WheelFlickSFX(counter,MediaManager.SoundFXTypes.WHEEL_FLICK, false);

		}

		counter+=1;
		control = true;
		if(counter >= 6)
		{
			counter=0;
		}
	}
}
