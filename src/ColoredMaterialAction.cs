/*
 * Pulses a material's color from a passed original color toward another and back on a half sine of
 * progress, restoring the original color on stop or dealloc.
 */
using UnityEngine;

public class ColoredMaterialAction : ActionInterval
{
    private Color _colorOffset;
    private Color _originalColor;
    private Material _material;


    public ColoredMaterialAction(float duration, Color originalColor, Color color, Material material)
        : base(duration)
    {
        _material = material;
        _originalColor = originalColor;
        _colorOffset = color - originalColor;

    }

    public override void dealloc()
    {
        _material.color = _originalColor;
        _material = null;
        base.dealloc();
    }

    public override void stop()
    {
        _material.color = _originalColor;
        base.stop();
    }

    public override void startWithTarget(UnityEngine.GameObject target)
    {
        base.startWithTarget(target);
    }

    public override void update(float time)
    {
        // At progress 0.5 the color reaches the given color; at 0 and 1 it is the original.
        _material.color = _originalColor + (Mathf.Sin(time * Mathf.PI) * _colorOffset);
        base.update(time);
    }
}
