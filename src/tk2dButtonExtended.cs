using UnityEngine;

/// <summary>
/// Task: Never delete collider inside tk2dButton
/// </summary>
public class tk2dButtonExtended : tk2dButton {

	bool _isFirstEnabled = true;
	
	protected override void OnEnable() {
		
		base.OnEnable();
		
		if(!_isFirstEnabled) {
			return;
		}
		
		// Replaces any collider with a fresh BoxCollider, repeating on each enable until the new
		// collider has nonzero width.
		if(null != base.collider) {
			DestroyImmediate(base.collider);
		}
		
		base.gameObject.AddComponent<BoxCollider>();
		
		_isFirstEnabled = !(base.collider.bounds.size.x > 0);
	}
	
	protected void OnDisable() {
		
		// тупо блокируем, тк в редакторе этот метод зовется сам по себе по завершению игры, что приводит к удалению косйдера
	}
}
