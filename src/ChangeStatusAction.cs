/// <summary>
/// Waits time, sets the unit's status, then waits timeAfter before it finishes.
/// </summary>
public class ChangeStatusAction : Action
{
    private UnitProxy _unit;
    private UnitStatus _status;
    private float _time;
    private float _timeAfter;
    private float _currentTime;
    private bool _isChanged;

    public ChangeStatusAction(float time, UnitProxy unit, UnitStatus status, float timeAfter = 0)
    {
        _time = time;
        _unit = unit;
        _status = status;
        _timeAfter = timeAfter;
        _currentTime = 0;
        _isChanged = false;
    }

    public override void dealloc()
    {
        _unit = null;
        base.dealloc();
    }

    public override void step(float dt)
    {
        _currentTime += dt;
        if (_isChanged || _currentTime < _time)
        {
            return;
        }
        _isChanged = true;
        _unit.status = _status;
        // Back to idle is back on the ground: a jump or a throw ends here.
        if (UnitStatus.kIdle == _status)
        {
            _unit.isFlying = false;
        }
    }

    public override bool isDone()
    {
        return _isChanged && _currentTime >= _time + _timeAfter;
    }
}
