/*
 * Holds one attack of a unit: it reads its settings from an AttackMetadata, tracks a cooldown that
 * refills over time, and decides whether an enemy can be hit. A caller runs updateRespawn each
 * frame to refill the cooldown, then attack, which checks readiness and range before handing off
 * to attackUnit, a method subclasses must override. The helpers build timed actions that call
 * onSplashBlood, damagedUnit and playUnitAttackSound by their string names, so renaming those
 * methods breaks the actions.
 */
using System;
using UnityEngine;

public class BaseAttack : IDealloc
{
	/// <summary>
	/// Seconds since the last attack, capped at the metadata respawn time; it starts full, so a new
	/// attack is ready at once.
	/// </summary>
	private float _currentRespawnTime;

	private AttackMetadata _metadata;

	private UnitProxy _sourceUnit;

	public string buttonName
	{
		get
		{
			return _metadata.buttonName;
		}
	}

	public bool isLocked
	{
		get
		{
			return GameConstants.IS_LITE_VERSION && _metadata.isLocked;
		}
	}

	public AnimationMetadata animation
	{
		get
		{
			return _metadata.animation;
		}
	}

	public int damage1
	{
		get
		{
			return _metadata.damage1;
		}
	}

	public int damage2
	{
		get
		{
			return _metadata.damage2;
		}
	}

	public string soundName
	{
		get
		{
			return _metadata.soundName;
		}
	}

	public virtual float respawnFactor
	{
		get
		{
			// Cooldown progress from 0 to 1, for example 1 second of a 2 second respawn gives 0.5;
			// a disabled attack reports 0 and so never passes the readiness check in attack.
			return (!_metadata.isEnabled) ? 0f : (_currentRespawnTime / _metadata.respawnTime);
		}
	}

	public Vector3 attackDistance1
	{
		get
		{
			return _metadata.attackDistance1;
		}
		set
		{
			_metadata.attackDistance1 = value;
		}
	}

	public Vector3 attackDistance2
	{
		get
		{
			return _metadata.attackDistance2;
		}
		set
		{
			_metadata.attackDistance2 = value;
		}
	}

	public float respawnTime
	{
		get
		{
			return (!_metadata.isEnabled) ? 0f : _metadata.respawnTime;
		}
		set
		{
			// Setting the respawn time also fills the cooldown, so the attack is ready right after
			// the change.
			_metadata.respawnTime = value;
			_currentRespawnTime = value;
		}
	}

	public int index
	{
		get
		{
			return _metadata.index;
		}
		set
		{
			_metadata.index = value;
		}
	}

	public AttackMetadata metadata
	{
		get
		{
			return _metadata;
		}
		set
		{
			_metadata = value;
		}
	}

	protected UnitProxy sourceUnit
	{
		get
		{
			return _sourceUnit;
		}
	}

	protected string attackName
	{
		get
		{
			return _metadata.animation.name;
		}
	}

	protected Action attackAnimationAction
	{
		get
		{
			return sourceUnit.animationActionByMetadata(animation);
		}
	}

	protected Action bloodAttackAnimation(UnitProxy enemy)
	{
		return new SendMessageAction(this, "onSplashBlood", new object[2] { enemy, true });
	}

	protected Action bloodWithHitAttackAnimation(UnitProxy enemy)
	{
		return new SendMessageAction(this, "onSplashBlood", new object[2] { enemy, false });
	}

	protected virtual string[] headNames
	{
		get
		{
			return new string[3] { "BloodBone", "BoneSpine007", "Head" };
		}
	}

	protected float animationDuration
	{
		get
		{
			// Looks up the clip length by name in the unit's Animation component.
			return sourceUnit.animationUnit.animation[animation.name].length;
		}
	}

	protected Action playAttackSound
	{
		get
		{
			return new PlayGameSoundAction(soundName, 1f);
		}
	}

	protected Action playAttackSoundSpawn
	{
		get
		{
			return new SendMessageAction(this, "playUnitAttackSound", null);
		}
	}

	private BaseAttack()
	{
	}

	public BaseAttack(UnitProxy sourceUnit, AttackMetadata metadata)
		: this()
	{
		_sourceUnit = sourceUnit;
		_metadata = metadata;
		_currentRespawnTime = _metadata.respawnTime;
	}

	/// <summary>
	/// Also deallocates the shared metadata; any property that reads _metadata throws afterwards.
	/// </summary>
	public virtual void dealloc()
	{
		_sourceUnit = null;
		_metadata.dealloc();
		_metadata = null;
	}

	public virtual bool attack(UnitProxy enemy)
	{
		// The cooldown must be full (factor 1) before anything else is checked.
		if (this.sourceUnit == enemy || respawnFactor < 1f)
		{
			return false;
		}
		if (sourceUnit.isBusy || enemy == null || enemy.isOutOfRing || enemy.isDied)
		{
			return false;
		}
		// The cooldown is spent even when the range check below fails, and true is still returned
		// then, so a miss counts as a used attack.
		resetRespawn();
		if (!enemy.isBusy && isUnitAttackEnemy(sourceUnit, enemy))
		{
			attackUnit(enemy);
			return true;
		}
		return true;
	}

