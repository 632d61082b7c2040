/*
 * Checks that Controller delivers messages. A command registered by type receives each message's
 * body, and a view receives the messages named in its list. Each removal stops only what it names:
 * after both removals the body 8 is not delivered, but the view still gets "probe".
 */
using System.Collections.Generic;
using Xunit;

public class FacadeTests
{
    class Probe : ControllerCommand
    {
        /// <summary>
        /// Static, because only the type of Probe is registered. It is cleared before each run so
        /// that entries from earlier runs do not count.
        /// </summary>
        public static readonly List<object> Bodies = new List<object>();

        public override void Execute(IMessage message)
        {
            Bodies.Add(message.Body);
        }
    }

    class ProbeView : IView
    {
        public readonly List<string> Names = new List<string>();

        public void OnMessage(IMessage message)
        {
            Names.Add(message.Name);
        }
    }

    [Fact]
    public void CommandsAndViewsGetTheirMessagesUntilRemoved()
    {
        IController controller = new Controller();
        var view = new ProbeView();
        controller.RegisterCommand("probe", typeof(Probe));
        controller.RegisterViewCommand(view, new[] { "probe", "other" });
        Probe.Bodies.Clear();

        controller.ExecuteCommand(new Message("probe", 7));
        controller.ExecuteCommand(new Message("other"));
        controller.RemoveCommand("probe");
        controller.RemoveViewCommand(view, new[] { "other" });
        controller.ExecuteCommand(new Message("probe", 8));
        controller.ExecuteCommand(new Message("other"));

        Assert.Equal(new object[] { 7 }, Probe.Bodies.ToArray());
        Assert.Equal(new[] { "probe", "other", "probe" }, view.Names.ToArray());
        Assert.False(controller.HasCommand("probe"));
    }
}
