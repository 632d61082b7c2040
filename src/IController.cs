/// <summary>
/// Contract for mapping message names to command types, registering views, running commands for
/// messages, and checking or removing registrations.
/// </summary>
public interface IController
{
    void RegisterCommand(string messageName, System.Type commandType);

    void RegisterViewCommand(IView view, string[] commandNames);

    void ExecuteCommand(IMessage message);

    void RemoveCommand(string messageName);

    void RemoveViewCommand(IView view, string[] commandNames);

    bool HasCommand(string messageName);
}
