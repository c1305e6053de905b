using System.Collections.Generic;
using UnityEngine;

namespace ValsaTia
{
    public class SoundEffectsPlayer : Singleton<SoundEffectsPlayer>
    {
        //All the sound effects that will play during the game
        //Drag the sound effects from the Asset folder to the Unity Editor in here

        [SerializeField] private AudioClip[] _effects;

        /// <summary>
        /// Keyed by clip name; with duplicate names the later clip in the array wins.
        /// </summary>
        private Dictionary<string, AudioClip> _effectLookup;

        private void Awake()
        {
            //Create a dictionary so we can access our audio clips through their names
            _effectLookup = new Dictionary<string, AudioClip>();

            //Loop through our _effects[] array (see above)
            foreach (var clip in _effects)
            {
                //Store our audio clips in our dictionary by their name
                _effectLookup[clip.name] = clip; 
            }
        }

        /// <summary>
        /// Names must match exactly, case and spaces included.
        /// </summary>
        public void Play(string effectName)
        {
            //If no sound effect name is provided, then return
            if (effectName.Trim() == string.Empty) return;
            //If we don't have a sound effect named effectName then return
            if (!_effectLookup.ContainsKey(effectName)) 
            {
                // Warns instead of throwing so a misspelt name never stops the game.
                Debug.LogWarning($"Effect {effectName} was not registered with sound effects player");
                return;
            }

            //Play our Sound Effect at 0,0,0 in the scene
            AudioSource.PlayClipAtPoint(_effectLookup[effectName], Vector3.zero);
        }
    }
}
