// Stand-in for Unity's Font and FontStyle (UnityEngine): font assets are plain named objects.
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal = 0,
        Bold = 1,
        Italic = 2,
        BoldAndItalic = 3
    }

    public sealed class Font : Object
    {
        public Font() { }
    }
}
