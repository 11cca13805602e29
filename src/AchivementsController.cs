/*
 * Relays game events to achievements as C# events. Each achievement subscribes in the constructor
 * through addListenersForAchivementController, and unsubscribes in dealloc or when it is closed.
 * The fire methods raise their event only when it has subscribers, and convert arguments first:
 * times are scaled by ACHIVEMENTS_TIME_SCALE, an attack becomes an index and an enemy becomes a
 * 0/1 type. update must be called regularly for the time event to fire.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AchivementsController : IDealloc {
    /// <summary>
    /// Model time at which the last time event fired.
    /// </summary>
    private float _time;

    private List<BaseAchivement> _achivements;

    public AchivementsController(List<BaseAchivement> achivements) {
        _achivements = achivements;

        foreach(var achivement in _achivements) {
            achivement.addListenersForAchivementController(this);
        }
    }

    public void dealloc() {
        foreach (var achivement in _achivements) {
            achivement.removeListenersForAchivementController(this);
        }
        
        _achivements = null;
    }

    public event System.Action onKillAllZombiesInRingAction;

    public event Action<int> onGameStartedAction;

    public event Action<float> onGameOverAction;

    public event Action<float> onTimeAction;

    public event Action<int> onAttackAction;

    public event System.Action onMissAction;

    public event System.Action onDamageWrestler;

    public event Action<int> onKilledZombie;

    public event Action<Vector2> onUnsuccessfulMiniGame;

    public event System.Action onSuccessefulMiniGame;

    #region Public methods

    public void update() {
        // The time event fires only once at least a second of model time has passed. For example,
        // with _time 0, model times 0.4 and 0.8 fire nothing; 1.2 fires and stores 1.2, so the
        // next event comes at 2.2 or later. The handler receives the current model time, scaled,
        // not the elapsed amount.
        if (GameFacade.instance.model.time - _time < 1.0f) {
            return;
        }

        _time = GameFacade.instance.model.time;

        fireTimeAction(_time);
    }

    /// <summary>
    /// The achievement is unsubscribed before it is flagged, so a closed achievement receives no
    /// further events; it stays in the list.
    /// </summary>
    public void closeAchivement(BaseAchivement achivement) {

        achivement.removeListenersForAchivementController(this);

        achivement.isClosed = true;
    }

    public void fireTimeAction(float time) {
        if (onTimeAction == null) {
            return;
        }

        onTimeAction(time * GameConstants.ACHIVEMENTS_TIME_SCALE);
    }

    public void fireGameOverAction(float time) {
        if (onGameOverAction == null) {
            return;
        }

        onGameOverAction(time * GameConstants.ACHIVEMENTS_TIME_SCALE);
    }

    public void fireAttackAction(BaseAttack attack) {
        if (onAttackAction == null) {
            return;
        }

        // The reported number is the attack's index, less 2 for RopeFlyAttack and
        // ClotheslineAttack; for example, a ClotheslineAttack with index 5 reports 3.
        int attackNumber = attack.index;

        attackNumber -= attack is RopeFlyAttack || attack is ClotheslineAttack ? 2 : 0;

        onAttackAction(attackNumber);
    }

    public void fireMissAction() {
        if (onMissAction == null) {
            return;
        }

        onMissAction();
    }

    public void fireGameStartedAction(int character) {
        if (onGameStartedAction == null) {
            return;
        }

        onGameStartedAction(character);
    }

    public void fireKillAllZombiesInRingAction() {
        if (onKillAllZombiesInRingAction == null) {
            return;
        }

        onKillAllZombiesInRingAction();
    }

    public void fireDamageWrestler() {
        if (onDamageWrestler == null) {
            return;
        }

        onDamageWrestler();
    }

    public void fireKilledZombie(UnitProxy enemy) {

        if (onKilledZombie == null) {
            return;
        }

        // Zombies report 0 and every other enemy reports 1.
        var type = enemy.isZombie ? 0 : 1;

        onKilledZombie(type);
    }

    public void fireUnsuccessfulMiniGame(Vector2 swipeDirection) {

        if (onUnsuccessfulMiniGame == null) {
            return;
        }

        onUnsuccessfulMiniGame(swipeDirection);
    }

    public void fireSuccessefulMiniGame() {

        if (onSuccessefulMiniGame == null) {
            return;
        }

        onSuccessefulMiniGame();
    }

    #endregion

}
