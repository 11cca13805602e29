/// <summary>
/// Waits for a set time by summing dt, then calls update(1) on every step from the one that reaches
/// that time.
/// </summary>
public class TimeAction : Action
{
    protected float _time;
    protected float _currentTime;

    public TimeAction(float time)
    {
        _time = time;
        _currentTime = 0;
    }

    public override bool isDone()
    {
        return _currentTime >= _time;
    }

    public override void step(float dt)
    {
        _currentTime += dt;
        if (_currentTime < _time)
        {
            return;
        }
        update(1);
    }
}
