/*
 * Holds one achievement's description and saves it the way ISerializable types do. GetObjectData
 * writes each field under a string key, and initBySerializationInfo reads the same keys back.
 * Renaming a key on only one side breaks loading of saved data.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[System.Serializable]
public class AchivementMetadata : BaseMetadata
{
	public string name;
	public string id;
	public string className;
	public string description;
	public string[] attacks;
	public float time;
	public bool isSaved;
	public int index;

	public AchivementMetadata()
	{
	}

	public AchivementMetadata(SerializationInfo info, StreamingContext ctxt)
		: base(info, ctxt)
	{
	}
	
	protected override void initBySerializationInfo(SerializationInfo info)
	{
		isSaved = info.GetBoolean("isSaved");
		name = info.GetString("name");
		id = info.GetString("id");
		className = info.GetString("className");
		time = info.GetSingle("time");
		description = info.GetString("description");
		index = info.GetInt32("index");
		// The attacks array is stored as a single comma-joined string and split back here, so the
		// two StringUtils calls must stay paired.
		attacks = StringUtils.splitStringByCommas(info.GetString("attacks"));
	}
	
	override public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue("isSaved", isSaved);
		info.AddValue("name", name);
		info.AddValue("id", id);
		info.AddValue("className", className);
		info.AddValue("time", time);
		info.AddValue("description", description);
		info.AddValue("index", index);
		info.AddValue("attacks", StringUtils.joinStringByCommas(attacks));
	}
}
