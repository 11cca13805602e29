/// <summary>
/// What a unit is doing; UnitProxy plays the matching animation when it changes.
/// </summary>
public enum UnitStatus
{
    kNone,
    kIdle,
    kMove,
    kRuning,
    kAttack,
    kAttacked,
    kFall,
    kStandUp,
    kDie,
    kAnimated
}
