/*
 * Destroys a given GameObject, which need not be the target, at the moment the action starts, and
 * reports itself finished at once.
 */
using UnityEngine;

public class DestroyObjectAction : Action
{
    private GameObject _gameObject;

    public DestroyObjectAction(GameObject gameObject)
    {
        _gameObject = gameObject;
    }

    public override void dealloc()
    {
        _gameObject = null;
        base.dealloc();
    }

    public override void startWithTarget(GameObject target)
    {
        base.startWithTarget(target);
        _gameObject.transform.parent = null;
        Object.Destroy(_gameObject);
    }

    public override bool isDone()
    {
        return true;
    }
}
