/*
 * Asset that holds the colour definitions from which each Order draws its random requests.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValsaTia
{
    [CreateAssetMenu(fileName = "New game colors", menuName = "ValsaTia/Config/Game colours")]
    public class GameColors : ScriptableObject
    {
        [SerializeField]
        private List<ColorDefinition> _colors;

        public List<ColorDefinition> Colors => this._colors;
    }
}
