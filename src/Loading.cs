/*
 * Shows a progress bar for a fixed delay, then frees memory and starts the asynchronous load of
 * the scene stored by Loader. The bar follows elapsed time only, not real load progress.
 */
using UnityEngine;

public class Loading : BaseScene
{
	//--------------------------------------
	//  PRIVATE CONST VARIABLES
	//--------------------------------------
	private const float LOADING_TIME = 2.0f;
	
	//--------------------------------------
	//  PRIVATE VARIABLES
	//--------------------------------------
	[SerializeField] private Transform	_trLoadingBar;
	
	private float	_loadingTime;
	private bool 	_isLoading;
	private float 	_maxLoadingTime = 1f;
	
    public override void Start() {
		_maxLoadingTime = GameFacade.isIpad ? 1f : 1.6f;
		
		soundController.stopMusic();
		
        base.Start();
		
		_loadingTime = 0;
    }

    private void Update() {
		// _isLoading makes the unload and the async load happen once. The delay is 1 s on iPad and
		// 1.6 s elsewhere.
		if (_loadingTime >= _maxLoadingTime && !_isLoading) {
	        _isLoading = true;
			
			Loader.UnloadResources();
			
			Application.LoadLevelAsync(Loader.GetNextScene());
		}
		
		_loadingTime += Time.deltaTime;
		
		// The bar width is elapsed time divided by 2 s, held at 0.98 until 3 s have passed, then
		// 1. At 1.6 s it is 0.8.
		float loadingScaleX = _loadingTime > (LOADING_TIME + 1) ? 1 : Mathf.Min(0.98f, _loadingTime / LOADING_TIME);
		
		_trLoadingBar.localScale = new Vector3(loadingScaleX, 1, 1);
    }
}
