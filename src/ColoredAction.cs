/*
 * Tints a target toward a given color and back to its starting color over the duration.
 */
using UnityEngine;

public class ColoredAction : ActionInterval
{
    private Color _colorOffset;
    private Color _originalColor;

    public ColoredAction(float duration, Color color)
        : base(duration)
    {
        _colorOffset = color;
    }

    public override void startWithTarget(UnityEngine.GameObject target)
    {
        _originalColor = GameObjectUtils.getColor(target);
        _colorOffset = _colorOffset - _originalColor;
        base.startWithTarget(target);
    }

    public override void update(float time)
    {
        // sin(time·π) is 0 at both ends and 1 at progress 0.5, so the color peaks halfway and ends
        // back at the original.
        GameObjectUtils.setColor(_target, _originalColor + (Mathf.Sin(time * Mathf.PI) * _colorOffset));
        base.update(time);
    }
}
