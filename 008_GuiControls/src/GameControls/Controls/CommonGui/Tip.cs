using GuiCommons.Types;
using Newtonsoft.Json;

namespace GameControls.Controls.CommonGui {
	/// <summary>
	/// Czas życia w  msec
	/// </summary>
	public class Tip : GuiControls.Controls.Panel {
		public float SoundVolume {
			get;
			set;
		} = 1.0f;

		//Poniżej params, ktore nie moga miec mozliwosci manipulacji poprzez gre. Raczej nie.
		double _placementTime = -1;
		bool _firstTime = true;
		/// <summary>
		/// Transparency gained per millisecond of game time, so the fade completes over Lifespan.
		/// For example, lifespan 2000 gives 0.0005 per ms.
		/// </summary>
		readonly double _decayPerMillisecond;
		double _updatedTransparency;

		public bool IsExpired { get; set; }
		public bool Placed { get; set; }
		public double Lifespan { get; set; }
		public string SoundRes { get; set; }
		public string SoundCM { get; set; }

		/// <summary>
		/// A tip made this way starts expired, so it never updates or draws.
		/// </summary>
		public Tip() {
			IsExpired = true;
		}

		// Roboczy konstruktor.
		Tip(int lifespan, string drawingMethod, string drawingSource)
			: this(lifespan, GetEFaceDrawingMethod(drawingMethod), drawingSource) { }

		// Roboczy konstruktor - każdy wywolany powinien pamiętac o wyliczeniu Content-u.
		// Kolor przekazany na razie nie zawiera szybkiego prześwitywania przez panel. Tzn jak panel zniknie, to nie zostanie tekstura w kolorze powiedzmy połowa przezroczysty, tylko cały znikanie.
		// Uwaga - Lifespan - działa w czasie gry. Gdy gra zatrzyma sie na pauze, ub gdy pojawi sie modal - ekounomizuje dozywalnośc poprzez spowalnianie efektu znikania - jak najbardziej ok.
		Tip(int lifespan, EFaceDrawingMethod drawingMethod, string drawingSource) {
			Lifespan = lifespan;
			_decayPerMillisecond = 1.0 / lifespan;

			// Rzeczy o wyskalowaniu - musiał byc 20 - bo rozmiar textury minimalnej okreslony jest jako takiej.
			// To raczej tez by bylo dobrze przebudować na "jakas flaga" niz na wyrazaie w px takiego wymagania.
			UnlockWidth(20, 960);
			UnlockHeight(20, 540);

			// Only the ColorSet branch replaces this zero border.
			_border = new Sides(0);
			switch (drawingMethod) {
				case EFaceDrawingMethod.NoFace:
					FaceDrawingMethod = EFaceDrawingMethod.NoFace;
					FrameDrawingMethod = EFrameDrawingMethod.NoFrame;
					break;
				case EFaceDrawingMethod.ColorSet:
					FaceDrawingMethod = EFaceDrawingMethod.ColorSet;
					FrameDrawingMethod = EFrameDrawingMethod.ColorSetFrame;
					ColorSetName = drawingSource;
					//Padding
					var borderPadding = GuiCommons.ButtonRectangles.Instance.GetColorSetBorderPaddings(ColorSetName);
					// Scale is fixed at 1, so this only rounds to whole pixels. Math.Round rounds
					// midpoints to even, so 2.5 becomes 2 and 3.5 becomes 4.
					float scale = 1.0f;
					int pad_left = (int)(System.Math.Round(borderPadding.Left * scale, 0));
					int pad_top = (int)(System.Math.Round(borderPadding.Top * scale, 0));
					int pad_right = (int)(System.Math.Round(borderPadding.Right * scale, 0));
					int pad_bottom = (int)(System.Math.Round(borderPadding.Bottom * scale, 0));
					Padding = new Sides(pad_left, pad_top, pad_right, pad_bottom);
					//Border
					scale = 1.0f;
					var border_left = (int)(System.Math.Round(GuiCommons.ButtonRectangles.Instance.GetColorSetBorder(ColorSetName, GuiCommons.Types.GUI.Enums.EPaddingSide.Left) * scale, 0));
					var border_top = (int)(System.Math.Round(GuiCommons.ButtonRectangles.Instance.GetColorSetBorder(ColorSetName, GuiCommons.Types.GUI.Enums.EPaddingSide.Top) * scale, 0));
					var border_right = (int)(System.Math.Round(GuiCommons.ButtonRectangles.Instance.GetColorSetBorder(ColorSetName, GuiCommons.Types.GUI.Enums.EPaddingSide.Right) * scale, 0));
					var border_bottom = (int)(System.Math.Round(GuiCommons.ButtonRectangles.Instance.GetColorSetBorder(ColorSetName, GuiCommons.Types.GUI.Enums.EPaddingSide.Bottom) * scale, 0));
					Border = new Sides(border_left, border_top, border_right, border_bottom);

					//Kolory.
					FaceTintColor = SysConfig.Gui.Tip.Tint;
					BorderTintColor = SysConfig.Gui.Tip.Tint;
					break;
				case EFaceDrawingMethod.BuiltIn:
					//Wielkość do textury - to przypisuje content... Nie tutaj.
					FaceDrawingMethod = EFaceDrawingMethod.BuiltIn;
					FaceBuiltInGuiTexture = drawingSource;//don't append "Textures/Gui/" and ".png" - theme manager will do it.
					FrameDrawingMethod = EFrameDrawingMethod.NoFrame;
					ColorSetName = "";
					FaceTintColor = SysConfig.Gui.Tip.Tint;
					break;
				case EFaceDrawingMethod.SolidColor:
					FaceDrawingMethod = EFaceDrawingMethod.SolidColor;
					FaceBuiltInColor = drawingSource;//don't append "Textures/Gui/" and ".png" - theme manager will do it.
					FrameDrawingMethod = EFrameDrawingMethod.NoFrame;
					ColorSetName = "";
					FaceTintColor = SysConfig.Gui.Tip.Tint;
					break;
				case EFaceDrawingMethod.TrueColor:
					FaceDrawingMethod = EFaceDrawingMethod.TrueColor;
					FaceTrueColor = GuiCommons.Types.ColorHelper.ConvertFromHexOrName(drawingSource);
					FrameDrawingMethod = EFrameDrawingMethod.NoFrame;
					ColorSetName = "";
					FaceTintColor = SysConfig.Gui.Tip.Tint;
					break;
				// Leaves face, frame and colour settings as they already were.
				case EFaceDrawingMethod.SameAsFrame:
					break;
				default:
					throw GuiCommons.Exceptions.UnknowEnumMemberException.Create(drawingMethod);
			}
			// Once the drawing setup is done, the 20 px minimum is dropped back to 0, while the
			// 960x540 maximum stays.
			UnlockWidth(0, 960);
			UnlockHeight(0, 540);
			// Transparency counts up from 0, which is fully shown, to 1, where the tip expires.
			Transparency = 0.0f;
		}


