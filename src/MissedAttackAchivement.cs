/// <summary>
/// Achievement that closes on the first missed attack, with no counting or conditions. It is
/// attached and detached through the shared listener hooks.
/// </summary>
[System.Serializable]
public class MissedAttackAchivement : BaseAchivement
{
    public MissedAttackAchivement(AchivementMetadata metadata) : base(metadata)
    {
    }

    public MissedAttackAchivement(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext ctxt) : base(info, ctxt)
    {
    }

    protected override void addListeners(AchivementsController controller)
    {
        controller.onMissAction += onMissAction;
    }

    protected override void removeListeners(AchivementsController controller)
    {
        controller.onMissAction -= onMissAction;
    }

    private void onMissAction()
    {
        closeAchivement();
    }
}
