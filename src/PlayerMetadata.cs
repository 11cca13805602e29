/*
 * Keeps a player's names and a list of match results, and derives total, best and average time and
 * kill counts from them. The match list is saved as one nested string through Serializer, but the
 * statistics are not saved. calculateStatistics must run after loading, or after addMatch, before
 * the getters reflect the matches. After dealloc the list is null, so addMatch or
 * calculateStatistics would then throw.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

[System.Serializable]
public class PlayerMetadata : BaseMetadata
{
	private string _name;
	private string _fullName;
	private List<MatchMetadata> _matches;

	private float _totalTime;
	private float _bestTime;
	private float _avgTime;
	
	private int _totalCountDiedZombies;
	private int _bestCountDiedZombies;
	private int _avgCountDiedZombies;
	
	public PlayerMetadata(string name, string fullName)
	{
		_matches = new List<MatchMetadata>();
		_name = name;
		_fullName = fullName;
	}
	
	public PlayerMetadata(SerializationInfo info, StreamingContext ctxt)
		: base(info, ctxt)
	{
	}
	
	protected override void initBySerializationInfo(SerializationInfo info)
	{
		_name = info.GetString("name");
		_fullName = info.GetString("fullName");
		_matches = new List<MatchMetadata>((MatchMetadata[])Serializer.deserializeObjectFromString(info.GetString("matches")));
	}
	
	override public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
	{
		info.AddValue("name", _name);
		info.AddValue("fullName", _fullName);
		info.AddValue("matches", Serializer.serializeObjectToString(_matches.ToArray()));
	}
	
	override public void dealloc()
	{
		_matches.Clear();
		_matches = null;
		_name = null;
		_fullName = null;
		
		base.dealloc();
	}
	
	public void addMatch(float time, int countDiedZombies)
	{
		_matches.Add(new MatchMetadata(time, countDiedZombies));
	}
	
	public string name {
		get { return _name; }
	}
	
	public string fullName {
		get { return _fullName; }
	}
	
	public string strBestTime {
		get {
			// Formats seconds as minutes:seconds with two-digit seconds, truncating fractions; for
			// example 125.7 gives M=2, S=5 and "2:05". The other two time strings use the same
			// steps.
			int M = (int) Math.Floor(_bestTime / 60f);
			int S = (int) (_bestTime - M * 60);
			string pad = S < 10 ? "0" : string.Empty;
			return M + ":" + pad + S;
		}
	}
	
	public string strTotalTime {
		get {
			int M = (int) Math.Floor(_totalTime / 60f);
			int S = (int) (_totalTime - M * 60);
			string pad = S < 10 ? "0" : string.Empty;
			return M + ":" + pad + S;
		}
	}
	
	public string strAvgTime {
		get {
			int M = (int) Math.Floor(_avgTime / 60f);
			int S = (int) (_avgTime - M * 60);
			string pad = S < 10 ? "0" : string.Empty;
			return M + ":" + pad + S;
		}
	}
	
	public int countBestZombies {
		get { return _bestCountDiedZombies; }
	}
	
	public int countAvgZombies {
		get { return _avgCountDiedZombies; }
	}
	
	public int countTotalZombies {
		get { return _totalCountDiedZombies; }
	}
	
	public void calculateStatistics()
	{
		// Every aggregate is reset first so repeated calls do not accumulate. Best values start at
		// 0, so they are never negative.
		_totalTime = 0;
		_bestTime = 0;
		_avgTime = 0;
		_totalCountDiedZombies = 0;
		_bestCountDiedZombies = 0;
		_avgCountDiedZombies = 0;
		
		foreach (MatchMetadata match in _matches){
			_totalTime += match.time;
			_bestTime = Math.Max(_bestTime, match.time);
			_totalCountDiedZombies += match.countDiedZombies;
			_bestCountDiedZombies = Math.Max(_bestCountDiedZombies, match.countDiedZombies);
		}

		// With no matches all results stay 0, which also avoids dividing by zero.
		if (_matches.Count == 0)
		{
			return;
		}

		_avgTime = _totalTime / _matches.Count;
		// Integer division truncates the average kill count: kills of 3 and 4 over two matches
		// give 3.
		_avgCountDiedZombies = _totalCountDiedZombies / _matches.Count;
	}
}
