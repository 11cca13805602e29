/// <summary>
/// Timed achievement that also listens for wrestler damage. A damage event calls
/// closeAchivementForMatch, while the inherited time tracking can still call closeAchivement once
/// enough time has built up.
/// </summary>
[System.Serializable]
public class DamageWrestlerAchivement : TimeAchivement
{
    public DamageWrestlerAchivement(AchivementMetadata metadata) : base(metadata)
    {
    }

    public DamageWrestlerAchivement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) : base(info, ctxt)
    {
    }

    protected override void addListeners(AchivementsController controller)
    {
        // The base call keeps the inherited onTimeAction subscription, so the time check still
        // runs alongside the damage listener.
        base.addListeners(controller);
        controller.onDamageWrestler += onDamageWrestler;
    }

    protected override void removeListeners(AchivementsController controller)
    {
        // Mirrors addListeners so that both the time handler and the damage handler are detached.
        base.removeListeners(controller);
        controller.onDamageWrestler -= onDamageWrestler;
    }

    private void onDamageWrestler()
    {
        closeAchivementForMatch();
    }
}
