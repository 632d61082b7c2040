using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A component that receives the facade's messages for the names it registers.
/// </summary>
public class View : MonoBehaviour, IView
{
    public virtual void OnMessage(IMessage message)
    {
    }

    protected void RegisterMessage(IView view, List<string> messages)
    {
        AppFacade.Instance.Controller.RegisterViewCommand(view, messages.ToArray());
    }

    protected void RemoveMessage(IView view, List<string> messages)
    {
        AppFacade.Instance.Controller.RemoveViewCommand(view, messages.ToArray());
    }
}
