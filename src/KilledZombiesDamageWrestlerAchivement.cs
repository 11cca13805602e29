/// <summary>
/// Zombie-kill achievement that also closes for the current match whenever a wrestler takes damage.
/// The kill counting itself comes from KilledZombiesAchivement.
/// </summary>
[System.Serializable]
public class KilledZombiesDamageWrestlerAchivement : KilledZombiesAchivement
{
    public KilledZombiesDamageWrestlerAchivement(AchivementMetadata metadata) : base(metadata)
    {
    }

    public KilledZombiesDamageWrestlerAchivement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) : base(info, ctxt)
    {
    }

    protected override void addListeners(AchivementsController controller)
    {
        // The base subscriptions stay in place, and the damage handler is added on top of them.
        base.addListeners(controller);
        controller.onDamageWrestler += onDamageWrestler;
    }

    protected override void removeListeners(AchivementsController controller)
    {
        base.removeListeners(controller);
        controller.onDamageWrestler -= onDamageWrestler;
    }

    private void onDamageWrestler()
    {
        closeAchivementForMatch();
    }
}
