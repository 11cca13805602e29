// Stand-in for the Rope2 rope plug-in: a rope hung between two ends, rebuilt as evenly spaced joints.
using UnityEngine;

public class Rope2 : MonoBehaviour
{
    public Transform ropeStart;
    public Transform ropeEnd;
    public int segments = 10;
    Vector3[] _joints = new Vector3[0];

    // The joint positions of the last build, from start to end.
    public Vector3[] joints
    {
        get { return _joints; }
    }

    public void RebuildRope()
    {
        Vector3 from = ropeStart != null ? ropeStart.position : transform.position;
        Vector3 to = ropeEnd != null ? ropeEnd.position : transform.position;
        int count = Mathf.Max(1, segments);
        _joints = new Vector3[count + 1];
        for (int i = 0; i <= count; i++) _joints[i] = Vector3.Lerp(from, to, (float)i / count);
    }
}
