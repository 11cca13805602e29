/*
 * A component with no behaviour; Init and the constructor are empty.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    public BackgroundController()
    {
    }

    public void Init()
    {

    }
}
