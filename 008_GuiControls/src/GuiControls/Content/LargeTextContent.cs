namespace GuiControls.Content
{
    /// <summary>
    /// A long text (a window body, a button label): TextContent's rich text, wrapped over as many lines as the width asks.
    /// </summary>
    public class LargeTextContent : TextContent
    {
    }
}
