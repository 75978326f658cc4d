// Stand-in for Unity's KeyCode (engine not rebuilt): the keys the scripts read.
namespace UnityEngine
{
    public enum KeyCode { Backspace = 8, Space = 32, Z = 122, UpArrow = 273, DownArrow = 274 }
}
