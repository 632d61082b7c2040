/// <summary>
/// Base of the commands registered with Facade.RegisterCommand; a new instance runs each message.
/// </summary>
public class ControllerCommand : ICommand
{
    public virtual void Execute(IMessage message)
    {
    }
}
