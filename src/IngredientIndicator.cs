/*
 * Tints a sprite with a colour definition so an order can show each colour it requests.
 */
using UnityEngine;

namespace ValsaTia
{
    public class IngredientIndicator : MonoBehaviour
    {
        [SerializeField]
        private SpriteRenderer _spriteRenderer;

        public void Setup(ColorDefinition color)
        {
            this._spriteRenderer.color = color.Color;
        }

    }
}
