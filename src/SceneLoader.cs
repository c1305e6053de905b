using UnityEngine.SceneManagement;

namespace ValsaTia
{
    /// <summary>
    /// Each name must match a scene added to the build settings.
    /// </summary>
    public class SceneLoader : Singleton<SceneLoader>
    {
        public void LoadMainMenuScene()
        {
            SceneManager.LoadScene("Main Menu");
        }

        /// <summary>
        /// Loads the tutorial. The main level is loaded by LoadRealGameplayScene.
        /// </summary>
        public void LoadGamePlayScene()
        {
            SceneManager.LoadScene("Tutorial");
        }

        public void LoadGameoverScene()
        {
            SceneManager.LoadScene("Game Over");
        }

        public void LoadRealGameplayScene()
        {
            SceneManager.LoadScene("Gameplay");
        }
    }
}
