namespace GuiCommons.Types
{
    /// <summary>
    /// The visible window a container hands to its guests: drawing is clipped to Viewport and shifted back by the slides.
    /// </summary>
    public class ContainerViewport
    {
        public Rectangle Viewport { get; set; }
        public int XSlide { get; set; }
        public int YSlide { get; set; }
    }
}
