// Stand-in for Unity's ParticleSystem: holds its settings; no particles are made.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public float gravityModifier;
        public float startLifetime = 5f;
    }
}
