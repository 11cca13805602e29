// Stand-in for Unity's RaycastHit: what a ray or line cast hit.
namespace UnityEngine
{
    public struct RaycastHit
    {
        private Vector3 _point;
        private float _distance;
        private Collider _collider;

        public RaycastHit(Collider collider, Vector3 point, float distance) { _collider = collider; _point = point; _distance = distance; }

        public Vector3 point { get { return _point; } set { _point = value; } }
        public float distance { get { return _distance; } set { _distance = value; } }
        public Collider collider { get { return _collider; } }
        /// <summary>
        /// This gives the collider's own transform even when a Rigidbody is attached. Unity gives
        /// the rigidbody's transform in that case.
        /// </summary>
        public Transform transform { get { return _collider != null ? _collider.transform : null; } }
        public Rigidbody rigidbody { get { return _collider != null ? _collider.GetComponent<Rigidbody>() : null; } }
    }
}
