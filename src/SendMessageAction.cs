/*
 * Calls a named public method on a given object by reflection when the action starts, passing the
 * stored arguments, and finishes at once.
 */
using System.Reflection;
using UnityEngine;

public class SendMessageAction : Action
{
    private object _delegate;
    private string _message;
    private object[] _messageParams;

    public SendMessageAction(object delegateMessage, string message, params object[] messageParams)
    {
        _delegate = delegateMessage;
        _message = message;
        _messageParams = messageParams;
    }

    public override void dealloc()
    {
        _messageParams = null;
        _delegate = null;
        _message = null;
        base.dealloc();
    }

    public override void startWithTarget(GameObject target)
    {
        base.startWithTarget(target);

        // GetMethod(string) finds public methods by name only, so an overloaded name makes it
        // throw AmbiguousMatchException.
        MethodInfo methodInfo = _delegate.GetType().GetMethod(_message);
        methodInfo.Invoke(_delegate, _messageParams);
    }

    public override bool isDone()
    {
        return true;
    }
}
