/*
 * Runs actions one after another on its own target. step starts the first action if needed and
 * steps it; isDone deallocates and drops the first action once it reports done. The sequence
 * advances only through isDone, so step and isDone calls must alternate.
 */
using System.Collections.Generic;

public class Sequence : Action
{
    protected List<Action> _actions;

    public Sequence(params Action[] actions)
    {
        _actions = new List<Action>();
        foreach (Action action in actions)
        {
            _actions.Add(action);
        }
    }

    public List<Action> actions
    {
        get { return _actions; }
    }

    public override void dealloc()
    {
        if (null != _actions)
        {
            foreach (Action action in _actions)
            {
                action.dealloc();
            }
            _actions.Clear();
            _actions = null;
        }
        base.dealloc();
    }

    /// <summary>
    /// The copy holds the same action objects, not copies of them, so running or deallocating one
    /// sequence affects the other.
    /// </summary>
    public Sequence clone()
    {
        List<Action> actions = new List<Action>();
        foreach (Action action in _actions)
        {
            actions.Add(action);
        }
        return new Sequence(actions.ToArray());
    }

    public void insertAction(int index, Action action)
    {
        _actions.Insert(index, action);
    }

    public override bool isDone()
    {
        if (_actions == null || _actions.Count == 0)
        {
            return true;
        }
        Action currentAction = _actions[0];
        if (currentAction.isDone())
        {
            currentAction.dealloc();
            _actions.RemoveAt(0);
        }
        // At most one action is removed per call, so an instant action that follows a finished one
        // needs another isDone call before it is cleared.
        return _actions.Count == 0;
    }

    public override void step(float dt)
    {
        if (_actions.Count == 0)
        {
            return;
        }
        Action currentAction = _actions[0];
        if (!currentAction.isStarted)
        {
            currentAction.startWithTarget(_target);
        }
        currentAction.step(dt);
    }
}
