/*
 * Creates preconfigured GUI controls: buttons, the two cursor sprites and the tooltip frame, with
 * styling read from SysConfig. Buttons start from a generic control locked to 100×100 and are then
 * adapted per style. Cursors are square at the configured size. The tooltip frame parses its
 * drawing methods and control state from config strings, falling back to defaults, then fills
 * colors, border and padding to match those methods.
 */
using GuiCommons.Types;
using GuiCommons.Types.GUI.Enums;
using GuiControls.Controls;

namespace GameControls.Common.Factory {
	public static class ControlsFactory {
		public enum EButtonStyle { MainMenuButton }

		public static Button CreateButton(EButtonStyle style) {
			var result = CreateGenericButton();
			switch (style) {
				case EButtonStyle.MainMenuButton:
					// MainMenuButton is the only style; unlocking lets the height vary between the
					// configured minimum and 1080. Any other enum value throws.
					result.UnlockHeight(SysConfig.Gui.Common.MIN_HEIGHT, 1080);//Pozwala na rozciagniecie na wieksze. Wraz ze zmiana ekranu (moze byc obliczone w locie) minimalny moze byc mniejszy, ale nie większy od obecnego.
					break;
				default:
					throw GuiCommons.Exceptions.UnknowEnumMemberException.Create(style);
			}
			return result;
		}

		public static Button CreateGenericButton() {
			Button B = new Button {
				Name = "generic button",
				AnchorType = EAnchorType.Absolute,
				Enabled = true,
				Border = new Sides(SysConfig.Gui.Common.Border),
				Padding = new Sides(0),
				FrameDrawingMethod = EFrameDrawingMethod.ColorSetFrame,
				Visible = true
			};
			B.LockWidth(100);//Dla jasności.
			B.LockHeight(100);//Dla jasności.

			// Init and UpdateBeforeInput run after the size locks, so the button is returned
			// already initialized with those locks in place.
			B.Init();
			B.UpdateBeforeInput();

			return B;
		}

		public static IFrameControl CreateCursor() {
			SimpleControl c = new SimpleControl {
				AnchorType = EAnchorType.Absolute,
				AnchorX = 100,
				AnchorY = 100,
				FaceDrawingMethod = EFaceDrawingMethod.BuiltIn,
				FaceBuiltInGuiTexture = SysConfig.Gui.Cursor.IconCursor,
				FaceTrueColor = SysConfig.Gui.Cursor.CursorTint,
				FaceTintColor = SysConfig.Gui.Cursor.CursorTint,
				BorderTintColor = SysConfig.Gui.Cursor.CursorTint
			};
			// Locking both dimensions to the same configured value keeps the cursor square; the
			// locks are called through IHostControl.
			int size = SysConfig.Gui.Cursor.CursorSize;
			((IHostControl)c).LockHeight(size);
			((IHostControl)c).LockWidth(size);
			return c;
		}

		public static IFrameControl CreateCursorClicker() {
			SimpleControl c = new SimpleControl {
				AnchorType = EAnchorType.Absolute,
				AnchorX = 100,
				AnchorY = 100,
				FaceDrawingMethod = EFaceDrawingMethod.BuiltIn,
				FaceBuiltInGuiTexture = SysConfig.Gui.Cursor.IconCursorClicker,
				FaceTrueColor = SysConfig.Gui.Cursor.CursorClickerTint,
				FaceTintColor = SysConfig.Gui.Cursor.CursorClickerTint,
				BorderTintColor = SysConfig.Gui.Cursor.CursorClickerTint
			};
			// Uses the same CursorSize as the plain cursor, so both cursor sprites have identical
			// dimensions.
			int size = SysConfig.Gui.Cursor.CursorSize;
			((IHostControl)c).LockHeight(size);
			((IHostControl)c).LockWidth(size);
			return c;
		}

