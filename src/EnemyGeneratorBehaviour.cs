/*
 * Spawns enemies in timed waves from a pool of inactive zombie slots, and runs a separate crowd
 * sequence that turns the spectators into zombies and sends them off the stands. updateConfig must
 * fill the wave list before updateBehaviour runs, because the current wave is always the first
 * entry of that list. Each frame, handleAudience moves the crowd state machine forward (waiting,
 * turning, leaving, then finished). After that, the spawn logic activates a pooled zombie or big
 * zombie once the wave's delay has passed and the unit count allows it. Spawning and the crowd's
 * leave phase both take free slots from the same pools that initSlotsForZombies fills at Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EnemyGeneratorBehaviour : BaseBehaviour
{
	/// <summary>
	/// Ordered waves; only index 0 is read, and the last wave is never removed, so it stays in
	/// effect once the earlier ones are used up.
	/// </summary>
	private List<GenerationWave> _waves;
	private GUIStyle _textStyle = new GUIStyle();
	[SerializeField]
	private List<GameObject> _zombies;
	
	[SerializeField]
	private List<GameObject> _bigZombies;

	/// <summary>
	/// Seconds since the current wave began or since its last batch completed; it is not reset
	/// after each single spawn.
	/// </summary>
	private float _time;

	/// <summary>
	/// Crowd sequence state read from config; null means there is no crowd sequence, or it has
	/// finished.
	/// </summary>
	private GenerationAudienceMetadata _audienceMetadata;

	public override void Start ()
	{
		base.Start ();
		_time = 0;
		_textStyle.wordWrap = true;
		_textStyle.font = new Font();
		_textStyle.fontSize = 30;
		_zombies = new List<GameObject>();
		_bigZombies = new List<GameObject>();
		initSlotsForZombies();
	}

	public override void dealloc ()
	{
		if(_zombies != null) { _zombies.Clear (); _zombies = null; }
		if(_bigZombies != null) { _bigZombies.Clear (); _bigZombies = null; }
		if(_waves != null) { _waves.Clear (); _waves = null; }
		if(_audienceMetadata != null) { _audienceMetadata.dealloc (); _audienceMetadata = null; }

		base.dealloc ();
	}

	/// <summary>
	/// When GENERATE_ENEMIES is off, the method returns before base.updateBehaviour and the crowd
	/// logic, so none of them run.
	/// </summary>
	public override void updateBehaviour ()
	{
		if(!GameConstants.GENERATE_ENEMIES)
		{
			return;
		}

		base.updateBehaviour();

		handleAudience ();

		_time += Time.deltaTime;
		// Once _time reaches wave.time it stays there, so one enemy spawns every frame while the
		// scene has at most maxZombiesOnScene units, until the batch is done.
		if(_time < wave.time 
		   || this.units.Count > wave.maxZombiesOnScene 
		   || !GameConstants.GENERATE_ENEMIES)
		{
			return;
		}

		generateEnemy();

		// The post-increment compares the count from before this spawn. With countZombies 3, the
		// first two spawns return early and the third resets _time and moves on. On the kept last
		// wave the counter is already past the limit, so from then on every spawn resets _time,
		// giving one spawn per wave.time.
		if(wave.generatedZombies++ < wave.countZombies - 1) { return; }

		_time = 0;
		if(_waves.Count <= 1) { return; }
		_waves.RemoveAt(0);
	}

	/// <summary>
	/// Stops actions on every pooled zombie and destroys it, leaving both pools empty; after this,
	/// createZombie and createBigZombie find no slot and do nothing.
	/// </summary>
	public void clearEnemyTexturesAndSlots()
	{
		foreach(GameObject zombie in _zombies)
		{
			ActionController.instance.stopAllActionsFromTargetRecursively(zombie);
			GameObject.Destroy(zombie);
		}

		foreach(GameObject bigZombie in _bigZombies)
		{
			ActionController.instance.stopAllActionsFromTargetRecursively(bigZombie);
			GameObject.Destroy(bigZombie);
		}
		
		_zombies.Clear();
		_bigZombies.Clear();
	}

	public void resetTimers()
	{
		this._time = 0;
	}

	public int countDiedZombiesByMiniGame
	{
		get
		{
			return wave.countDiedZombiesByMiniGame;
		}
	}

	/// <summary>
	/// Activates a free normal slot, or does nothing when every slot is active.
	/// </summary>
	public void createZombie()
	{
		handleCreatedZombie(_zombies);
	}

	public void createBigZombie()
	{
		handleCreatedZombie(_bigZombies);
	}

	/// <summary>
	/// Each config entry is an index followed by a value, optionally with a max. Values between
	/// listed indices are interpolated linearly, and the last value carries on to all later waves.
	/// </summary>
	public void updateConfig()
	{
		_audienceMetadata = PlistObject<GenerationAudienceMetadata>.getValue("generator.hideAudience");

		string[] t0 = PlistObject<string>.getArrayValue("generator.countDiedZombiesByMiniGame");
		string[] t1 = PlistObject<string>.getArrayValue("generator.generation.countZombies");
		string[] t2 = PlistObject<string>.getArrayValue("generator.generation.maxZombiesOnScene");
		string[] t3 = PlistObject<string>.getArrayValue("generator.generation.percentAppearBigZombie");
		string[] t4 = PlistObject<string>.getArrayValue("generator.generation.time");

		int count = 0;
		// A key's position in this array is the index handed to setValueByIndex:
		// countDiedZombiesByMiniGame is 0 and time is 4.
		string[][] t = new string[][] {t0, t1, t2, t3, t4};

		foreach(string[] tt in t)
		{
			foreach(string ss in tt)
			{
				Vector2 v = VectorUtils.parseVector2(ss);
				// The number of waves is one more than the largest index across all keys, so every
				// list is padded to the same length.
				count = Math.Max((int)v.x + 1, count);
			}
		}

		_waves = new List<GenerationWave>();

		for(int i = 0; i < count; ++i)
		{
			_waves.Add(new GenerationWave (i));
		}

		int lastIndex = 0;
		int thisIndex = 0;

		float lastValue = 0;
		float thisValue = 0;

		Vector3 newValue = Vector3.zero;


		List<List<float>> valuesArray = new List<List<float>>();

		List<float> values;

		foreach(string[] tt in t)
		{
			// lastIndex -1 marks that the current key has not yet had its first entry.
			thisValue = 0;
			lastIndex = -1;
			values = new List<float>();


			valuesArray.Add(values);

			foreach(string ss in tt)
			{
				newValue = VectorUtils.tryToParseVector3(ss);
				// A non-zero third component replaces the value with a random pick between the
				// second and third, made once here rather than on every spawn.
				newValue.y = newValue.z != 0 ? MathUtil.random(newValue.y, newValue.z) : newValue.y;

				// The first entry always fills wave 0, whatever index it names, and later entries
				// interpolate from there.
				if(lastIndex == -1)
				{
					thisValue = newValue.y;
					lastIndex = 0;
					values.Add (thisValue);
					continue;
				}

				// Example: an entry "0,10" followed by "4,30" gives thisIndex 4 and a step of 20,
				// so waves 1 to 4 get 15, 20, 25 and 30. An entry whose index is not above the
				// previous one adds nothing but still becomes the base for the next.
				thisIndex = (int)newValue.x - lastIndex;
				float valueStap = newValue.y - thisValue;
				
				for(int i = 1; i <= thisIndex; ++i)
				{
					values.Add(thisValue + valueStap * i / thisIndex);
				}

				lastIndex = (int)newValue.x;
				thisValue = newValue.y;
			}
			
			// Pads the list with the last value out to the wave count. A key with no entries keeps
			// lastIndex at -1 and fills every wave with 0.
			for(int i = lastIndex; i < count; ++i)
			{
				values.Add(thisValue);
			}
		}

		for(int i = 0; i < count; ++i)
		{
			GenerationWave wave = _waves[i];
			for(int j = 0; j < valuesArray.Count; ++j)
			{
				wave.setValueByIndex(j, valuesArray[j][i]);
			}
		}
	}

	/// <summary>
	/// Takes the first inactive slot and unparents it from the slot container. The slot is made a
	/// kinematic trigger, set fully transparent, activated, and given a fresh UnitBehaviour, which
	/// the pool setup removed.
	/// </summary>
	private void handleCreatedZombie(List<GameObject> zombies)
	{
		GameObject zombie = emptyZombieInList(zombies);
		if(null == zombie) { return; }

		zombie.transform.parent = null;

		zombie.collider.isTrigger = true;
		zombie.rigidbody.isKinematic = true;

		GameObjectUtils.setAlpha(zombie, 0);
		GameObjectUtils.setActiveRecursevly(zombie, true);

		zombie.collider.enabled = true;

		zombie.AddComponent (typeof(UnitBehaviour));
	}

	/// <summary>
	/// Returns the first inactive object, or null when the list is empty or every object is active.
	/// </summary>
	private GameObject emptyZombieInList(List<GameObject> zombies)
	{
		foreach(GameObject zombie in zombies)
		{
			if(zombie.activeSelf) { continue; }
			return zombie;
		}

		return null;
	}

	private List<UnitProxy> units
	{
		get
		{
			return GameFacade.instance.model.units;
		}
	}

	/// <summary>
	/// Indexes _waves directly, so it throws if updateConfig has not run or produced no waves.
	/// </summary>
	private GenerationWave wave
	{
		get
		{
			return _waves[0];
		}
	}
	
	/// <summary>
	/// Rolls against the current wave's percentAppearBigZombie; a big spawn replaces a normal one,
	/// and the two are never made together.
	/// </summary>
	private void generateEnemy()
	{
		if(MathUtil.random(0, 100) < wave.percentAppearBigZombie)
		{
			createBigZombie();
			return;
		}

		createZombie();
	}
	
	/// <summary>
	/// Builds kMaxSlotsForZombies of each kind under the "enemySlots" child, each inactive and at
	/// the container's origin, with its texture applied.
	/// </summary>
	private void initSlotsForZombies()
	{
		Transform parent = GameObjectUtils.recursiveChildByName(this.gameObject.transform, "enemySlots", true);
		
		_zombies.Clear();
		GameObject zombie;
		for(int i = 0; i < GameConstants.kMaxSlotsForZombies; ++i)
		{
			zombie = factory.createPrefab("units/zombie");
			zombie.transform.parent = parent;
			zombie.transform.localPosition = Vector3.zero;
			GameObjectUtils.setActive(zombie, false);
			GameObjectUtils.setTexture(zombie, factory.zombieTexture);

			// Strips UnitBehaviour so an idle slot carries none; handleCreatedZombie adds a new
			// one when the slot is used.
			GameObject.Destroy(zombie.GetComponent<UnitBehaviour>());

			_zombies.Add(zombie);
		}
		
		_bigZombies.Clear();
		for(int i = 0; i < GameConstants.kMaxSlotsForZombies; ++i)
		{
			zombie = factory.createPrefab("units/bigZombie");
			zombie.transform.parent = parent;
			zombie.transform.localPosition = Vector3.zero;
			GameObjectUtils.setActive(zombie, false);

			GameObject.Destroy(zombie.GetComponent<UnitBehaviour>());
			GameObjectUtils.setTexture(zombie, factory.wrestlerZombieTexture, new string[] {"HeadChunks (Instance)", "ZombieDamageAtlas (Instance)"});
			_bigZombies.Add(zombie);
		}
	}

	/// <summary>
	/// The timer is advanced before the handlers run. Each handler resets it only when it fires,
	/// and the || chain lets at most one phase act per frame.
	/// </summary>
	private bool handleAudience()
	{
		if(null == _audienceMetadata) { return false; }
		_audienceMetadata.time += Time.deltaTime;

		return handleAudienceWaiting ()
			|| handleAudienceTurnIntoZombie ()
			|| handleAudienceLeaveTribune ();
	}

	/// <summary>
	/// After audienceWaitingTime, this moves the live spectators into private copies and empties
	/// the model lists. The model lists then collect the zombies that appearZombie creates.
	/// </summary>
	private bool handleAudienceWaiting()
	{
		if(_audienceMetadata.state != GenerationAudienceState.kWaiting || _audienceMetadata.time < _audienceMetadata.audienceWaitingTime) 
		{ 
			return false; 
		}

		_audienceMetadata.time = 0;
		_audienceMetadata.state = GenerationAudienceState.kTurnIntoZombie;
		_audienceMetadata.audience = new List<GameObject>(GameFacade.instance.model.audience);
		_audienceMetadata.fakeAudience = new List<GameObject>(GameFacade.instance.model.fakeAudience);
		// Sets how many spectators turn per tick so the whole crowd has turned within about
		// audienceTurnIntoZombieTime. Example: 100 spectators, frequency 0.5, time 10 gives 5 per
		// tick, and never fewer than 1, so a small crowd still turns.
		_audienceMetadata.calculatedValue = Math.Max(1, Mathf.RoundToInt(_audienceMetadata.audience.Count * _audienceMetadata.audienceTurnIntoZombieFrequency / _audienceMetadata.audienceTurnIntoZombieTime));
		_audienceMetadata.fakeCalculatedValue = Math.Max(1, Mathf.RoundToInt(_audienceMetadata.fakeAudience.Count * _audienceMetadata.audienceTurnIntoZombieFrequency / _audienceMetadata.audienceTurnIntoZombieTime));
		GameFacade.instance.model.audience.Clear();
		GameFacade.instance.model.fakeAudience.Clear();

		return true;
	}

	/// <summary>
	/// Turns one random remaining spectator into a zombie sprite picked at random and registers it
	/// in the model list. A fake spectator is changed in place; a real one is cloned.
	/// </summary>
	private void appearZombie(bool isFake)
	{
		var audience = isFake ? _audienceMetadata.fakeAudience : _audienceMetadata.audience;
		var modelAudience = isFake ? GameFacade.instance.model.fakeAudience : GameFacade.instance.model.audience;

		if(0 == audience.Count) { return; }
		int index = MathUtil.random(0, audience.Count - 1);

		GameObject spectator = audience[index];

		string spriteName = (string)ArrayUtils.rndObjectInArray(GameConstants.kZombieAudienceNames);
		// A real spectator is cloned so the zombie can fade in over it while the original fades
		// out, after which the original is destroyed.
		GameObject zombie = isFake ? spectator : (GameObject)(GameObject.Instantiate (spectator));
		zombie.name = spriteName
;
		modelAudience.Add(zombie);
		audience.RemoveAt(index);
		
		if(isFake)
		{
			NGUIUtils.setSpriteByName(spectator, spriteName);
			return;
		}

		zombie.transform.parent = GameFacade.instance.view.audienceZombiesContainer;
		NGUIUtils.setSpriteByName(zombie, spriteName);
		GameObjectUtils.setAlpha(zombie, 0);

		zombie.transform.position = spectator.transform.position;
		zombie.transform.localScale = spectator.transform.localScale;
		zombie.GetComponent<UIWidget>().depth = spectator.GetComponent<UIWidget>().depth;

		ActionController.instance.runAction(
			new Sequence
			(
				new Spawn
				(
					new TargetAction(new FadeOut(_audienceMetadata.audienceTurnIntoZombieFrequency), spectator)
					, new FadeIn(_audienceMetadata.audienceTurnIntoZombieFrequency, 1)
				)
				, new DestroyObjectAction(spectator)
			)
			, zombie
		);
	}

	/// <summary>
	/// Fires once every audienceTurnIntoZombieFrequency seconds and converts up to the precomputed
	/// number of real and fake spectators.
	/// </summary>
	private bool handleAudienceTurnIntoZombie()
	{
		if(_audienceMetadata.state != GenerationAudienceState.kTurnIntoZombie || _audienceMetadata.time < _audienceMetadata.audienceTurnIntoZombieFrequency) 
		{ 
			return false; 
		} 

		_audienceMetadata.time = 0;

		// Создаем зомби
		for(int i = 0; i < _audienceMetadata.calculatedValue; ++i)
		{
			appearZombie(false);
		}
		for(int i = 0; i < _audienceMetadata.fakeCalculatedValue; ++i)
		{
			// While zooming out, the fake conversions for this tick are skipped. They remain in
			// the list, so a later tick converts them.
			if(GameFacade.instance.isZoomingOut) { continue; }
			appearZombie(true);
		}

		// The sequence stays in this phase until both source lists are empty.
		if (_audienceMetadata.audience.Count > 0
		    || _audienceMetadata.fakeAudience.Count > 0) 
		{
			return true;
		}
		
		// The zombies collected in the model lists become the leave queue. Real ones are sorted by
		// z, and since leaveZombieTribune always takes index 0, they leave in order of increasing
		// z.
		_audienceMetadata.audience = new List<GameObject>(GameFacade.instance.model.audience.OrderBy(x => x.transform.position.z));
		_audienceMetadata.fakeAudience = new List<GameObject>(GameFacade.instance.model.fakeAudience);
		GameFacade.instance.model.audience.Clear();
		GameFacade.instance.model.fakeAudience.Clear();
		_audienceMetadata.state = GenerationAudienceState.kLeaveTribune;
		_audienceMetadata.calculatedValue = Math.Max(1, Mathf.RoundToInt(_audienceMetadata.audience.Count * _audienceMetadata.audienceLeaveTribuneFrequency / _audienceMetadata.audienceLeaveTribuneTime));
		_audienceMetadata.fakeCalculatedValue = Math.Max(1, Mathf.RoundToInt(_audienceMetadata.fakeAudience.Count * _audienceMetadata.audienceLeaveTribuneFrequency / _audienceMetadata.audienceLeaveTribuneTime));

		return true;
	}

	/// <summary>
	/// Removes a batch every audienceLeaveTribuneFrequency seconds. When both lists are empty, it
	/// releases the metadata, and handleAudience does nothing from then on.
	/// </summary>
	private bool handleAudienceLeaveTribune()
	{
		if(_audienceMetadata.state != GenerationAudienceState.kLeaveTribune || _audienceMetadata.time < _audienceMetadata.audienceLeaveTribuneFrequency) 
		{ 
			return false; 
		}

		_audienceMetadata.time = 0;

		// Убегаем
		for(int i = 0; i < _audienceMetadata.calculatedValue; ++i)
		{
			leaveZombieTribune(false);
		}
		for(int i = 0; i < _audienceMetadata.fakeCalculatedValue; ++i)
		{
			if(GameFacade.instance.isZoomingOut) { continue; }
			leaveZombieTribune(true);
		}

		if (_audienceMetadata.audience.Count > 0
			|| _audienceMetadata.fakeAudience.Count > 0) 
		{
			return true;
		}

		_audienceMetadata.dealloc ();
		_audienceMetadata = null;

		return true;
	}

	/// <summary>
	/// Fake zombies are destroyed at a random index straight away. Real ones always leave from
	/// index 0, as a 3D model or, on a weak CPU, as the sprite itself.
	/// </summary>
	private bool leaveZombieTribune(bool isFake)
	{
		int index = 0;

		if(isFake)
		{
			if(_audienceMetadata.fakeAudience.Count == 0) { return true; }
			index = MathUtil.random(0, _audienceMetadata.fakeAudience.Count - 1);

			GameObject.Destroy(_audienceMetadata.fakeAudience[index]);
			_audienceMetadata.fakeAudience.RemoveAt(index);
			return true;
		}
		
		if(_audienceMetadata.audience.Count == 0) { return true; }
		return GameFacade.instance.factory.isWeakCpu ? initSpriteLeaveTribuneZombie(index) : initModelLeaveTribuneZombie(index);
	}

	/// <summary>
	/// When no normal slot is free, it returns false without removing the spectator, so the same
	/// spectator is tried again on the next tick.
	/// </summary>
	private bool initModelLeaveTribuneZombie(int index)
	{
		GameObject spectator = _audienceMetadata.audience[index];
		GameObject zombie = emptyZombieInList(_zombies);
		if(null == zombie) { return false; }
		
		_audienceMetadata.audience.RemoveAt(index);
		
		// The animated model is taken as the first child of the first child; it gets the shader,
		// the alpha and the move animation.
		GameObject zombieModel = GameObjectUtils.firstChildInObject(GameObjectUtils.firstChildInObject(zombie));

		zombie.transform.parent = null;
		zombie.collider.isTrigger = true;
		zombie.rigidbody.isKinematic = true;
		GameObjectUtils.setShader(zombieModel, Shader.Find("My/ColoredUnlit"));
		GameObjectUtils.setActiveRecursevly(zombie, true);
		GameObjectUtils.setAlpha(zombieModel, 1);
		
		Vector3 position = spectator.transform.position;
        // Places the zombie 0.24 below the spectator it replaces.
        position.y -= 0.24f;
        zombie.transform.position = position;

		// The x scale is flipped by the side of the stands the spectator is on, and the target x
		// is kAudienceXPosition on that same side.
		GameObjectUtils.setXScale(zombie.transform, -MathUtil.sign(position.x));

		Vector3 desiredPosition = zombie.transform.position;
		desiredPosition.x = GameConstants.kAudienceXPosition * MathUtil.sign(position.x);


		// Runs a random delay of 0 to 1 s, then the walk animation, then a move whose duration is
		// distance / audienceLeaveTribuneSpeed (for example, 2 units at speed 0.5 takes 4 s), and
		// finally hands the zombie to putEnemyToZombiesSLot on GameFacade.
		ActionController.instance.runAction(
			new Sequence
			(
				new TimeAction(MathUtil.random(0f, 1f)),
				new TargetAction(new PlayAnimationAction(GameConstants.kZombieMoveAnimationName), zombieModel),
				new MoveAction(Math.Abs(zombie.transform.position.x - desiredPosition.x) / _audienceMetadata.audienceLeaveTribuneSpeed, desiredPosition),
				new SendMessageAction(GameFacade.instance, "putEnemyToZombiesSLot", zombie)
			), zombie
		);

		GameObjectUtils.setIsStatisRecursevly (zombie.transform, true);

		GameObject.Destroy(spectator);
		return true;
	}

	/// <summary>
	/// Moves the spectator sprite itself to the side position after a random delay of up to 1 s and
	/// then destroys it, so no pooled slot is used.
	/// </summary>
	private bool initSpriteLeaveTribuneZombie(int index)
	{
		GameObject spectator = _audienceMetadata.audience[index];
		_audienceMetadata.audience.RemoveAt(index);
		
		Vector3 desiredPosition = spectator.transform.position;
		desiredPosition.x = GameConstants.kAudienceXPosition * MathUtil.sign(spectator.transform.position.x);
		
		// Keeps the current x scale magnitude and sets its sign from the side of the target the
		// sprite starts on.
		GameObjectUtils.setXScale(spectator, Math.Abs(spectator.transform.localScale.x) * MathUtil.sign(spectator.transform.position.x - desiredPosition.x));

		ActionController.instance.runAction(
			new Sequence
			(
				new TimeAction(MathUtil.random(0f, 1f))
				, new MoveAction(Math.Abs(spectator.transform.position.x - desiredPosition.x) / _audienceMetadata.audienceLeaveTribuneSpeed, desiredPosition)
				, new DestroyObjectAction(spectator)
			), spectator
		);

		return true;
	}

	private GameFactory factory
	{
		get
		{
			return GameFacade.instance.factory;
		}
	}
}
