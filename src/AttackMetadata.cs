/*
 * Describes one attack: its button, sound, two damage values, two reach vectors, timing, lock
 * state and a nested animation. It converts to and from SerializationInfo by matching string keys,
 * and the nested AnimationMetadata goes through the PlistObject helpers rather than being stored
 * directly. After loading, respawnTime may be replaced by a fixed value. dealloc releases the
 * strings and the animation.
 */
using UnityEngine;
using System.Runtime.Serialization;

public class AttackMetadata : BaseMetadata
{
	public AnimationMetadata animation;
	public string buttonName;
	public string soundName;
	public string className;
	public float respawnTime;
	public Vector3 attackDistance1;
	public Vector3 attackDistance2;
	public int index;
	public int damage1;
	public int damage2;
	public float attackTime;
	public bool isEnabled;
	public bool isLocked;

	public AttackMetadata()
	{
	}

	public AttackMetadata(SerializationInfo info, StreamingContext ctxt)
		: base(info, ctxt)
	{
	}
	
	protected override void initBySerializationInfo(SerializationInfo info)
	{
		animation = PlistObject<AnimationMetadata>.getInfoValue(info, "animation");
		buttonName = info.GetString("buttonName");
		soundName = info.GetString("soundName");
		className = info.GetString("className");
		respawnTime = info.GetSingle("respawnTime");
		attackDistance1 = (Vector3)info.GetValue("attackDistance1", typeof(Vector3));
		attackDistance2 = (Vector3)info.GetValue("attackDistance2", typeof(Vector3));
		index = info.GetInt32("index");
		damage1 = info.GetInt32("damage1");
		damage2 = info.GetInt32("damage2");
		attackTime = info.GetSingle("attackTime");
		isEnabled = info.GetBoolean("isEnabled");
		isLocked = info.GetBoolean("isLocked");
		
		// The loaded respawnTime is kept only when the global flag is on or the attack is a
		// ZombieAttack; otherwise it becomes 1. Example: with the flag off, className "Punch" and
		// a stored 5 give 1, while "ZombieAttack" keeps 5. A later save writes the replaced value.
		if (GameConstants.RESPAWN_ATTAKS)
		{
			return;
		}

		if (className != null && className.Equals("ZombieAttack"))
		{
			return;
		}

		respawnTime = 1;
	}
	
	override public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		PlistObject<AnimationMetadata>.addInfoValue(info, "animation", animation);
		info.AddValue("buttonName", buttonName);
		info.AddValue("soundName", soundName);
		info.AddValue("className", className);
		info.AddValue("respawnTime", respawnTime);
		info.AddValue("attackDistance1", attackDistance1);
		info.AddValue("attackDistance2", attackDistance2);
		info.AddValue("index", index);
		info.AddValue("damage1", damage1);
		info.AddValue("damage2", damage2);
		info.AddValue("attackTime", attackTime);
		info.AddValue("isEnabled", isEnabled);
		info.AddValue("isLocked", isLocked);
	}
	
	override public void dealloc()
	{
		buttonName = null;
		soundName = null;
		className = null;
		
		// animation may be null, so it is deallocated only when present.
		if (animation == null)
		{
			return;
		}

		animation.dealloc();
		animation = null;
	}
}
