/*
 * Runtime ingredient object; Setup stores its definition and copies the definition's sprite and
 * colour onto the renderer.
 */
using UnityEngine;

namespace ValsaTia
{
    public class Ingredient : MonoBehaviour
    {
        public IngredientDefinition IngredientDefinition { get; private set; }


        [SerializeField]
        private SpriteRenderer _spriteRenderer;


        public void Setup(IngredientDefinition definition)
        {
            this.IngredientDefinition = definition;

            this._spriteRenderer.sprite = definition.Sprite;
            this._spriteRenderer.color = definition.Color.Color;
        }

    }
}
