/*
 * Moves the player's Rigidbody2D from the WASD keys and mirrors the object to face the way it
 * moves horizontally. Update reads the keys each frame, and FixedUpdate applies the velocity,
 * feeds the animator's Speed and flips the scale.
 */
using UnityEngine;

namespace ValsaTia
{
    public class PlayerMovement : MonoBehaviour
    {
        [SerializeField]
        private float _speed = 100f;

        private Rigidbody2D _rigidbody2D;

        [SerializeField]
        private Animator _animator;

        private Vector2 _input;

        /// <summary>
        /// Starts at -1 (left); a flip happens only when the input's sign differs from this.
        /// </summary>
        private int _lastXDirection = -1;

        private void Start()
        {
            this._rigidbody2D = GetComponent<Rigidbody2D>();
        }

        private void Update()
        {
            this._input = new Vector2();

            // The else-if chain lets one key win per frame in W, A, S, D order, so there is no
            // diagonal movement and the input length is 0 or 1.
            if (Input.GetKey(KeyCode.W))
            {
                this._input.y = 1;
            }
            else if (Input.GetKey(KeyCode.A))
            {
                this._input.x = -1;
            }
            else if (Input.GetKey(KeyCode.S))
            {
                this._input.y = -1;
            }
            else if (Input.GetKey(KeyCode.D))
            {
                this._input.x = 1;
            }
        }

        private void FixedUpdate()
        {
            // Example: speed 100 with a fixed step of 0.02 gives a velocity of 2 units per second.
            this._rigidbody2D.velocity = _input * (this._speed * Time.fixedDeltaTime);

            this._animator.SetFloat("Speed", this._rigidbody2D.velocity.magnitude);


            if (this._input.x > 0 && this._lastXDirection < 0)
            {
                // Negating the x scale mirrors the whole object, children included.
                this.transform.localScale = new Vector3(this.transform.localScale.x * -1, this.transform.localScale.y, this.transform.localScale.z);
                this._lastXDirection = 1;
            }
            else if (this._input.x < 0 && this._lastXDirection > 0)
            {
                this.transform.localScale = new Vector3(this.transform.localScale.x * -1, this.transform.localScale.y, this.transform.localScale.z);
                this._lastXDirection = -1;
            }
        }
    }
}
