/*
 * Manages the units in the shared GameModel: damage, death, pausing, keeping positions inside the
 * ring, and clearing units in bulk. A lethal hit goes from setDamageToUnit through
 * bloodSplatterAnimation to dieUnit. dieUnit marks the unit dead, spawns a delayed blood puddle,
 * turns body chunks into physics objects, and notifies the tutorial, achievements, sound and
 * mini-game counters. removeUnit takes a unit out of the model and then checks for game over or an
 * empty ring.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UnitController: IDealloc
{
		//*** UNITS FUNCTIONS *** 
    protected GameModel model { get { return GameFacade.instance.model; } }
		
		public bool removeUnit(UnitProxy unit)
		{
		
			model.units.Remove(unit);
			verifOnGameStateChange();
			// Returns false only when the removed unit is the player.
			return player != unit;
		}
		
		public void setDamageToUnit(UnitProxy attackedUnit, BaseAttack attack)
		{
        if(attackedUnit.isDied || attackedUnit.isImmortal){
            return;
        }
        if(attackedUnit.isPlayer){
          attackedUnit.runAction(new ColoredMaterialAction(.5f, GameConstants.kPlayerMaterialColor, Color.red, GameFacade.instance.view.playerMaterial));
          GameFacade.soundController.playGameSound(ArrayUtils.rndObjectInArray(GameConstants.kWrestlerHitSounds) as string, 2.0f);
            GameFacade.instance.achivementsController.fireDamageWrestler();
        }
				// Big zombies take damage2 and others damage1. With 3 lives and damage 2, the
				// first hit leaves 1, and the second drops lives to -1 and kills the unit.
				var damage = attackedUnit.isBigZombie ? attack.damage2 : attack.damage1;
				attackedUnit.lives -= damage;
				if(attackedUnit.lives <= 0)
				{
					bloodSplatterAnimation(attackedUnit, attack);
					dieUnit(attackedUnit);
					return;			
				}
		}

		public void pauseAllUnits()
		{
				foreach(var unit in model.units){
						// Unpausing only re-enables animation; stopped movement is not restarted
						// there.
						unit.animationUnit.animation.enabled = false;
						unit.stopMove();
				}
		}
		
		public void unpauseAllUnits()
		{
				foreach(var unit in model.units){
						unit.animationUnit.animation.enabled = true;
				}
		}
		
		public bool isAttackDiedUnit(UnitProxy attackedUnit, BaseAttack attack)
		{
          if(attackedUnit.isDied || attackedUnit.isImmortal){
                return false;
		      }
      			var damage = attackedUnit.isBigZombie ? attack.damage2 : attack.damage1;
			      // Uses the same damage choice as setDamageToUnit but only predicts whether the
			      // hit kills, leaving lives unchanged.
			      return (attackedUnit.lives - damage) <= 0;
		}
		
		public bool isFlyingEnemies
		{
        get{ 
              foreach(var unit in model.units){
                  if(unit.isFlying){
                      return true;
                  } 
              }
              return false;
        }
		}

		public Vector3 correctUnitPosition(Vector3 unitPosition)
		{
      var unitLeftTop = GameConstants.kUnitLeftTop;
      var unitRightBottom = GameConstants.kUnitRightBottom;
      
      // k measures how far z lies from rightBottom.y toward leftTop.y, clamped to 0..1 and then
      // inverted, so the x borders shrink by up to 0.2 on each side near rightBottom.y. With
      // leftTop (-1.5, -1) and rightBottom (1.5, 2), z = 2 gives k = 1 and an x range of
      // -1.3..1.3, while z = -1 keeps -1.5..1.5.
      var k = (unitPosition.z-unitRightBottom.y) / (unitLeftTop.y-unitRightBottom.y);
      k = 1.0f - Mathf.Clamp01(k);

      unitLeftTop.x += 0.2f * k;
      unitRightBottom.x -= 0.2f * k;
			
			unitPosition.x = Mathf.Clamp(unitPosition.x, unitLeftTop.x, unitRightBottom.x);
			unitPosition.z = Mathf.Clamp(unitPosition.z, unitLeftTop.y, unitRightBottom.y);
			return unitPosition;
		}
    public Vector4 ringBordersByUnitPosition(Vector3 unitPosition)
    {
      var unitLeftTop = GameConstants.kUnitLeftTop;
      var unitRightBottom = GameConstants.kUnitRightBottom;
      
      var k = (unitPosition.z-unitRightBottom.y) / (unitLeftTop.y-unitRightBottom.y);
      k = 1.0f - Mathf.Clamp01(k);

      unitLeftTop.x += 0.2f * k;
      unitRightBottom.x -= 0.2f * k;

      // Packs the narrowed left x, leftTop.y, narrowed right x and rightBottom.y, without clamping
      // anything.
      return new Vector4(unitLeftTop.x, unitLeftTop.y, unitRightBottom.x, unitRightBottom.y);
    }
		
    public void blindAllUnits()
    {
        foreach(var unit in model.units){
            if(unit.isPlayer || unit.isDied){
                continue;
            }
            unit.stopMove();
            unit.transform.gameObject.AddComponent<BlindAIBehaviour>();
        }
    }
		
		public void destroyAllZombies()
		{
      // Iterates a copy, so changes to model.units made by calls inside the loop cannot break it.
      // Immortal or flying units get DestroyNoneImmortalEnemy instead of dying here.
      foreach(var unit in model.units.ToArray()){
          if(unit.isPlayer || unit.isDied){
            continue;
          }
          if(unit.isImmortal || unit.isFlying){
            unit.transform.gameObject.AddComponent<DestroyNoneImmortalEnemy>();
            continue;
          }
          unit.lives = 0;
          dieUnit(unit);
      }
    }
		
    public void immediatelyDestroyAllUnits()
    {
        foreach(var unit in model.units.ToArray()){
            unit.destroy();
        }
        model.units.Clear();
    }
		
		public void dieUnit(UnitProxy unit) {
				if(unit.isDied || unit.isImmortal){
						return;
				}
				// Actions stop and the status becomes kDie before the player check, so the player
				// is marked dead too but gets no death effects; a repeat call returns at the
				// guard.
				unit.stopAllActions();
				unit.status = UnitStatus.kDie;
		    if(unit == player){
            return;
        }
				
				bloodPuddleAnimation(unit);
				scatterChunks(unit.animationUnit);
				GameObjectUtils.setShaderForLayer(unit.animationUnit, Shader.Find("My/ColoredUnlit"), GameConstants.UNITS_LAYER);
        GameObjectUtils.setAlpha(unit.animationUnit, 1.0f);
				GameFacade.instance.tutorialController.onZombieDied();
                GameFacade.instance.achivementsController.fireKilledZombie(unit);
				GameFacade.soundController.zombieDeath();
				model.countDiedZombies += 1;
				GameFacade.instance.updateLifeBar();
        // tryToStartMiniGame runs only after this counter has been raised.
        model.countDiedZombiesByMiniGame += 1;
        GameFacade.instance.tryToStartMiniGame();
		}
		
		public void createPuddle(string effectName, Vector3 position)
		{
    		// Keeps the puddle at least 0.1 high. bloodPuddleAnimation calls this method by name
    		// through SendMessageAction, so renaming it means changing that string as well.
    		position.y = Mathf.Max(0.1f, position.y);
				var puddleEffect = GameFacade.instance.factory.generateEffect("puddles/" + effectName, position);
				puddleEffect.transform.position = position;
		}
		
		private void bloodPuddleAnimation(UnitProxy enemy)
		{
      var puddlePosition = enemy.transform.position;
      var maxX = enemy.isZombie ? 1.05f : 1.0f;
      // Inside the ring the puddle's |x| is capped at 1.05 for zombies and 1.0 otherwise, keeping
      // its side: a zombie at x -1.3 gets a puddle at -1.05.
      puddlePosition.x = !enemy.isOutOfRing ? (Math.Min(Math.Abs(puddlePosition.x), maxX)*MathUtil.sign(puddlePosition.x)) : 
                puddlePosition.x;
  		var puddleNameStr = enemy.isZombie ? "bloodPuddleSmall" : "bloodPuddleBig"; 
			var actions = new Action[] {
				new TimeAction(0.2f)
				,new SendMessageAction(this, "createPuddle", puddleNameStr, puddlePosition)
			};
			GameFacade.instance.actionController.runActionWithNoneTarget(new Sequence(actions));
		}

		private void scatterChunks(GameObject unit)
		{
				var chunks = GameObjectUtils.recursiveChildsContainsName(unit, "chunk", true);
				Rigidbody chunkRigidbody = null;
				foreach(var chunk in chunks) {
						// Only chunks with a renderer move to the chunk layer and get a box
						// collider plus a rotation-locked rigidbody with mass 1 and drag 5.
						if(null == chunk.renderer) {
								continue;
						}
						chunk.layer = GameConstants.CHUNKS_LAYER;
						chunk.AddComponent<BoxCollider>();
						chunkRigidbody = chunk.AddComponent<Rigidbody>();
						chunkRigidbody.freezeRotation = true;
						chunkRigidbody.mass = 1.0f;
						chunkRigidbody.drag = 5.0f;
				}
		}

    private void bloodSplatterAnimation(UnitProxy enemy, BaseAttack attack)
    {
        var position = attack.enemyHeadPositionByEnemy(enemy.animationUnit.transform);
        position.z -= 0.01f;
				var blood = GameFacade.instance.factory.generateBloodEffect("bloods/bloodAnimatedSprite", position);
				SpriteUtils.setSpriteByName(blood, "bloodAnimation" + MathUtil.random(1,3));
				position = blood.transform.localPosition;
        // The splatter then slides 0.1 against the unit's xDirection and 0.1 down over 0.1
        // seconds.
        position.x -= 0.1f * enemy.xDirection;
				position.y -= 0.1f;
				var actions = new Action[] {
					new MoveAction(0.1f, position)
			  };
				GameFacade.instance.actionController.runAction(new Sequence(actions), blood);
    }
		
		private void verifOnGameStateChange()
		{
				// A dead player ends the game. Otherwise any unit other than the player still
				// inside the ring returns early, so the kill-all achievement fires only when none
				// remain.
				if(player.isDied){
  				GameFacade.instance.gameOver();
					return;
				}
				var localPlayer = player;
				foreach(var unit in model.units){
						if((unit == localPlayer) || unit.isOutOfRing) {
								continue;
						}
						return;
				}
        GameFacade.instance.achivementsController.fireKillAllZombiesInRingAction();
		}

		private UnitProxy player { get { return model.player; } }
		
    public void dealloc()
    {
    }
}