		public static IFrameControl CreateTooltipFrame() {
			SimpleControl c = new SimpleControl {
				AnchorType = EAnchorType.Absolute,
				AnchorX = 100,
				AnchorY = 100
			};
			// Width may grow from 0 up to 960 and height from 0 up to 540.
			c.UnlockWidth(0, 960);
			c.UnlockHeight(0, 540);

			EFrameDrawingMethod framemethod;
			// Each config string that fails to parse falls back to a default: BuiltIn frame,
			// SolidColor face, Enabled state. These TryParse calls are case-sensitive.
			if (!System.Enum.TryParse(SysConfig.Gui.Tooltip.FrameDrawingMethod, out framemethod))
				framemethod = EFrameDrawingMethod.BuiltIn;

			EFaceDrawingMethod facemethod;
			if (!System.Enum.TryParse(SysConfig.Gui.Tooltip.FaceDrawingMethod, out facemethod))
				facemethod = EFaceDrawingMethod.SolidColor;

			EControlState state;
			if (!System.Enum.TryParse(SysConfig.Gui.Tooltip.ControlState, out state))
				state = EControlState.Enabled;

			c.ControlState = state;
			c.ColorSetName = SysConfig.Gui.Tooltip.ColorSet;

			c.FrameDrawingMethod = framemethod;
			c.FaceDrawingMethod = facemethod;

			// BuiltIn and TrueColor each set one frame-derived color and then jump into the shared
			// NoFrame/ColorSetFrame branch. As a result, every accepted frame method runs the
			// face, border and padding setup. Any other frame method throws before any of that
			// runs.
			switch (framemethod) {
				case EFrameDrawingMethod.BuiltIn:
					c.FrameColor = SysConfig.Gui.Tooltip.FrameDrawingMethodParameter;
					goto case EFrameDrawingMethod.NoFrame;
				case EFrameDrawingMethod.TrueColor:
					c.FaceTrueColor = GuiCommons.Types.ColorHelper.ConvertFromHexOrName(SysConfig.Gui.Tooltip.FrameDrawingMethodParameter);
					goto case EFrameDrawingMethod.NoFrame;
				default:
					throw GuiCommons.Exceptions.UnknowEnumMemberException.Create(framemethod);
				case EFrameDrawingMethod.NoFrame:
				case EFrameDrawingMethod.ColorSetFrame:
					switch (facemethod) {
						case EFaceDrawingMethod.ColorSet:
							break;
						case EFaceDrawingMethod.NoFace:
							break;
						case EFaceDrawingMethod.SameAsFrame:
							// SameAsFrame reads the face parameter only for BuiltIn and TrueColor
							// frames; with NoFrame or ColorSetFrame it leaves the face untouched.
							switch (framemethod) {
								case EFrameDrawingMethod.NoFrame:
									break;
								case EFrameDrawingMethod.ColorSetFrame:
									break;
								case EFrameDrawingMethod.BuiltIn:
									c.FaceBuiltInColor = SysConfig.Gui.Tooltip.FaceDrawingMethodParameter;
									break;
								case EFrameDrawingMethod.TrueColor:
									c.FaceTrueColor = GuiCommons.Types.ColorHelper.ConvertFromHexOrName(SysConfig.Gui.Tooltip.FaceDrawingMethodParameter);
									break;
								default:
									throw GuiCommons.Exceptions.UnknowEnumMemberException.Create(framemethod);
							}
							break;
						case EFaceDrawingMethod.BuiltIn:
							c.FaceBuiltInGuiTexture = SysConfig.Gui.Tooltip.FaceDrawingMethodParameter;
							break;
						case EFaceDrawingMethod.SolidColor:
							c.FaceBuiltInColor = SysConfig.Gui.Tooltip.FaceDrawingMethodParameter;
							break;
						case EFaceDrawingMethod.TrueColor:
							c.FaceTrueColor = GuiCommons.Types.ColorHelper.ConvertFromHexOrName(SysConfig.Gui.Tooltip.FaceDrawingMethodParameter);
							break;
						default:
							throw GuiCommons.Exceptions.UnknowEnumMemberException.Create(facemethod);
					}
					//Border
					var border_left = (SysConfig.Gui.Tooltip.BorderLeft < 0) ? (SysConfig.Gui.Common.Border / 2) : SysConfig.Gui.Tooltip.BorderLeft;
					var border_top = (SysConfig.Gui.Tooltip.BorderTop < 0) ? (SysConfig.Gui.Common.Border / 2) : SysConfig.Gui.Tooltip.BorderTop;
					var border_right = (SysConfig.Gui.Tooltip.BorderRight < 0) ? (SysConfig.Gui.Common.Border / 2) : SysConfig.Gui.Tooltip.BorderRight;
					var border_bottom = (SysConfig.Gui.Tooltip.BorderBottom < 0) ? (SysConfig.Gui.Common.Border / 2) : SysConfig.Gui.Tooltip.BorderBottom;
					c.Border = new Sides(border_left, border_top, border_right, border_bottom);
					//Padding
					var pad_left = (SysConfig.Gui.Tooltip.PaddingLeft < 0) ? 0 : SysConfig.Gui.Tooltip.PaddingLeft;
					var pad_top = (SysConfig.Gui.Tooltip.PaddingTop < 0) ? 0 : SysConfig.Gui.Tooltip.PaddingTop;
					var pad_right = (SysConfig.Gui.Tooltip.PaddingRight < 0) ? 0 : SysConfig.Gui.Tooltip.PaddingRight;
					var pad_bottom = (SysConfig.Gui.Tooltip.PaddingBottom < 0) ? 0 : SysConfig.Gui.Tooltip.PaddingBottom;
					c.Padding = new Sides(pad_left, pad_top, pad_right, pad_bottom);

					c.BorderTintColor = SysConfig.Gui.Tooltip.FrameTint;
					c.FaceTintColor = SysConfig.Gui.Tooltip.FaceTint;
					break;
			}
			//Initially might be invisible.
			c.Visible = c.Content != null;
			return c;
		}
	}
}
