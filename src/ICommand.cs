/// <summary>
/// Command that is run with one IMessage through Execute.
/// </summary>
public interface ICommand {
    void Execute(IMessage message);
}
