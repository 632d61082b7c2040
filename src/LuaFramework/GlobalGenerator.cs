/*
 * On Awake, looks for a GameObject named GameManager. Only when none is found does it create one
 * and call AppFacade.Instance.StartUp.
 */
using UnityEngine;

namespace LuaFramework {
    public class GlobalGenerator : MonoBehaviour {
        // Use this for initialization
        void Awake() {
            InitGameMangager();
        }

        public void InitGameMangager() {
            string gameManager = "GameManager";
            GameObject manager = GameObject.Find(gameManager);
            if (manager == null) {
                manager = new GameObject(gameManager);
                manager.name = gameManager;
                AppFacade.Instance.StartUp(); //启动游戏
            }
        }
    }
}
