/*
 * Asset that describes one ingredient: a shared colour asset, a sprite, and whether it is the top
 * bun, which BurgerBuilder accepts only as the last piece.
 */
using UnityEngine;

namespace ValsaTia
{
    [CreateAssetMenu(fileName = "New ingredient", menuName = "ValsaTia/Ingredient")]
    public class IngredientDefinition : ScriptableObject
    {
        [SerializeField]
        private ColorDefinition _color;

        [SerializeField]
        private Sprite _sprite;

        [SerializeField]
        private bool _isTopBun;

        public ColorDefinition Color => this._color;
        public Sprite Sprite => this._sprite;

        public bool IsTopBun => this._isTopBun;
    }
}
