using UnityEngine;

namespace ValsaTia
{
    /// <summary>
    /// Shows current / max as the x scale of the fill, so a full bar has scale 1 and an empty one 0.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField]
        private Transform _fill;

        public void Progress(float current, float max)
        {
            this._fill.localScale = new Vector3(current / max, this._fill.localScale.y, this._fill.localScale.z);
        }
    }
}
