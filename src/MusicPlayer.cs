/*
 * Music component declared as a singleton that requires an AudioSource; it adds no members.
 */
using UnityEngine;

namespace ValsaTia
{
    [RequireComponent(typeof(AudioSource))]
    public class MusicPlayer : Singleton<MusicPlayer>
    {

    }
}
