/*
 * Holds settings for a piece of displayed text: its string, offset, scale, timing, a 2D radius and
 * a per-letter angle step. Each field, Unity vectors included, is written and read under a key of
 * the same name. dealloc drops the text and then calls the base.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

[System.Serializable]
public class TextMetadata : BaseMetadata
{
	public Vector3 offset;
	public string text;
	public float scale;
	public float maxTime;
	public float timeDelay;
	public Vector2 radius;
	public float stepAngleLetterK;
	
	public TextMetadata()
	{
	}
	
	public TextMetadata(SerializationInfo info, StreamingContext ctxt)
		: base(info, ctxt)
	{
	}

	override public void dealloc()
	{
		text = null;

		base.dealloc();
	}
	
	protected override void initBySerializationInfo(SerializationInfo info)
	{
		// Vector values are read back with an explicit type and a cast, matching how AddValue
		// stored them.
		offset = (Vector3)info.GetValue("offset", typeof(Vector3));
		text = info.GetString("text");
		scale = info.GetSingle("scale");
		maxTime = info.GetSingle("maxTime");
		timeDelay = info.GetSingle("timeDelay");
		stepAngleLetterK = info.GetSingle("stepAngleLetterK");
		radius = (Vector2)info.GetValue("radius", typeof(Vector2));
	}
	
	override public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue("offset", offset);
		info.AddValue("text", text);
		info.AddValue("scale", scale);
		info.AddValue("maxTime", maxTime);
		info.AddValue("timeDelay", timeDelay);
		info.AddValue("radius", radius);
		info.AddValue("stepAngleLetterK", stepAngleLetterK);
	}
}
