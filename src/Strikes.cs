/*
 * Shows one strike marker per timed-out order, hidden at first, and loads the game-over scene when
 * the last marker is shown; the marker list's length sets the limit.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ValsaTia
{
    public class Strikes : MonoBehaviour
    {
        [SerializeField] private List<GameObject> _strikes;
        private int _maxStrikes;
        private int _currentStrike;

        private void Awake()
        {
            _maxStrikes = _strikes.Count;
            foreach (var strike in _strikes)
                strike.gameObject.SetActive(false);
        }

        private void OnEnable()
            => Order.OnOrderTimeUp += AddStrike;

        private void OnDisable()
            => Order.OnOrderTimeUp -= AddStrike;

        private void AddStrike(Order order)
        {
            // Ignores further time-outs once all markers are shown, so the index never runs past
            // the list.
            if (_currentStrike == _maxStrikes) return;

            _strikes[_currentStrike].SetActive(true);
            _currentStrike++;

            if (_currentStrike == _maxStrikes)
            {
                Singleton<SceneLoader>.Instance.LoadGameoverScene();
            }
        }
    }
}
