namespace LuaFramework.Manager
{
    public class SceneManager : AppView
    {
        /// <summary>
        /// Loads the named scene; everything not kept across loads is replaced by it.
        /// </summary>
        public void BeginLoadScene(string sceneName)
        {
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        }
    }
}
