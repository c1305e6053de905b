/*
 * Lets the player carry one ingredient or one burger and turns the J and K keys into actions on
 * whatever station is in range. Spawners, builders and orders set the Nearby properties from their
 * trigger callbacks. Update tests its branches in order and runs only the first that matches: J
 * picks up, places or delivers, K throws away what is held, and a key press matching no branch
 * plays "Bad".
 */
using UnityEngine;

namespace ValsaTia
{
    public class IngredientHandler : MonoBehaviour
    {
        public IngredientSpawner NearbyIngredientSpawner { get; set; }
        public BurgerBuilder NearbyBurgerBuilder { get; set; }

        public Order NearbyOrder { get; set; }

        [SerializeField]
        private Transform _ingredientHoldPosition;

        [SerializeField]
        private Transform _burgerHoldPosition;

        /// <summary>
        /// Unity's null check treats destroyed objects as null, so these read as empty once a
        /// builder or order destroys what they point to.
        /// </summary>
        private Ingredient _ingredient;
        private Burger _burger;

        private void Update()
        {
            if (Input.GetKeyDown(KeyCode.J) && this.NearbyIngredientSpawner && !this._ingredient)
            {
                // May return null when the spawner has nothing ready; the hands then stay empty.
                this._ingredient = this.NearbyIngredientSpawner.GiveIngredient();

                if (this._ingredient != null)
                {
                    this._ingredient.transform.parent = this.transform;
                    this._ingredient.transform.position = this._ingredientHoldPosition.position;
                }
            }
            else if (Input.GetKeyDown(KeyCode.J) && this.NearbyBurgerBuilder && this._ingredient)
            {
                // Not cleared here: on success the builder destroys the ingredient, and on
                // rejection it stays held.
                this.NearbyBurgerBuilder.PlaceIngredient(this._ingredient);
            }
            else if (Input.GetKeyDown(KeyCode.J) && this.NearbyBurgerBuilder && !this._ingredient && !this._burger)
            {
                this._burger = this.NearbyBurgerBuilder.GiveBurger();

                if (this._burger != null)
                {
                    this._burger.transform.SetParent(this.transform);
                    this._burger.transform.position = this._burgerHoldPosition.position;
                }
            }
            else if (Input.GetKeyDown(KeyCode.J) && this.NearbyOrder && this._burger)
            {
                bool success = this.NearbyOrder.TakeBurger(this._burger);

                if (success)
                {
                    // On a failed hand-in the burger stays held.
                    this._burger = null;
                }
            }
            else if (Input.GetKeyDown(KeyCode.K) && this._ingredient)
            {
                // K throws away a held ingredient before a held burger.
                Destroy(this._ingredient.gameObject);
                this._ingredient = null;
            }
            else if (Input.GetKeyDown(KeyCode.K) && this._burger)
            {
                Destroy(this._burger.gameObject);
                this._burger = null;
            }
            else if (Input.GetKeyDown(KeyCode.J) || Input.GetKeyDown(KeyCode.K))
            {
                // Either key with no applicable action plays the error sound.
                Singleton<SoundEffectsPlayer>.Instance.Play("Bad");
            }
        }
    }
}
