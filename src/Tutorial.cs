/*
 * Waits five seconds after the scene starts, then asks the SceneLoader instance to load the
 * gameplay scene.
 */
using System.Collections;
using UnityEngine;

namespace ValsaTia
{
    public class Tutorial : MonoBehaviour
    {
        private void Start()
            => StartCoroutine(LoadGameplay());

        private IEnumerator LoadGameplay()
        {
            yield return new WaitForSeconds(5);
            Singleton<SceneLoader>.Instance.LoadRealGameplayScene();
        }
    }
}
