/*
 * Four hooks a view receives before and after a UIManager node is shown or closed.
 */
using UnityEngine;

public interface IUIView
{
    void BeforeShowUI(LuaFramework.Manager.UIManager.UINode node);
    void AfterShowUI(LuaFramework.Manager.UIManager.UINode node);
    void BeforeCloseUI(LuaFramework.Manager.UIManager.UINode node);
    void AfterCloseUI(LuaFramework.Manager.UIManager.UINode node);
}