		//Konstruktory roboze: w tym wyliczanie content-u.
		public Tip(string text, Color color, string contentManagerId, string textureId, int textureHeight, string drawingMethod, string drawingSource, int lifespan)
			: this(lifespan, drawingMethod, drawingSource) {
			Content = GameControls.UFactory.Content.FctTextureAndText.ForTip(text, color, contentManagerId, textureId, textureHeight);
		}

		public Tip(string text, Color color, string contentManagerId, string textureId, int textureHeight, EFaceDrawingMethod drawingMethod, string drawingSource, int lifespan)
			: this(lifespan, drawingMethod, drawingSource) {
			Content = GameControls.UFactory.Content.FctTextureAndText.ForTip(text, color, contentManagerId, textureId, textureHeight);
		}

		public Tip(string text, Color color, string icon, string drawingMethod, string drawingSource, int lifespan)
			: this(lifespan, drawingMethod, drawingSource) {
			Content = GameControls.UFactory.Content.FctIconAndText.ForTip(text, color, icon);
		}

		public Tip(string text, Color color, string icon, EFaceDrawingMethod drawingMethod, string drawingSource, int lifespan)
			: this(lifespan, drawingMethod, drawingSource) {
			Content = GameControls.UFactory.Content.FctIconAndText.ForTip(text, color, icon);
		}

		public Tip(string text, Color color, string drawingMethod, string drawingSource, int lifespan)
			: this(lifespan, drawingMethod, drawingSource) {
			Content = GameControls.UFactory.Content.FctText.ForTip(text, color);
		}

		public Tip(string text, Color color, EFaceDrawingMethod drawingMethod, string drawingSource, int lifespan)
			: this(lifespan, drawingMethod, drawingSource) {
			Content = GameControls.UFactory.Content.FctText.ForTip(text, color);
		}


		/// <summary>
		/// Parsing ignores case, and unparseable text falls back to SolidColor. Numeric strings
		/// also parse, so a number matching no member reaches the default branch and throws.
		/// </summary>
		static EFaceDrawingMethod GetEFaceDrawingMethod(string drawingMethod) {
			EFaceDrawingMethod EdrawingMethod;
			if (!System.Enum.TryParse(drawingMethod, true, out EdrawingMethod))
				EdrawingMethod = EFaceDrawingMethod.SolidColor;
			return EdrawingMethod;
		}

		public override void UpdateBeforeInput() {
			if (!Placed)
				return;
			if (IsExpired)
				return;
			double CurrentTime = GuiCommons.Singleton.Instance.UserInputState.GameTime.TotalGameTime.TotalMilliseconds;

			// On the first live update the start time is stamped, so delta is 0 on that frame. The
			// sound plays once, and only when both SoundCM and SoundRes are non-empty.
			if (_firstTime) {
				//TotalElapsedTime
				_placementTime = CurrentTime;
				Transparency = 0.0f;
				_firstTime = false;
				if (!string.IsNullOrEmpty(SoundCM) && !string.IsNullOrEmpty(SoundRes)) {
					//Play!
					Engine3DProxy.Singleton.Instance.PlaySound(SoundCM, SoundRes, SoundVolume);
				}
			}

			// Delta is game time since the previous update, so frames where game time does not
			// advance add no fade.
			var delta = CurrentTime - _placementTime;
			_placementTime = CurrentTime;

			// Lifespan and transparency move at the same rate. With lifespan 2000, after 1000 ms
			// Lifespan is 1000 and transparency is 0.5. Whichever limit is crossed first expires
			// the tip.
			Lifespan -= delta;
			//Sprawdź, czy sie zewnętrznie wypadł:
			if (Lifespan < 0.0)
				IsExpired = true;


			//Disapeering.
			_updatedTransparency += _decayPerMillisecond * delta;
			// The fade accumulates in a double field and is narrowed to float only here.
			Transparency = (float)_updatedTransparency;

			//Sprawdź, czy sie skonczył:
			if (Transparency >= 1.0f)
				IsExpired = true;
			// The base update still runs on the frame the tip expires. From the next frame on, the
			// IsExpired check returns early.
			base.UpdateBeforeInput();
		}

		public override void Draw() {
			// Expired tips skip drawing entirely, even while still attached.
			if (IsExpired) return;
			base.Draw();
		}

	}
}
