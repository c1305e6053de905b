/*
 * Asset that holds the ingredient definitions an IngredientSpawner picks from at random; the list
 * must not be empty.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValsaTia
{
    [CreateAssetMenu(fileName = "New game ingredients", menuName = "ValsaTia/Config/Game ingredients")]
    public class GameIngredients : ScriptableObject
    {
        [SerializeField]
        private List<IngredientDefinition> _ingredients;

        public List<IngredientDefinition> Ingredients => this._ingredients;
    }
}
