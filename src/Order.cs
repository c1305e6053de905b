/*
 * Represents a customer order that asks for three random colours and shows a countdown on a
 * progress bar. Awake picks the colours, starts the timer and paints the indicators. Timer expiry
 * and a successful hand-in are broadcast through static events that carry this order. An
 * IngredientHandler in trigger range calls TakeBurger, which accepts a burger only when every
 * requested colour appears among its ingredients.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ValsaTia
{
    public class Order : MonoBehaviour
    {
        [Header("Config")]
        [SerializeField]
        private GameColors _gameColors;

        [SerializeField]
        private float _durationInSeconds = 10;

        [Header("Dependencies")]
        [SerializeField]
        private List<IngredientIndicator> _indicators;
        [SerializeField]
        private CountdownTimer _timer;
        [SerializeField]
        private ProgressBar _progressBar;

        [Header("Internal")]
        [SerializeField]
        private List<ColorDefinition> _colors;

        private const int IngredientCount = 3;

        /// <summary>
        /// Static, so a listener subscribes once and hears about every order.
        /// </summary>
        public static Action<Order> OnOrderTimeUp;
        public static Action<Order> OnOrderFulfilled;

        private void Awake()
        {
            Singleton<SoundEffectsPlayer>.Instance.Play("TimerCount");

            this._timer.StartTimer(this._durationInSeconds);

            // Must have no more entries than _indicators, because UpdateIngredientUI indexes both
            // lists together.
            this._colors = new List<ColorDefinition>(IngredientCount);

            for (int i = 0; i < IngredientCount; i++)
            {
                // Drawn independently, so the same colour can be requested more than once.
                int index = UnityEngine.Random.Range(0, this._gameColors.Colors.Count);
                ColorDefinition color = this._gameColors.Colors[index];

                this._colors.Add(color);
            }

            this.UpdateIngredientUI();
        }

        private void OnEnable()
        {
            this._timer.OnTimeUp += this.OnTimeUp;
        }

        private void OnDisable()
        {
            this._timer.OnTimeUp -= this.OnTimeUp;
        }

        private void LateUpdate()
        {
            // LateUpdate runs after every Update, so this reads the remaining time after the timer
            // has refreshed it this frame.
            this._progressBar.Progress(this._timer.CurrentPercent, 1);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.TryGetComponent<IngredientHandler>(out IngredientHandler ingredientHandler))
            {
                ingredientHandler.NearbyOrder = this;
            }
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (other.TryGetComponent<IngredientHandler>(out IngredientHandler ingredientHandler))
            {
                ingredientHandler.NearbyOrder = null;
            }
        }

        private void OnTimeUp()
        {
            // Only raises the event; the order itself stays in place.
            OnOrderTimeUp?.Invoke(this);
        }


        private void UpdateIngredientUI()
        {
            for (int i = 0; i < this._colors.Count; i++)
            {
                this._indicators[i].Setup(this._colors[i]);
            }
        }

        public bool TakeBurger(Burger burger)
        {
            bool success = this.IsBurgerValid(burger);

            if (success)
            {
                Singleton<SoundEffectsPlayer>.Instance.Play("OrderOutGood");

                // The burger is destroyed only on success; on failure the caller keeps it.
                Destroy(burger.gameObject);
                OnOrderFulfilled?.Invoke(this);
            }
            else
            {
                Singleton<SoundEffectsPlayer>.Instance.Play("Bad");
            }

            return success;
        }

        private bool IsBurgerValid(Burger burger)
        {
            bool valid = true;

            foreach (ColorDefinition color in this._colors)
            {
                // Find returns null when nothing matches, which fails the check. Matching compares
                // ColorDefinition references, and repeats are not counted: a request for red, red
                // and blue is met by one red and one blue, and extra ingredients are ignored.
                if (!burger.IngredientDefinitions.Find((ingredient) => ingredient.Color == color))
                {
                    valid = false;
                    break;
                }
            }

            return valid;
        }

    }
}
