/*
 * Moves its unit one step by the sign of the keyboard axes on each physics tick. The first
 * FixedUpdate only caches the unit. Movement applies only when the axes were active on the
 * previous tick, so it starts one tick late and makes one final move(0, 0) call after release.
 */
using System;
using UnityEngine;

[RequireComponent(typeof (UnitBehaviour))]
public class KeyboardMoveBehaviour : BaseBehaviour
{
	private bool _useKeyboard = false;
	private UnitProxy _unit;
	
	public override void Start ()
	{
		base.Start ();
	}
	
	public override void dealloc ()
	{
		_unit = null;
		base.dealloc ();
	}
	
	public override void updateBehaviour ()
	{
		base.updateBehaviour ();
	}
	
	public void FixedUpdate()
	{
		if(null == _unit)
		{
			_unit = GetComponent<UnitBehaviour>().unit;
			return;
		}

		float horizontalValue = Input.GetAxis("Horizontal");
		float verticalValue = Input.GetAxis("Vertical");
		
		bool useKeyboard = Mathf.Abs(horizontalValue) > 0.01f || Mathf.Abs(verticalValue) > 0.01f;
		
		if(_useKeyboard) 
		{
			_unit.move(Math.Sign(horizontalValue), Math.Sign(verticalValue)); 
		}
		
		_useKeyboard = useKeyboard;
	}
}
