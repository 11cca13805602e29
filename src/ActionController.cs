using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the timed actions of every scene. It lives on its own object that is kept across scenes,
/// steps each action once per frame and removes and deallocates it once it is done.
/// </summary>
public class ActionController : MonoBehaviour, IDealloc
{
    private static ActionController _instance;

    private List<Action> _actions = new List<Action>();
    private List<Action> _nonPausedActions = new List<Action>();
    private bool _isPaused;

    //--------------------------------------
    // GET/SET
    //--------------------------------------

    /// <summary>
    /// Created on first use, and again after its object was destroyed.
    /// </summary>
    public static ActionController instance
    {
        get
        {
            if (null == _instance)
            {
                GameObject controllerObject = new GameObject("ActionController");
                DontDestroyOnLoad(controllerObject);
                _instance = controllerObject.AddComponent<ActionController>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// While paused only the actions run with runNonPausedAction are stepped; the others wait.
    /// </summary>
    public bool isPaused
    {
        get { return _isPaused; }
        set { _isPaused = value; }
    }

    //--------------------------------------
    // PUBLIC METHODS
    //--------------------------------------

    public void dealloc()
    {
        removeActions(new List<Action>(_actions), false);
        removeActions(new List<Action>(_nonPausedActions), false);
        _isPaused = false;
    }

    public void runAction(Action action, GameObject target)
    {
        action.startWithTarget(target);
        _actions.Add(action);
    }

    public void runNonPausedAction(Action action, GameObject target)
    {
        action.startWithTarget(target);
        _nonPausedActions.Add(action);
    }

    public void runActionWithNoneTarget(Action action)
    {
        runAction(action, null);
    }

    public void stopAction(Action action)
    {
        removeAction(action, true);
    }

    /// <summary>
    /// The flag also stops the actions that keep running while paused.
    /// </summary>
    public void stopAllActions(bool isStopNonPausedActions)
    {
        removeActions(new List<Action>(_actions), true);
        if (!isStopNonPausedActions)
        {
            return;
        }
        removeActions(new List<Action>(_nonPausedActions), true);
    }

    public void stopAllActionsFromTarget(GameObject target)
    {
        removeActions(new List<Action>(getActionsByTarget(target)), true);
    }

    public void stopAllActionsFromTargetRecursively(GameObject target)
    {
        if (null == target)
        {
            return;
        }
        stopAllActionsFromTarget(target);
        foreach (Transform child in target.transform)
        {
            stopAllActionsFromTargetRecursively(child.gameObject);
        }
    }

    public Action[] getActionsByTarget(GameObject target)
    {
        List<Action> result = new List<Action>();
        // A missing object owns no actions, so the actions run without a target are never matched.
        if (null == target)
        {
            return result.ToArray();
        }
        foreach (Action action in _actions)
        {
            if (action.target == target)
            {
                result.Add(action);
            }
        }
        foreach (Action action in _nonPausedActions)
        {
            if (action.target == target)
            {
                result.Add(action);
            }
        }
        return result.ToArray();
    }

    public bool isExistActionsByTarget(GameObject target)
    {
        return getActionsByTarget(target).Length > 0;
    }

    //--------------------------------------
    // EVENTS
    //--------------------------------------

    void Update()
    {
        float dt = Time.deltaTime;
        if (!_isPaused)
        {
            stepActions(_actions, dt);
        }
        stepActions(_nonPausedActions, dt);
    }

    void OnDestroy()
    {
        dealloc();
        if (_instance == this)
        {
            _instance = null;
        }
    }

    //--------------------------------------
    // PRIVATE METHODS
    //--------------------------------------

    /// <summary>
    /// Steps a copy of the list, because an action may run or stop other actions while it steps.
    /// An action whose target object was destroyed is dropped without a step.
    /// </summary>
    private void stepActions(List<Action> actions, float dt)
    {
        foreach (Action action in actions.ToArray())
        {
            if (!actions.Contains(action))
            {
                continue;
            }
            if (isLostTarget(action))
            {
                removeAction(action, false);
                continue;
            }
            action.step(dt);
            if (!actions.Contains(action))
            {
                continue;
            }
            if (action.isDone())
            {
                removeAction(action, false);
            }
        }
    }

    private bool isLostTarget(Action action)
    {
        return !ReferenceEquals(action.target, null) && null == action.target;
    }

    private void removeActions(List<Action> actions, bool isStop)
    {
        foreach (Action action in actions)
        {
            removeAction(action, isStop);
        }
    }

    private void removeAction(Action action, bool isStop)
    {
        if (!_actions.Remove(action) && !_nonPausedActions.Remove(action))
        {
            return;
        }
        if (isStop)
        {
            action.stop();
        }
        action.dealloc();
    }
}
