/*
 * Blinks the required Light by toggling its intensity between 0 and 8 every 0.1 seconds. Any
 * nonzero intensity is switched to 0 first, and the first Update toggles at once because _time
 * starts at 0.
 */
using UnityEngine;

[RequireComponent(typeof(Light))]
public class FlashLightBehaviour : BaseBehaviour {

    private float _time = 0.0f;

	private void Update () 
    {
        _time -= Time.deltaTime;

        if(_time > 0.0f)
        {
            return;
        }

        _time = 0.1f;

        gameObject.light.intensity = gameObject.light.intensity != 0 ? 0 : 8;
	}
}
