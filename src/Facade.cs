using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The single entry point of the framework: commands and views go through its controller, and the
/// managers are components of the GameManager object, kept by name.
/// </summary>
public class Facade
{
    private IController m_controller;
    private readonly Dictionary<string, object> m_Managers = new Dictionary<string, object>();
    private GameObject m_GameManager;

    protected Facade()
    {
        InitFramework();
    }

    protected virtual void InitFramework()
    {
        if (m_controller == null)
        {
            m_controller = new Controller();
        }
    }

    public IController Controller
    {
        get { return m_controller; }
    }

    public virtual void RegisterCommand(string commandName, Type commandType)
    {
        m_controller.RegisterCommand(commandName, commandType);
    }

    public virtual void RemoveCommand(string commandName)
    {
        m_controller.RemoveCommand(commandName);
    }

    public void RemoveMultiCommand(string[] commandNames)
    {
        foreach (string name in commandNames)
        {
            RemoveCommand(name);
        }
    }

    public void SendMessageCommand(string message, object body = null)
    {
        m_controller.ExecuteCommand(new Message(message, body));
    }

    GameObject AppGameManager
    {
        get
        {
            if (m_GameManager == null)
            {
                m_GameManager = GameObject.Find("GameManager");
            }
            return m_GameManager;
        }
    }

    /// <summary>
    /// Adds the manager to the GameManager object (its Awake runs now) and keeps it under typeName.
    /// </summary>
    public T AddManager<T>(string typeName) where T : Component
    {
        object result;
        if (m_Managers.TryGetValue(typeName, out result))
        {
            return (T)result;
        }
        T c = AppGameManager.AddComponent<T>();
        m_Managers.Add(typeName, c);
        return c;
    }

    public T GetManager<T>(string typeName) where T : class
    {
        object result;
        if (!m_Managers.TryGetValue(typeName, out result))
        {
            return null;
        }
        return result as T;
    }
}
