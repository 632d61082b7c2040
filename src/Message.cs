/// <summary>
/// A named message with an untyped body, as Facade.SendMessageCommand sends it.
/// </summary>
public class Message : IMessage
{
    public Message(string name, object body = null)
    {
        Name = name;
        Body = body;
    }

    public string Name { get; private set; }

    public object Body { get; set; }

    public string Type { get; set; }

    public override string ToString()
    {
        return "Message " + Name + " (" + Type + "): " + Body;
    }
}
