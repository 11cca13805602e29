using System.Collections;
using UnityEngine;

public class SplashController : BaseScene {

	//--------------------------------------
	//  PRIVATE CONST VARIABLES
	//--------------------------------------
	private const float TIME_SHOW_SPLASH = 0.1f;
	//--------------------------------------
	//  SERIALIZABLE VARIABLES
	//--------------------------------------
	[SerializeField]private UIAtlas		_originalAtlas;
	[SerializeField]private UIAtlas		_atlas4x;
	[SerializeField]private UIAtlas 	_atlas2x;
	
	//--------------------------------------
	//  PRIVATE VARIABLES
	//--------------------------------------
	private float timeShowSplash;
	
	public override void Start() {
		base.Start();
		// A quality above Low picks the 4x atlas; anything else picks the 2x atlas.
		_originalAtlas.replacement = GameFactory.graphicsQuality > GameFactory.GraphicsQuality.Low ? _atlas4x : _atlas2x;
		StartCoroutine(loadMenu());
	}
	
	private IEnumerator loadMenu() {
		// The splash stays for 0.1 s and then goes to the menu through the loading scene.
		yield return new WaitForSeconds(TIME_SHOW_SPLASH);
		
		Loader.Load(Loader.SCENE_MENU);
	}
	
	protected override void OnGUI() { }
	
	private void Update() {
	}
}
