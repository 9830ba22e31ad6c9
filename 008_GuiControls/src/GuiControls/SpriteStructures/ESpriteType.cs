/*
 * Kinds of sprite; Unknown is the default value 0.
 */
namespace GuiControls.SpriteStructures {
	public enum ESpriteType {
		Unknown,
		SingleImage,
		SlideShow
	}
}
