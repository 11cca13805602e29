/*
 * Handles taps on the ring floor. A tap inside the bounds clears the rope attack choice, notifies
 * the game controller, queues a move to that point for the player and then runs the base touch
 * handling. Start does not call the base Start, so no collider is added here.
 */
using UnityEngine;

public class TouchOnSceneBehaviour : TouchBehaviour {
	
	//-------
	public override void Start ()
	{
		_touchPosition = Vector3.zero;
		
		registerBehaviour();
	}
	
	public override void dealloc ()
	{
		base.dealloc ();
	}
	
	#region ITouch implementation
	
	public override void onTouch (Vector3 location)
	{
		// Taps are ignored when z is at or below the top-left corner's y, or when |x| reaches the
		// bottom-right corner's |x|.
		if(location.z <= GameConstants.kUnitLeftTop.y || Mathf.Abs(location.x) >= Mathf.Abs(GameConstants.kUnitRightBottom.x)) {
			return;	
		}
		
		GameFacade.instance.player.selectedRopeAttackIndex = -1;
		GameFacade.instance.gameController.onTapOnRing();
		
        GameFacade.instance.player.addCommand(new MoveToCommand(location));
		
		base.onTouch (location);
	}
	
	#endregion
}
