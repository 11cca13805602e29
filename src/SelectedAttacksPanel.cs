using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The combo queue on the HUD: while the combo slows time, each zombie the player taps queues the
/// selected attack here, one icon per slot in tap order. The queued attacks run when the combo
/// ends, each removing the first icon.
/// </summary>
public class SelectedAttacksPanel : BaseBehaviour
{
    /// <summary>
    /// One icon object per queue place; their count is the longest queue.
    /// </summary>
    public GameObject[] slots;

    private List<BaseAttack> _attacks = new List<BaseAttack>();

    override public void Start()
    {
        updateSlots();
        base.Start();
    }

    override public void dealloc()
    {
        _attacks.Clear();
        slots = null;
        base.dealloc();
    }

    public bool isExistSelectedAttack
    {
        get { return _attacks.Count > 0; }
    }

    /// <summary>
    /// Refused when the queue is full or the enemy is already dead.
    /// </summary>
    public bool addAttack(BaseAttack attack, UnitProxy enemy)
    {
        if (_attacks.Count >= slots.Length || null == enemy || enemy.isDied)
        {
            return false;
        }
        _attacks.Add(attack);
        updateSlots();
        return true;
    }

    public void removeAttack()
    {
        if (_attacks.Count == 0)
        {
            return;
        }
        _attacks.RemoveAt(0);
        updateSlots();
    }

    private void updateSlots()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            bool isUsed = i < _attacks.Count;
            GameObjectUtils.setActive(slots[i], isUsed);
            if (!isUsed)
            {
                continue;
            }
            SpriteUtils.setSpriteByName(slots[i], _attacks[i].buttonName);
        }
    }
}
