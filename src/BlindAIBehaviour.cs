/*
 * Blinds an enemy for a while. Start attaches a named effect prefab to the enemy's head, and each
 * update ticks that effect's behaviours and counts down _blindTime. On the first update in which
 * the unit is not immortal, it destroys the AIBehaviour found on the object and marks
 * _isDestroyedAi. When the 10 seconds run out, it adds a fresh AIBehaviour if one was destroyed
 * and then removes itself. Empty fixedUpdateBehaviour and updateDirection overrides keep it from
 * moving the unit itself.
 */
using UnityEngine;

public class BlindAIBehaviour : AIBehaviour {
	
	public const string BlindEffectName = "blindEffect";
	
	private float _blindTime = 10.0f;
	
	//------------------
	public override void Start ()
	{
		_blidnessPrefab = GameFacade.instance.factory.createPrefab("effects/blidnessPrefab");
		
		_blidnessPrefab.name = BlindEffectName;
		
		_blidnessPrefab.transform.parent = enemyHead();
		
		// Any head not named "BoneHEad" is treated as a zombie's, including the fallback to this
		// object's own transform; zombies get a larger offset and double scale.
		var isZombie = _blidnessPrefab.transform.parent.name != "BoneHEad";
		
		_blidnessPrefab.transform.localPosition = isZombie ? new Vector3(0.8f, -0.6f, 0.0f) : new Vector3(0.2f, 0.0f, 0.0f);
		_blidnessPrefab.transform.localEulerAngles = Vector3.zero;
		
		_blidnessPrefab.transform.localScale = isZombie ? new Vector3(2.0f, 2.0f, 2.0f) : Vector3.one;
		
		base.Start();
	}
	
	public override void dealloc ()
	{
		if(null != _blidnessPrefab) {
			GameObject.Destroy(_blidnessPrefab);
		}

		base.dealloc ();
	}
	
	public override void updateBehaviour ()
	{
		base.updateBehaviour ();
		
		// _isDestroyedAi makes this branch run at most once per blindness.
		if(!_unit.isImmortal && !_isDestroyedAi) {
			_isDestroyedAi = true;
			_unit.status = UnitStatus.kIdle;
			GameObject.Destroy(gameObject.GetComponent<AIBehaviour>());
		}
		
		updateBehavioursForObject(_blidnessPrefab);
		
		_blindTime -= Time.deltaTime;
		
		// _blindTime counts down in seconds of frame time; the removal below runs on the first
		// update at or past zero.
		if (_blindTime > 0.0f) {
			return;
		}

        // A new AIBehaviour is added only if this component removed one earlier.
        if(_isDestroyedAi) {
            _isDestroyedAi = false;

            gameObject.AddComponent<AIBehaviour>();
        }
		
		GameObject.Destroy(this);
	}
	
	public override void fixedUpdateBehaviour ()
	{
	}
	
	protected override void updateDirection ()
	{
	}
	
	protected override float offsetX {
		get {
			return 0.0f;
		}
	}
	
	#region Private properties
	
	/// <summary>
	/// Prefers a child named "HeadMain", then one named "BoneHEad", and falls back to this object's
	/// own transform.
	/// </summary>
	private Transform enemyHead() {
		
		var head = GameObjectUtils.recursiveChildByName(gameObject, "HeadMain", true);
		head = null != head ? head : GameObjectUtils.recursiveChildByName(gameObject, "BoneHEad", true);

		return null != head ? head.transform : transform;
	}
	
	#endregion
	
	GameObject _blidnessPrefab;
	
	private bool _isDestroyedAi;
}
