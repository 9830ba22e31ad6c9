/*
 * Fixed integer ids for screen layers; CursorAndTooltip is -1 and the rest run from 0 to 14.
 */
namespace GameScreen.Common {
	public enum EStandardLayersName : int {
		CursorAndTooltip = -1,
		Debug = 0,
		ErrorMessages = 1,
		ModalDialogOverTopGUI = 2,
		FlyersQueue = 3,
		Flyers = 4,
		OupsSprites = 5,
		TopGUI = 6,
		ModalOverCommonGUI = 7,
		CommonGUI = 8,
		Overlay = 9,
		Sprites = 10,
		BackgroundDecorations = 11,
		Background = 12,
		SpritesFX = 13,
		Developer = 14
	}
}
