/*
 * Routes messages by name: a fresh instance of the command type registered for the name executes
 * first, then every view registered under it receives OnMessage in registration order. Each name
 * holds one command type, and a view is listed at most once per name.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Runs a message: a new instance of the command registered for its name executes it, and every view
/// registered for the name receives it, in order, before the send returns.
/// </summary>
public class Controller : IController
{
    private readonly Dictionary<string, Type> mCommandMap = new Dictionary<string, Type>();
    private readonly Dictionary<string, List<IView>> mViewCmdMap = new Dictionary<string, List<IView>>();

    public void RegisterCommand(string messageName, Type commandType)
    {
        // Assignment replaces any earlier command type for the name.
        mCommandMap[messageName] = commandType;
    }

    public void RegisterViewCommand(IView view, string[] commandNames)
    {
        foreach (string name in commandNames)
        {
            List<IView> views;
            if (!mViewCmdMap.TryGetValue(name, out views))
            {
                views = new List<IView>();
                mViewCmdMap.Add(name, views);
            }
            if (!views.Contains(view))
            {
                views.Add(view);
            }
        }
    }

    public void ExecuteCommand(IMessage message)
    {
        Type commandType;
        if (mCommandMap.TryGetValue(message.Name, out commandType))
        {
            // The command type needs a public parameterless constructor, or Activator throws.
            ICommand command = (ICommand)Activator.CreateInstance(commandType);
            command.Execute(message);
        }
        List<IView> views;
        if (mViewCmdMap.TryGetValue(message.Name, out views))
        {
            // Looping over a copy lets a view register or remove views during delivery without
            // breaking the loop.
            foreach (IView view in views.ToArray())
            {
                view.OnMessage(message);
            }
        }
    }

    public void RemoveCommand(string messageName)
    {
        mCommandMap.Remove(messageName);
    }

    public void RemoveViewCommand(IView view, string[] commandNames)
    {
        foreach (string name in commandNames)
        {
            List<IView> views;
            if (mViewCmdMap.TryGetValue(name, out views))
            {
                // Emptied lists stay in the map and simply reach no view.
                views.Remove(view);
            }
        }
    }

    public bool HasCommand(string messageName)
    {
        return mCommandMap.ContainsKey(messageName);
    }
}
