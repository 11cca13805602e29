/// <summary>
/// handleAttack sets speedK to 1, then returns false to keep waiting while a combo is being
/// selected or either unit is busy. Otherwise it removes one panel entry, attacks only if both
/// units live, and returns true.
/// </summary>
public class ComboAttackCommand : AttackCommand
{

	public ComboAttackCommand(BaseAttack attack, UnitProxy enemy) : base(attack, enemy)
	{
	}

	protected override bool handleAttack() {
		unit.speedK = 1;
		bool result;
		if (GameFacade.instance.isSelectedComboAttack) {
			result = false;
		}
		else if (enemy.isDied || unit.isDied) {
			GameFacade.instance.view.selectedAttacksPanel.removeAttack();
			result = true;
		}
		else if (enemy.isBusy || unit.isBusy) {
			result = false;
		}
		else {
			GameFacade.instance.view.selectedAttacksPanel.removeAttack();
			attack.comboAttack(enemy);
			result = true;
		}
		return result;
	}
}
