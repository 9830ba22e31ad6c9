/*
 * Flag values combine bitwise, so 3 means both flips.
 */
using System;

namespace GuiControls.SpriteStructures {
	[Flags]
	public enum SpriteDrawingEffects {
		None = 0,
		FlipHorizontally = 1,
		FlipVertically = 2
	}
}
