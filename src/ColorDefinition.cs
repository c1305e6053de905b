/*
 * Asset that wraps one Color so ingredients and orders can share and compare the same colour
 * reference.
 */
using UnityEngine;

namespace ValsaTia
{
    [CreateAssetMenu(fileName = "New color", menuName = "ValsaTia/Color")]
    public class ColorDefinition : ScriptableObject
    {
        [SerializeField]
        private Color _color;

        public Color Color => this._color;
    }
}
