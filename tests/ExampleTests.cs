/*
 * Feeds typed command lines to the game, as a console player would, and reads everything they
 * print from one shared writer. Unknown methods, popup text, canon values and open panels all show
 * up in that writer.
 */
using System.IO;
using Xunit;

public class ExampleTests : GameTest
{
    [Fact]
    public void TypedLinesCallMethodsAndLookShowsTextsAndOpenPanels()
    {
        Play();
        StringWriter output = new StringWriter();
        Program.Command("PanelPopup Open hello", output);
        Program.Command("PanelUpgrade OpenCanon Canon1", output);
        Program.Command("Canon1 Fly", output);
        // The look command reports the state left by the commands before it, so it has to run
        // last.
        Program.Command("look", output);
        string text = output.ToString();
        Assert.Contains("no method Fly on Canon1", text);
        Assert.Contains("PopupMessage: hello", text);
        Assert.Contains("ValueDamage: 10", text);
        Assert.Contains("NameStore1: Iron Cannon", text);
        Assert.Contains("open: PanelPopup", text);
    }
}
