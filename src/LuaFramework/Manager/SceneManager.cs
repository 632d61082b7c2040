namespace LuaFramework.Manager
{
    public class SceneManager : AppView
    {
        /// <summary>
        /// Loads the named scene; everything not kept across loads is replaced by it, and the
        /// windows of the scene left are closed (the GUI root is kept across loads).
        /// </summary>
        public void BeginLoadScene(string sceneName)
        {
            UIManager.Instance.CloseAll();
            UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);
        }
    }
}
