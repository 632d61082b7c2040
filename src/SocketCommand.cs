/*
 * Command that logs the message body it receives and does nothing further, whether or not the body
 * is null.
 */
using UnityEngine;

public class SocketCommand : ControllerCommand {
    public SocketCommand() : base() { }

    public override void Execute(IMessage message) {
        object data = message.Body;
        Debug.Log("socket data" + data);
        if (data == null) return;
    }
}
