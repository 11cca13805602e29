using UnityEngine;

/// <summary>
/// Receiver of a tap: TouchController sends "onTouch" with the tapped point in world space.
/// </summary>
public interface ITouch
{
    void onTouch(Vector3 location);
}
