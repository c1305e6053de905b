/*
 * Counts fulfilled orders while enabled and redraws a current/target label after each one.
 */
using TMPro;
using UnityEngine;

namespace ValsaTia
{
    public class Score : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _label;
        [SerializeField] private int _winningScore = 15;
        private int _score;

        private void Awake() => UpdateScoreUI();

        private void OnEnable()
            => Order.OnOrderFulfilled += AddScore;

        private void OnDisable()
            => Order.OnOrderFulfilled -= AddScore;

        private void AddScore(Order order)
        {
            _score++;
            UpdateScoreUI();
        }

        private void UpdateScoreUI()
        {
            // With the default target this reads 3/15 after three orders; the target is only
            // displayed, never compared.
            _label.text = $"{_score}/{_winningScore}";
        }
    }
}
