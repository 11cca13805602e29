/*
 * Lays out its star transforms evenly on a circle of radius 0.4 at height 0.5. Each update then
 * turns their container about y by 100 degrees per second of smoothed frame time.
 */
using UnityEngine;

public class BlidnessBehaviour : BaseBehaviour {
	
	[SerializeField] 
	private Transform[] _stars;
	
	[SerializeField]
	private Transform _starsContainer;

	//---------------------
	public override void Start ()
	{
		var n = (float)_stars.Length;
		// The angular step is a full turn divided by the star count; with 4 stars it is π/2, which
		// places the stars at 0, 90, 180 and 270 degrees.
		var angleOffset = 2 * Mathf.PI / n;
		var startAngle = 0.0f;
		var offsetFromParent = 0.4f;
		
		foreach(Transform star in _stars) {
			
			star.localPosition = new Vector3(Mathf.Sin(startAngle) * offsetFromParent, 0.5f, Mathf.Cos(startAngle) * offsetFromParent);
			
			startAngle += angleOffset;
		}
		
		base.Start();
	}
	
	public override void dealloc ()
	{
		_starsContainer = null;
		_stars = null;
		
		base.dealloc ();
	}
	
	public override void updateBehaviour ()
	{
		_starsContainer.Rotate(0, Time.smoothDeltaTime * 100, 0);
		
		base.updateBehaviour ();
	}
}
