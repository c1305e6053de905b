using UnityEngine.SceneManagement;

namespace ValsaTia
{
    /// <summary>
    /// Scene names must match the build settings exactly, capitalisation included, or LoadScene
    /// fails at runtime.
    /// </summary>
    public class SceneLoader : Singleton<SceneLoader>
    {
        //Here you can load the scenes you want.
        //But you first need to add the scenes to the build settings from the file menu ie. Build > Scenes settings
        //There you should be able to see the name of the scenes, you should make sure you have the correct name / capitalisation

        public void LoadGameoverScene()
            => SceneManager.LoadScene("GameOver");

        /// <summary>
        /// Called by the intro screen after its delay.
        /// </summary>
        public void LoadRealGameplayScene()
            => SceneManager.LoadScene("Gameplay");
    }
}
