// Stand-in for UnityEngine's TextAsset (no engine on these machines): the text of a resource file.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text ?? ""; }

        public string text { get; }
        public override string ToString() => text;
    }
}