	/// <summary>
	/// Same flow as attack but with no cooldown check or reset and no out-of-ring or death check,
	/// so combos can chain immediately.
	/// </summary>
	public bool comboAttack(UnitProxy enemy)
	{
		if (this.sourceUnit == enemy)
		{
			return false;
		}
		if (sourceUnit.isBusy || enemy == null)
		{
			return false;
		}
		if (!enemy.isBusy && isUnitAttackEnemy(sourceUnit, enemy))
		{
			attackUnit(enemy);
			return true;
		}
		return true;
	}

	public void updateRespawn()
	{
		_currentRespawnTime += Time.deltaTime;
		// Clamped so respawnFactor never goes above 1.
		_currentRespawnTime = Math.Min(_currentRespawnTime, _metadata.respawnTime);
	}

	public void resetRespawn()
	{
		_currentRespawnTime = 0f;
	}

	public void playUnitAttackSound()
	{
		GameFacade.soundController.playGameSound(soundName, -1f);
	}

	public void onSplashBlood(UnitProxy enemy, bool isDied = true)
	{
		Vector3 position = enemyHeadPositionByEnemy(enemy.animationUnit.transform);
		Vector3 rotation = Vector3.zero;
		// Faces the splash effect one way only when xDirection is exactly -1, and the other way
		// for every other value.
		rotation.x = (sourceUnit.xDirection == -1f) ? -45 : -135;
		rotation.y = -90f;
		GameFacade.instance.factory.generateChunkEffect(position, rotation, enemy.isZombie, isDied);
	}

	public virtual Vector3 enemyHeadPositionByEnemy(Transform enemy)
	{
		GameObject head = null;
		foreach (string name in headNames)
		{
			// Keeps the first bone found, in the order of headNames, and searches no further once
			// one is found.
			head = (null == head) ? GameObjectUtils.recursiveChildByName(enemy.gameObject, name, true) : head;
		}
		// Falls back to the enemy's root object when none of the bone names exist.
		head = (null == head) ? enemy.gameObject : head;
		return head.transform.position;
	}

	protected void setAttackUnit(UnitProxy enemy, bool isOppositeDirection = true)
	{
		enemy.status = UnitStatus.kAttacked;
		// Source faces along the raw x difference, for example enemy at 3 and source at 5 gives
		// -2; the enemy then gets 2 so the two face each other, or -2 when isOppositeDirection is
		// false.
		sourceUnit.xDirection = enemy.position.x - sourceUnit.position.x;
		enemy.xDirection = ((!isOppositeDirection) ? sourceUnit.xDirection : -sourceUnit.xDirection);
	}

	protected virtual void attackUnit(UnitProxy enemy)
	{
		// Reached only if a subclass does not override it; attack and comboAttack still return
		// true.
		Debug.LogError("must override attackUnit");
	}

	protected Action sourceUnitChangeStatusAction(UnitStatus status, float time = 0f, float timeAfter = 0f)
	{
		return new ChangeStatusAction(time, sourceUnit, status, timeAfter);
	}

	protected Action setDamageAction(UnitProxy enemy)
	{
		return new SendMessageAction(this, "damagedUnit", new object[1] { enemy });
	}

	public virtual void damagedUnit(UnitProxy enemy)
	{
		GameFacade.instance.setDamageToUnit(enemy, this);
		// Players and surviving enemies get no blood splash here.
		if (!enemy.isDied || enemy.isPlayer)
		{
			return;
		}
		onSplashBlood(enemy);
	}

	protected void stopAnimatedActions(UnitProxy unit)
	{
		// Only animation and cross-fade actions on the unit's GameObject are stopped; other
		// actions keep running.
		foreach (Action action in GameFacade.instance.actionController.getActionsByTarget(unit.transform.gameObject))
		{
			if (action is AnimationAction || action is CrossFadeAnimation)
			{
				GameFacade.instance.actionController.stopAction(action);
			}
		}
	}

	protected bool isDiedEnemy(UnitProxy enemy)
	{
		return GameFacade.instance.isAttackDiedUnit(enemy, this);
	}

	protected virtual float sizeWidthByEnemy(UnitProxy enemy)
	{
		return enemy.sizeWidth;
	}

	protected virtual Vector3 correctEnemyPosition(UnitProxy enemy)
	{
		Vector3 position = sourceUnit.position;
		// Moves the point along x by one enemy width, with the side taken from MathUtil.sign of
		// the negated source direction.
		position.x -= sizeWidthByEnemy(enemy) * MathUtil.sign(-sourceUnit.xDirection);
		return position;
	}

	private bool isUnitAttackEnemy(UnitProxy sourceUnit, UnitProxy enemy)
	{
		Vector3 offset = sourceUnit.transform.position - enemy.transform.position;
		// Turns the source toward the enemy when the offset sign disagrees with the sign of its x
		// scale.
		if (Math.Sign(offset.x) != Math.Sign(sourceUnit.transform.localScale.x))
		{
			sourceUnit.xDirection = offset.x;
		}
		// Zombies are measured against attackDistance1, others against attackDistance2; the
		// vector's x limits the x offset and its y limits the z offset, for example an offset of
		// (1.5, 0, 0.4) against (2, 0.5) is in range.
		float maxXDistance = (enemy.isZombie ? attackDistance1.x : attackDistance2.x);
		float maxZDistance = (enemy.isZombie ? attackDistance1.y : attackDistance2.y);
		if (Mathf.Abs(offset.x) > maxXDistance)
		{
			return false;
		}
		if (Mathf.Abs(offset.z) > maxZDistance)
		{
			return false;
		}
		return true;
	}
}
