/*
 * Holds per-unit configuration read from serialized data: eight animation descriptions, two named
 * attack tables, lives, selected attack indices, a speed vector and a speed multiplier. The
 * serialization constructor reads through initBySerializationInfo, and GetObjectData writes the
 * same keys. Clone joins the two by writing into a fresh SerializationInfo and reading it back
 * into a new instance. dealloc releases the nested animation and attack metadata and drops the
 * references.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable()]
public class UnitMetadata :  ISerializable, ICloneable, IDealloc
{
	public AnimationMetadata    idleAnimation;
    public AnimationMetadata    moveAnimation;
    public AnimationMetadata    runAnimation;
    public AnimationMetadata    deathAnimation;
    public AnimationMetadata    deathFlyAnimation;
    public AnimationMetadata    fallDownAnimation;
    public AnimationMetadata    standUpAnimation;
    public AnimationMetadata    climbToRingAnimation;
		
	/// <summary>
	/// Named attack tables, keyed by string; dealloc releases each value before clearing the table.
	/// </summary>
	public Dictionary<string, AttackMetadata>	attacks;
	public Dictionary<string, AttackMetadata>	ropeAttacks;

	public int 					lives;
	public int 					selectedAttack;
	public int 					selectedRopeAttack;
	public Vector2 				vSpeed;
	/// <summary>
	/// Starts at 1, so UnitProxy.move applies unscaled force until it is changed.
	/// </summary>
	public int 					speedK = 1;

	public UnitMetadata(){}

	public UnitMetadata (SerializationInfo info, StreamingContext ctxt)
	{
		initBySerializationInfo(info);
	}

	/// <summary>
	/// Copies by round-tripping through GetObjectData and the serialization constructor, so only
	/// keys written there reach the copy. speedK comes back as 1 and selectedRopeAttack as 0.
	/// </summary>
	public object Clone ()
	{
		IFormatterConverter convert = new FormatterConverter();
		SerializationInfo info = new SerializationInfo(this.GetType(), convert );
		StreamingContext ctxt = new StreamingContext( StreamingContextStates.All );
		
		this.GetObjectData(info, ctxt);
		return new UnitMetadata(info, ctxt);
	}
	
	/// <summary>
	/// Virtual so subclasses can read extra keys. Every name read here must have been written by
	/// GetObjectData, or GetValue throws a SerializationException.
	/// </summary>
	protected virtual void initBySerializationInfo(SerializationInfo info)
	{
		idleAnimation 				= (AnimationMetadata)info.GetValue("idleAnimation", typeof(AnimationMetadata));
		moveAnimation 				= (AnimationMetadata)info.GetValue("moveAnimation", typeof(AnimationMetadata));
		runAnimation 				= (AnimationMetadata)info.GetValue("runAnimation", typeof(AnimationMetadata));
		deathAnimation 				= (AnimationMetadata)info.GetValue("deathAnimation", typeof(AnimationMetadata));
		deathFlyAnimation 			= (AnimationMetadata)info.GetValue("deathFlyAnimation", typeof(AnimationMetadata));
		fallDownAnimation 			= (AnimationMetadata)info.GetValue("fallDownAnimation", typeof(AnimationMetadata));
		standUpAnimation 			= (AnimationMetadata)info.GetValue("standUpAnimation", typeof(AnimationMetadata));
		climbToRingAnimation 		= (AnimationMetadata)info.GetValue("climbToRingAnimation", typeof(AnimationMetadata));
		// Attack tables go through PlistObject helpers rather than a plain GetValue.
		attacks 					= PlistObject<AttackMetadata>.getInfoDictValue(info,"attacks");
		ropeAttacks 				= PlistObject<AttackMetadata>.getInfoDictValue(info,"ropeAttacks");
		lives 						= info.GetInt32("lives");
		selectedAttack 				= info.GetInt32("selectedAttack");
		vSpeed 						= (Vector2)info.GetValue("vSpeed", typeof(Vector2));
	}
	/// <summary>
	/// Writes the keys that initBySerializationInfo reads back; the two key lists must stay in step
	/// for deserialization and Clone to work.
	/// </summary>
	public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		PlistObject<AnimationMetadata>.addInfoValue(info, "idleAnimation", idleAnimation);
		PlistObject<AnimationMetadata>.addInfoValue(info, "moveAnimation", moveAnimation);
		PlistObject<AnimationMetadata>.addInfoValue(info, "runAnimation", runAnimation);
		PlistObject<AnimationMetadata>.addInfoValue(info, "deathAnimation", deathAnimation);
		PlistObject<AnimationMetadata>.addInfoValue(info, "deathFlyAnimation", deathFlyAnimation);
		PlistObject<AnimationMetadata>.addInfoValue(info, "fallDownAnimation", fallDownAnimation);
		PlistObject<AnimationMetadata>.addInfoValue(info, "standUpAnimation", standUpAnimation);
		PlistObject<AnimationMetadata>.addInfoValue(info, "climbToRingAnimation", climbToRingAnimation);
		PlistObject<AttackMetadata>.addInfoDictValue(info,"attacks",attacks);
		PlistObject<AttackMetadata>.addInfoDictValue(info,"ropeAttacks",ropeAttacks);
		info.AddValue("lives", lives);
		info.AddValue("selectedAttack", selectedAttack);
		info.AddValue("vSpeed", vSpeed);
	}

	/// <summary>
	/// idleAnimation and moveAnimation are deallocated without a null check, so both must be set
	/// before this runs. The other animations are skipped when null, and climbToRingAnimation is
	/// left untouched.
	/// </summary>
	public void dealloc ()
	{
		if((null != attacks) )
		{
			foreach(AttackMetadata attack in attacks.Values)
			{
				attack.dealloc();
			}
			attacks.Clear();
			attacks = null;
		}
		if((null != ropeAttacks) )
		{
			foreach(AttackMetadata attack in ropeAttacks.Values)
			{
				attack.dealloc();
			}
			ropeAttacks.Clear();
			ropeAttacks = null;
		}

		if(null != runAnimation)
		{
			runAnimation.dealloc();
			runAnimation = null;
		}
		moveAnimation.dealloc();
		moveAnimation = null;
		idleAnimation.dealloc();
		idleAnimation = null;
		if(null != deathAnimation)
		{
			deathAnimation.dealloc();
			deathAnimation = null;
		}
		if(null != deathFlyAnimation)
		{
			deathFlyAnimation.dealloc();
			deathFlyAnimation = null;
		}
		if(null != fallDownAnimation)
		{
			fallDownAnimation.dealloc();
			fallDownAnimation = null;
		}
		if(null != standUpAnimation)
		{
			standUpAnimation.dealloc();
			standUpAnimation = null;
		}

	}
}
