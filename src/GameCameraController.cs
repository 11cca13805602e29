using UnityEngine;

/// <summary>
/// Placeholder camera component with no behaviour.
/// </summary>
[AddComponentMenu("MG Core/Camera/Controller")]

public class GameCameraController : MonoBehaviour
{
    public GameCameraController()
    {

    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
