/*
 * Shows player damage as a blood overlay and as a blood fill on the life bar. Each update computes
 * the target 1 - playerLiveFactor and moves the overlay alpha and the bar's x scale toward it in
 * small steps, so the display trails sudden damage. The overlay is driven only when
 * USE_BLOOD_LAYER is set; the life bar is driven in every case.
 */
using UnityEngine;

public class BloodBehaviour : BaseBehaviour {
	
	private float _alpha = 0.0f; 

	private float _currentAlpha = 0.0f;

	[SerializeField]
	private float      _alphaOffset = 0.01f;
	private float 	   _scaleX = 0.0f;
	private float      _currentScaleX = 0.0F;
	private float      _scaleXOffset = 0.01f;
	
	//------------------
	public override void Start () {
		
		registerBehaviour();
		
		if(GameConstants.USE_BLOOD_LAYER) {
        	// The overlay starts fully transparent, with alpha 0, before the first step.
        	GameObjectUtils.setAlpha(this.gameObject, _currentAlpha);	
		}
		
        changeBloodState();   
	}
	
	public override void dealloc ()
	{
		base.dealloc ();
	}
	
	public override void updateBehaviour() {		
		
		changeBloodState();
		
		changeBloodLifeBarState();
        
        base.updateBehaviour();		
	}
	
	#region Private methods
	
    private void changeBloodState() {
		
		if(!GameConstants.USE_BLOOD_LAYER) {
			return;
		}
		
		// The target is 0 at full health and 1 when playerLiveFactor reaches 0.
		_alpha = 1 - GameFacade.instance.playerLiveFactor;
        
        if(_alpha == _currentAlpha) { 
            return;
        }

        // Steps by at most _alphaOffset per frame toward the target alpha, and stops on it.
        _currentAlpha += Mathf.Clamp(_alpha - _currentAlpha, -_alphaOffset, _alphaOffset);
		
		GameObjectUtils.setAlpha(this.gameObject, _currentAlpha);
	}
	
	private void changeBloodLifeBarState() {

        _scaleX = 1 - GameFacade.instance.playerLiveFactor;
		
		// At full loss the bar jumps straight to scale -1 without stepping.
		if(_scaleX >= 1) {
			GameFacade.instance.view.sprLifebarBlood.transform.localScale = new Vector3(-1, 1, 1);
			return;
		}
        
        // Both values are compared after rounding to tenths, so stepping stops once they round
        // alike; for example, target 0.46 and current 0.47 both round to 5 tenths, while 0.46
        // against 0.30 keeps stepping.
        if(System.Math.Round(_scaleX * 10) / 10 == System.Math.Round(_currentScaleX * 10) / 10) {
            return;   
        }
		
        // The scale moves by ±_scaleXOffset per update and is written negated, matching the -1
        // used at full loss.
        _currentScaleX += _scaleX - _currentScaleX >= 0 ? _scaleXOffset : -_scaleXOffset;
		
		GameFacade.instance.view.sprLifebarBlood.transform.localScale = new Vector3(-_currentScaleX * 1, 1, 1);		
	}
	
	#endregion
}
