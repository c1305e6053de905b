/*
 * Keeps the ordered list of ingredient definitions that make up one burger and draws it as a
 * vertical stack of sprites. AddIngredient records the definition of an incoming ingredient,
 * destroys that object, and then rebuilds every child under the stack transform from the list. The
 * debug key feeds the same method with a fresh prefab instance, so both paths end in the same
 * redraw.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValsaTia
{
    public class Burger : MonoBehaviour
    {
        [Header("Config")]
        [SerializeField]
        private float _stackingYOffset = 0.66f;

        [Header("Dependencies")]
        [SerializeField]
        private Ingredient _ingredientPrefab;
        [SerializeField]
        private Transform _stack;
        [SerializeField]
        private Transform _stackOrigin;

        [Header("Debugging")]
        [SerializeField]
        private IngredientDefinition _debugIngredient;

        [Header("Internal")]
        [SerializeField]
        private List<IngredientDefinition> _ingredientDefinitions;

        public List<IngredientDefinition> IngredientDefinitions => this._ingredientDefinitions;


        private void Update()
        {
            // The debug path runs only when a debug ingredient is assigned.
            if (!_debugIngredient)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Return))
            {
                Ingredient ingredient = Instantiate(this._ingredientPrefab);
                ingredient.Setup(this._debugIngredient);

                // Hidden at once because AddIngredient destroys it anyway; only its definition is
                // kept.
                ingredient.gameObject.SetActive(false);
                AddIngredient(ingredient);
            }
        }

        public void AddIngredient(Ingredient ingredient)
        {
            this._ingredientDefinitions.Add(ingredient.IngredientDefinition);

            // Only the definition survives, so the caller's reference to this ingredient reads as
            // null once it is destroyed.
            Destroy(ingredient.gameObject);

            UpdateUI();
        }


        private void UpdateUI()
        {
            // Full rebuild: old sprites are removed before the whole list is drawn again.
            foreach (Transform child in this._stack)
            {
                Destroy(child.gameObject);
            }

            for (int i = 0; i < this._ingredientDefinitions.Count; i++)
            {
                Ingredient ingredient = Instantiate(this._ingredientPrefab, this._stack);
                ingredient.Setup(this._ingredientDefinitions[i]);

                // Example: with offset 0.66, the third ingredient (i = 2) sits 1.32 above the
                // origin's y, at the same x and z.
                ingredient.transform.position = new Vector3(_stackOrigin.transform.position.x, _stackOrigin.transform.position.y + i * this._stackingYOffset, _stackOrigin.transform.position.z);
            }
        }
    }
}
