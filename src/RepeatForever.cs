/// <summary>
/// Never reports done, so a Sequence never moves past it.
/// </summary>
public class RepeatForever : Action
{
    public RepeatForever()
    {

    }

    public override bool isDone()
    {
        return false;
    }
}
