using UnityEngine;

/// <summary>
/// The HUD panel where the player picks an attack. The player's attacks are shown in sets of four
/// buttons; the switch button moves to the next set. Rope attack buttons appear on the side where
/// the player stands close to the ropes. Buttons are tk2dButtons on child objects that send their
/// click messages to this panel; each attack button shows the attack's icon, a lock in the lite
/// version and a cover that shrinks while the attack recharges.
/// </summary>
public class AttackPanelController : BaseBehaviour
{
    private const int kCountAttacksInSet = 4;
    private const float kNearRopesDistance = 0.4f;

    /// <summary>
    /// One button per player attack, in attack index order.
    /// </summary>
    public GameObject[] attackButtons;

    /// <summary>
    /// Left ropes: clothesline, turnbuckle; right ropes: clothesline, turnbuckle.
    /// </summary>
    public GameObject[] ropeButtons;

    public GameObject switchAttackButton;

    private int _currentSet;
    private bool _isHidedButtons;
    private int _shownSelectedAttackIndex = -1;
    private int _shownSelectedRopeAttackIndex = -1;

    //--------------------------------------
    //DESTROY
    //--------------------------------------

    override public void dealloc()
    {
        attackButtons = null;
        ropeButtons = null;
        switchAttackButton = null;
        base.dealloc();
    }

    //--------------------------------------
    //PUBLIC
    //--------------------------------------

    /// <summary>
    /// Shows the buttons again for a new player, on the set that holds the selected attack.
    /// </summary>
    public void reset()
    {
        _isHidedButtons = false;
        int selectedAttackIndex = player.selectedAttackIndex;
        _currentSet = selectedAttackIndex < 0 ? 0 : selectedAttackIndex / kCountAttacksInSet;
        GameObjectUtils.setActive(switchAttackButton, countSets > 1);
        for (int i = 0; i < attackButtons.Length; i++)
        {
            if (i >= player.attacks.Count)
            {
                continue;
            }
            SpriteUtils.setSpriteByName(GameObjectUtils.recursiveChildByName(attackButtons[i], "icon", true), player.attacks[i].buttonName);
        }
        updatePositions();
        updateBehavioursForAttackButtons();
        updateRopeButtons();
        updateSelectedButtons();
    }

    /// <summary>
    /// Game over: no button is shown until the next reset.
    /// </summary>
    public void hideButtons()
    {
        _isHidedButtons = true;
        GameObjectUtils.setActiveRecursevly(attackButtons, false);
        GameObjectUtils.setActiveRecursevly(ropeButtons, false);
        GameObjectUtils.setActive(switchAttackButton, false);
    }

    /// <summary>
    /// Lays the buttons out on the screen: the switch button in the bottom right corner with the
    /// attack slots in a row left of it, rope buttons at the left and right edges.
    /// </summary>
    public void updatePositions()
    {
        float scale = 1 + GameFactory.buttonScaleOffset;
        for (int i = 0; i < attackButtons.Length; i++)
        {
            placeButton(attackButtons[i], 1 - (0.06f + (kCountAttacksInSet - i % kCountAttacksInSet) * 0.1f) * scale, 0.1f * scale, scale);
        }
        placeButton(switchAttackButton, 1 - 0.06f * scale, 0.1f * scale, scale);
        for (int i = 0; i < ropeButtons.Length; i++)
        {
            float xPercent = i < 2 ? 0.08f * scale : 1 - 0.08f * scale;
            placeButton(ropeButtons[i], xPercent, 0.45f - (i % 2) * 0.15f * scale, scale);
        }
    }

    public override void updateBehaviour()
    {
        updateBehavioursForRespawn();
        updateRopeButtons();
        updateComboAttack();
        if (player.selectedAttackIndex != _shownSelectedAttackIndex || player.selectedRopeAttackIndex != _shownSelectedRopeAttackIndex)
        {
            updateSelectedButtons();
        }
    }

    /// <summary>
    /// Recharges the player's attacks and shrinks each button's cover with the recharge.
    /// </summary>
    public void updateBehavioursForRespawn()
    {
        for (int i = 0; i < player.attacks.Count; i++)
        {
            BaseAttack attack = player.attacks[i];
            attack.updateRespawn();
            if (i >= attackButtons.Length)
            {
                continue;
            }
            GameObject cover = GameObjectUtils.recursiveChildByName(attackButtons[i], "respawn", true);
            if (null == cover)
            {
                continue;
            }
            GameObjectUtils.setYScale(cover, 1 - Mathf.Clamp01(attack.respawnFactor));
        }
    }

    /// <summary>
    /// Shows the buttons of the current set that have an attack, each with its lock.
    /// </summary>
    public void updateBehavioursForAttackButtons()
    {
        for (int i = 0; i < attackButtons.Length; i++)
        {
            bool isShowed = !_isHidedButtons && i < player.attacks.Count && i / kCountAttacksInSet == _currentSet;
            GameObjectUtils.setActive(attackButtons[i], isShowed);
            if (!isShowed)
            {
                continue;
            }
            GameObjectUtils.setActive(GameObjectUtils.recursiveChildByName(attackButtons[i], "lock", true), player.attacks[i].isLocked);
        }
    }

    /// <summary>
    /// Keeps the attack buttons on the current set each frame, even while the match skips this
    /// panel's update: the mini-game hides the attack and switch buttons for its round and hands
    /// them all back at its end, and from that frame on only the current set shows again, with the
    /// locks of locked attacks.
    /// </summary>
    void LateUpdate()
    {
        if (switchAttackButton.activeSelf)
        {
            updateBehavioursForAttackButtons();
        }
    }

