// Stand-in for Unity's Material: a colour, a main texture and a shader; renderers copy it on first use.
namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Shader shader;

        // Instance id of the renderer whose own copy this is (0: a shared material).
        internal int ownerId;

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader != null ? shader.name : "";
        }

        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            shader = source.shader;
            name = source.name;
        }
    }
}
