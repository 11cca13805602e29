/*
 * Destroys its game object on the first frame in which the action controller holds no actions
 * targeting that object.
 */
using UnityEngine;

public class ActionsRestDestroyer : MonoBehaviour {
	
	//---------------
	void Update () {
		
		if(GameFacade.instance.actionController.isExistActionsByTarget(this.gameObject)) {
			return;
		}

        Destroy(this.gameObject);	
	}
}
