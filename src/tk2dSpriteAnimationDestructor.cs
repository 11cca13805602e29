/*
 * Destroys its game object on the first frame in which the tk2dAnimatedSprite on it is no longer
 * playing.
 */
using UnityEngine;

public class tk2dSpriteAnimationDestructor : MonoBehaviour {

	//------
	void Update () {
		
		if(gameObject.GetComponent<tk2dAnimatedSprite>().Playing) {
			return;
		}
		
		GameObject.Destroy(this.gameObject);
	}
}
