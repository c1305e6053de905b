// Stand-in for TextMesh Pro, not the real package: the text label that the game's scripts set.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text;
    }
}
