// Stand-in for Unity's TextAsset: the text of a file under Resources.
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; } = "";

        public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
    }
}
