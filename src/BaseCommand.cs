/// <summary>
/// Base for unit commands. It holds the unit and a done flag that handle returns and subclasses
/// set.
/// </summary>
public class BaseCommand : IDealloc
{
    private UnitProxy _unit;
    protected bool _isDone;

    public BaseCommand()
    {
        _isDone = false;
    }

    public virtual void dealloc()
    {
        _unit.dealloc();
        _unit = null;
    }

    public virtual bool handle()
    {
        return _isDone;
    }

    public virtual UnitProxy unit { get { return _unit; } set { _unit = value; } }
}