    /// <summary>
    /// Returns true when the combo attack's button is on screen and the combo is charged.
    /// </summary>
    public bool updateComboAttack()
    {
        foreach (BaseAttack attack in player.attacks)
        {
            if (!(attack is ComboAttack) || attack.index >= attackButtons.Length)
            {
                continue;
            }
            return attackButtons[attack.index].activeSelf && !attack.isLocked && attack.respawnFactor >= 1;
        }
        return false;
    }

    /// <summary>
    /// Marks the selected attack and rope attack buttons.
    /// </summary>
    public void updateSelectedButtons()
    {
        _shownSelectedAttackIndex = player.selectedAttackIndex;
        _shownSelectedRopeAttackIndex = player.selectedRopeAttackIndex;
        for (int i = 0; i < attackButtons.Length; i++)
        {
            setButtonSelected(attackButtons[i], i == _shownSelectedAttackIndex);
        }
        for (int i = 0; i < ropeButtons.Length; i++)
        {
            setButtonSelected(ropeButtons[i], i % 2 == _shownSelectedRopeAttackIndex);
        }
    }

    //--------------------------------------
    //EVENTS
    //--------------------------------------

    public void onAttackButton1Click()
    {
        onTapOnAttack(0);
    }

    public void onAttackButton2Click()
    {
        onTapOnAttack(1);
    }

    public void onAttackButton3Click()
    {
        onTapOnAttack(2);
    }

    public void onAttackButton4Click()
    {
        onTapOnAttack(3);
    }

    public void onRopeClotheslineClick()
    {
        onTapOnRopeAttack(0);
    }

    public void onRopeTurnbuckleClick()
    {
        onTapOnRopeAttack(1);
    }

    public void onSwitchAttackClick()
    {
        if (_isHidedButtons)
        {
            return;
        }
        _currentSet = (_currentSet + 1) % countSets;
        GameFacade.instance.tutorialController.onTapOnSwitchAttack();
        updateBehavioursForAttackButtons();
    }

    //--------------------------------------
    //PRIVATE
    //--------------------------------------

    private UnitProxy player
    {
        get { return GameFacade.instance.player; }
    }

    private int countSets
    {
        get { return Mathf.Max(1, (Mathf.Min(attackButtons.Length, player.attacks.Count) + kCountAttacksInSet - 1) / kCountAttacksInSet); }
    }

    /// <summary>
    /// An immediate attack runs at once; any other attack becomes the selected one, or is
    /// unselected when it already was, and strikes the next zombie the player taps.
    /// </summary>
    private void onTapOnAttack(int slot)
    {
        int index = _currentSet * kCountAttacksInSet + slot;
        if (_isHidedButtons || index >= player.attacks.Count)
        {
            return;
        }
        BaseAttack attack = player.attacks[index];
        if (attack.isLocked)
        {
            showFullVersionMessage();
            return;
        }
        if (!GameFacade.instance.tutorialController.onTapOnAttack(attack))
        {
            return;
        }
        if (attack is ImmediatelyAttack)
        {
            if (attack.attack(null))
            {
                GameFacade.instance.achivementsController.fireAttackAction(attack);
            }
            return;
        }
        player.selectedAttackIndex = player.selectedAttackIndex == index ? -1 : index;
        player.selectedRopeAttackIndex = -1;
        updateSelectedButtons();
    }

    private void onTapOnRopeAttack(int index)
    {
        if (_isHidedButtons || index >= player.ropeAttacks.Count)
        {
            return;
        }
        BaseAttack attack = player.ropeAttacks[index];
        if (attack.isLocked)
        {
            showFullVersionMessage();
            return;
        }
        if (!GameFacade.instance.tutorialController.onTapOnAttack(attack))
        {
            return;
        }
        player.selectedRopeAttackIndex = player.selectedRopeAttackIndex == index ? -1 : index;
        updateSelectedButtons();
    }

    /// <summary>
    /// The alert's OK opens the store page (GameController.alertButtonClickedEvent).
    /// </summary>
    private void showFullVersionMessage()
    {
        GameFacade.showMessage(string.Empty, "Available only in full version. Would you like to buy it now?", GameConstants.BUTTONS_OK_CANCEL);
    }

    /// <summary>
    /// Rope buttons show on the side whose ropes the player stands close to.
    /// </summary>
    private void updateRopeButtons()
    {
        Vector3 position = player.position;
        Vector4 ringBorders = GameFacade.instance.ringBordersByUnitPosition(position);
        bool isNearLeftRopes = !player.isDied && Mathf.Abs(position.x - ringBorders.x) < kNearRopesDistance;
        bool isNearRightRopes = !player.isDied && Mathf.Abs(position.x - ringBorders.z) < kNearRopesDistance;
        for (int i = 0; i < ropeButtons.Length; i++)
        {
            bool isNearRopes = i < 2 ? isNearLeftRopes : isNearRightRopes;
            GameObjectUtils.setActive(ropeButtons[i], !_isHidedButtons && isNearRopes && i % 2 < player.ropeAttacks.Count);
        }
    }

    private void setButtonSelected(GameObject button, bool isSelected)
    {
        SpriteUtils.setBtnSpriteByName(button, isSelected ? GameConstants.kButtonSelectedName : GameConstants.kButtonNonSelectedName);
    }

    private void placeButton(GameObject button, float xPercent, float yPercent, float scale)
    {
        if (null == button)
        {
            return;
        }
        GameObjectUtils.updatePositionByObject(button.transform, xPercent, yPercent);
        GameObjectUtils.setScale(button, scale);
    }
}
