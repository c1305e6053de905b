/*
 * Produces a random ingredient at a station after a search delay and hands it to the player. Start
 * begins a CountdownTimer; when it fires, Found picks a random definition and instantiates it at
 * the spawn point. GiveIngredient returns whatever is presented, possibly null if the search has
 * not finished, and restarts the search. The triggers register this spawner with the
 * IngredientHandler in range.
 */
using System;
using UnityEngine;

namespace ValsaTia
{
    public class IngredientSpawner : MonoBehaviour
    {
        [Header("Config")]
        [SerializeField]
        private GameIngredients _ingredients;

        [SerializeField]
        private float _searchDurationInSeconds = 1;

        [SerializeField]
        private string _ingredientReadyAudioClip;


        [Header("Dependencies")]
        [SerializeField]
        private CountdownTimer _timer;
        [SerializeField]
        private Ingredient _ingredientPrefab;
        [SerializeField]
        private Transform _spawnPosition;


        [Header("Debugging")]
        private bool _debugging;


        /// <summary>
        /// The ingredient waiting at the spawn point, or null while searching.
        /// </summary>
        private Ingredient _ingredient;

        private void OnEnable()
        {
            // Paired with the removal in OnDisable, so a disabled spawner receives no timer
            // callbacks.
            this._timer.OnTimeUp += this.Found;
        }

        private void OnDisable()
        {
            this._timer.OnTimeUp -= this.Found;
        }

        private void Start()
        {
            this.Search();
        }

        private void Update()
        {
            if (!this._debugging)
            {
                return;
            }

            if (Input.GetKeyDown(KeyCode.Space))
            {
                Destroy(this.GiveIngredient().gameObject);
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.TryGetComponent<IngredientHandler>(out IngredientHandler ingredientHandler))
            {
                ingredientHandler.NearbyIngredientSpawner = this;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.TryGetComponent<IngredientHandler>(out IngredientHandler ingredientHandler))
            {
                ingredientHandler.NearbyIngredientSpawner = null;
            }
        }

        public Ingredient GiveIngredient()
        {
            // Plays the pick-up sound and restarts the countdown even when nothing was ready, in
            // which case it returns null.
            Singleton<SoundEffectsPlayer>.Instance.Play("PickUp");

            Ingredient ingredient = this._ingredient;
            this._ingredient = null;

            this.Search();

            return ingredient;
        }

        private void Search()
        {
            this._timer.StartTimer(this._searchDurationInSeconds);
        }

        private void Found()
        {
            // The int overload of Random.Range excludes the maximum, so every index from 0 to
            // Count - 1 can be chosen.
            IngredientDefinition ingredient = this._ingredients.Ingredients[UnityEngine.Random.Range(0, this._ingredients.Ingredients.Count)];

            Singleton<SoundEffectsPlayer>.Instance.Play(this._ingredientReadyAudioClip);

            this.PresentIngredient(ingredient);
        }

        private void PresentIngredient(IngredientDefinition ingredientDefinition)
        {
            // Parented to the spawner until the IngredientHandler reparents it.
            this._ingredient = Instantiate(this._ingredientPrefab, this.transform);
            this._ingredient.Setup(ingredientDefinition);

            this._ingredient.transform.position = this._spawnPosition.position;

        }
    }
}
