/*
 * Runs the station where a burger is built, as a state machine of Start, Building and Complete.
 * Entering Start instantiates a fresh Burger, PlaceIngredient accepts up to _validIngredientCount
 * fillings and then a top bun to reach Complete, and GiveBurger hands out the finished burger and
 * starts a new one. The trigger callbacks register this builder with the IngredientHandler in
 * range, and that handler makes these calls.
 */
using UnityEngine;
namespace ValsaTia
{
    public class BurgerBuilder : MonoBehaviour
    {
        [Header("Config")]
        [SerializeField]
        private int _validIngredientCount = 3;

        [Header("Dependencies")]
        [SerializeField]
        private Burger _burgerPrefab;
        [SerializeField]
        private Transform _burgerPosition;

        private enum State
        {
            Start,
            Building,
            Complete
        }

        private State _state;

        /// <summary>
        /// The burger being built, owned here until GiveBurger passes it on.
        /// </summary>
        private Burger _burger;

        private void Awake()
        {
            this.EnterStartState();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.TryGetComponent<IngredientHandler>(out IngredientHandler ingredientHandler))
            {
                ingredientHandler.NearbyBurgerBuilder = this;

            }
        }

        /// <summary>
        /// Unregisters from the handler that leaves.
        /// </summary>
        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.TryGetComponent<IngredientHandler>(out IngredientHandler ingredientHandler))
            {
                ingredientHandler.NearbyBurgerBuilder = null;
            }
        }


        public void PlaceIngredient(Ingredient ingredient)
        {
            switch (this._state)
            {
                case State.Start:
                    // Start accepts only fillings, so a top bun on an empty burger plays "Bad";
                    // the first filling moves to Building.
                    if (ingredient.IngredientDefinition.IsTopBun == false
                        && this._burger.IngredientDefinitions.Count < this._validIngredientCount)
                    {
                        // AddIngredient destroys the held ingredient's object, so the handler's
                        // reference reads as empty afterwards; a rejected ingredient stays in the
                        // player's hand.
                        this._burger.AddIngredient(ingredient);

                        Singleton<SoundEffectsPlayer>.Instance.Play("PutDown");

                        this._state = State.Building;
                    }
                    else
                    {
                        Singleton<SoundEffectsPlayer>.Instance.Play("Bad");
                    }

                    break;
                case State.Building:
                    if (ingredient.IngredientDefinition.IsTopBun == false
                        && this._burger.IngredientDefinitions.Count < this._validIngredientCount)
                    {
                        this._burger.AddIngredient(ingredient);

                        Singleton<SoundEffectsPlayer>.Instance.Play("PutDown");

                        this._state = State.Building;
                    }
                    else if (ingredient.IngredientDefinition.IsTopBun == true
                        && this._burger.IngredientDefinitions.Count == this._validIngredientCount)
                    {
                        this._burger.AddIngredient(ingredient);

                        Singleton<SoundEffectsPlayer>.Instance.Play("PutDown");

                        this._state = State.Complete;
                    }
                    else
                    {
                        Singleton<SoundEffectsPlayer>.Instance.Play("Bad");
                    }

                    break;
                // Complete lands here, so nothing more can be added until the burger is taken.
                default:
                    Singleton<SoundEffectsPlayer>.Instance.Play("Bad");
                    break;
            }
        }


        public Burger GiveBurger()
        {
            if (this._state == State.Complete)
            {
                Singleton<SoundEffectsPlayer>.Instance.Play("PickUp");


                // The reference is handed to the caller before EnterStartState replaces it; the
                // burger stays parented here until the caller reparents it.
                Burger burger = this._burger;
                this._burger = null;

                this.EnterStartState();

                return burger;
            }
            else
            {
                Singleton<SoundEffectsPlayer>.Instance.Play("Bad");
                return null;
            }
        }


        private void EnterStartState()
        {
            this._state = State.Start;

            // Parented to the builder, then moved to the configured world position.
            this._burger = Instantiate(this._burgerPrefab, this.transform);
            this._burger.transform.position = this._burgerPosition.position;
        }
    }
}
