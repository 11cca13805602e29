using UnityEngine;

/// <summary>
/// Flashes the screen white: the view's flash overlay fades in and out again over the duration.
/// An intensity above 1 keeps the overlay fully white for longer around the middle.
/// </summary>
public class CameraFlashAction : ActionInterval
{
    private float _intensity;

    public CameraFlashAction(float duration, float intensity)
        : base(duration)
    {
        _intensity = intensity;
    }

    public override void startWithTarget(GameObject target)
    {
        base.startWithTarget(target);
        setFlash(0, true);
    }

    public override void update(float time)
    {
        if (time >= 1)
        {
            setFlash(0, false);
            return;
        }
        setFlash(Mathf.Clamp01(_intensity * Mathf.Sin(time * Mathf.PI)), true);
    }

    /// <summary>
    /// A flash stopped halfway is hidden at once.
    /// </summary>
    public override void stop()
    {
        setFlash(0, false);
        base.stop();
    }

    private void setFlash(float alpha, bool isShowed)
    {
        GameObject flashEffect = GameFacade.instance.view.flashCameraEffect;
        if (null == flashEffect)
        {
            return;
        }
        GameObjectUtils.setAlpha(flashEffect, alpha);
        GameObjectUtils.setActive(flashEffect, isShowed);
    }
}
