using UnityEngine.SceneManagement;

namespace ValsaTia
{
    /// <summary>
    /// Each name must match a scene added to the build settings.
    /// Scene names must match the build settings exactly, capitalisation included, or LoadScene
    /// fails at runtime.
    /// </summary>
    public class SceneLoader : Singleton<SceneLoader>
    {
        //Here you can load the scenes you want.
        //But you first need to add the scenes to the build settings from the file menu ie. Build > Scenes settings
        //There you should be able to see the name of the scenes, you should make sure you have the correct name / capitalisation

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

        /// <summary>
        /// Called by the intro screen after its delay.
        /// </summary>
        public void LoadRealGameplayScene()
        {
            SceneManager.LoadScene("Gameplay");
        }
    }
}
