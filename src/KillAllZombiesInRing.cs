/// <summary>
/// Counts zombie kills since the most recent attack action. When the kill-all-zombies-in-ring event
/// fires, the achievement closes only if that count has reached _metadata.time.
/// </summary>
[System.Serializable]
public class KillAllZombiesInRing : BaseAchivement
{

    /// <summary>
    /// Reset to zero on every attack action and incremented once per killed zombie.
    /// </summary>
    private int _countZombies;

    public KillAllZombiesInRing(AchivementMetadata metadata) : base(metadata)
    {
    }

    public KillAllZombiesInRing(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) : base(info, ctxt)
    {
    }

    protected override void addListeners(AchivementsController controller)
    {
        controller.onAttackAction += onAttackAction;
        controller.onKilledZombie += onKilledZombie;
        controller.onKillAllZombiesInRingAction += onKillAllZombiesInRingAction;
    }

    protected override void removeListeners(AchivementsController controller)
    {
        controller.onAttackAction -= onAttackAction;
        controller.onKilledZombie -= onKilledZombie;
        controller.onKillAllZombiesInRingAction -= onKillAllZombiesInRingAction;
    }

    /// <summary>
    /// The index argument is ignored, and any attack starts the count again from zero.
    /// </summary>
    private void onAttackAction(int index)
    {
        _countZombies = 0;
    }

    private void onKilledZombie(int type)
    {
        _countZombies++;
    }

    private void onKillAllZombiesInRingAction()
    {
        // _metadata.time is used here as the required kill count. With time 5, four kills return
        // early and five kills close the achievement.
        if (_countZombies < _metadata.time)
        {
            return;
        }
        closeAchivement();
    }
}
