// Stand-in for Unity's SortingLayer (UnityEngine): the project's sorting layer table (Default, Bg, UI) with name/id look-ups.
namespace UnityEngine
{
    public struct SortingLayer
    {
        // The project's sorting layers in drawing order: the names the game's renderers use.
        private static readonly string[] Names = { "Default", "Bg", "UI" };

        /// <summary>Id of the named layer; 0 (Default) for an unknown name.</summary>
        public static int NameToID(string name)
        {
            for (int i = 0; i < Names.Length; i++)
            {
                if (Names[i] == name)
                {
                    return i;
                }
            }
            return 0;
        }

        public static string IDToName(int id)
        {
            return IsValid(id) ? Names[id] : "<unknown layer>";
        }

        public static bool IsValid(int id)
        {
            return id >= 0 && id < Names.Length;
        }
    }
}
