/// <summary>
/// Receives each IMessage delivered to a view through OnMessage.
/// </summary>
public interface IView {
    void OnMessage(IMessage message);
}
