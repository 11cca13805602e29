/*
 * Records the outcome of one match: its duration and the number of zombies killed, fixed at
 * construction and exposed read-only. Both are serialized under the keys "time" and
 * "countDiedZombies". PlayerMetadata stores a list of these and aggregates them.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[System.Serializable]
public class MatchMetadata : BaseMetadata
{
	private float _time;
	private int _countDiedZombies;
	
	public MatchMetadata(float time, int countDiedZombies)
	{
		this._time = time;
		this._countDiedZombies = countDiedZombies;
	}
	
	public MatchMetadata(SerializationInfo info, StreamingContext ctxt)
		: base(info, ctxt)
	{
	}
	
	protected override void initBySerializationInfo(SerializationInfo info)
	{
		_time = info.GetSingle("time");
		_countDiedZombies = info.GetInt32("countDiedZombies");
	}
	
	override public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue("time", _time);
		info.AddValue("countDiedZombies", _countDiedZombies);
	}
	
	override public void dealloc()
	{
		base.dealloc();
	}
	
	public float time {
		get { return _time; }
	}
	
	public int countDiedZombies {
		get { return _countDiedZombies; }
	}
}
