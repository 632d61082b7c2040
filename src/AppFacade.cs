/*
 * Lazily created singleton facade: framework initialization registers StartUpCommand under the
 * name "StartUp", and StartUp sends that command with a null body, then removes it by name.
 */
using UnityEngine;
using LuaFramework.Manager;


public class AppFacade: Facade {
    private static AppFacade instance;

    public static AppFacade Instance {
        get {
            if (instance == null) {
                instance = new AppFacade();
            }
            return instance;
        }
    }

    /// <summary>
    /// 初始化控制器
    /// </summary>
    protected override void InitFramework() {
        base.InitFramework();
        RegisterCommand("StartUp", typeof(StartUpCommand));
    }

    public void StartUp() {
        SendMessageCommand("StartUp", null);
        RemoveMultiCommand(new string[] { "StartUp" });
    }
    
}
