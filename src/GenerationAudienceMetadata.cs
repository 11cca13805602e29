/*
 * Holds audience tuning values (turn-into-zombie timing and frequency, waiting time,
 * tribune-leaving rates) alongside runtime-only state: the state, time, audience lists and
 * calculated values. Only the six tuning floats go through SerializationInfo. After
 * deserialization the lists stay null and the other fields keep their defaults until game code
 * fills them. dealloc empties and drops both lists, then calls the base.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

[System.Serializable]
public class GenerationAudienceMetadata : BaseMetadata
{
	public GenerationAudienceState state;
	public float time;
	
	public List<GameObject> audience;
	public List<GameObject> fakeAudience;

	public int calculatedValue;
	public int fakeCalculatedValue;

	public float audienceTurnIntoZombieTime;
	public float audienceTurnIntoZombieFrequency;
	public float audienceWaitingTime;
	public float audienceLeaveTribuneFrequency;
	public float audienceLeaveTribuneSpeed;
	public float audienceLeaveTribuneTime;
	
	public GenerationAudienceMetadata()
	{
	}
	
	public GenerationAudienceMetadata(SerializationInfo info, StreamingContext ctxt)
		: base(info, ctxt)
	{
	}

	override public void dealloc()
	{
		// Each list is checked for null because a deserialized instance never assigns either of
		// them.
		if (audience != null)
		{
			audience.Clear();
			audience = null;
		}

		if (fakeAudience != null)
		{
			fakeAudience.Clear();
			fakeAudience = null;
		}

		base.dealloc();
	}
	
	protected override void initBySerializationInfo(SerializationInfo info)
	{
		audienceTurnIntoZombieTime = info.GetSingle("audienceTurnIntoZombieTime");
		audienceTurnIntoZombieFrequency = info.GetSingle("audienceTurnIntoZombieFrequency");
		audienceWaitingTime = info.GetSingle("audienceWaitingTime");
		audienceLeaveTribuneFrequency = info.GetSingle("audienceLeaveTribuneFrequency");
		audienceLeaveTribuneSpeed = info.GetSingle("audienceLeaveTribuneSpeed");
		audienceLeaveTribuneTime = info.GetSingle("audienceLeaveTribuneTime");
	}
	
	override public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		// Keys are written in a different order than they are read. SerializationInfo looks values
		// up by name, so only the key strings must match.
		info.AddValue("audienceTurnIntoZombieTime", audienceTurnIntoZombieTime);
		info.AddValue("audienceWaitingTime", audienceWaitingTime);
		info.AddValue("audienceLeaveTribuneFrequency", audienceLeaveTribuneFrequency);
		info.AddValue("audienceTurnIntoZombieFrequency", audienceTurnIntoZombieFrequency);
		info.AddValue("audienceLeaveTribuneSpeed", audienceLeaveTribuneSpeed);
		info.AddValue("audienceLeaveTribuneTime", audienceLeaveTribuneTime);
	}
}
