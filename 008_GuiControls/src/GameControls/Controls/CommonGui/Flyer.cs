/*
 * A short-lived floating message that rises up the screen and then expires. A constructor picks
 * one of three content types (text, icon with text, or texture with text) and sets common sizing.
 * Nothing happens until Placed is true. On the first update, the control records the start time
 * and Y position and plays its sound through whichever of the three sound settings are present.
 * Every update after that reduces Lifespan by the elapsed game milliseconds and moves the control
 * up in proportion to that time; it expires when Lifespan goes negative or the control leaves the
 * top edge.
 */
namespace GameControls.Controls.CommonGui
{
    using Engine3DProxy;
    using GuiCommons;
    using GuiCommons.LinkableAction;
    using GuiCommons.Types;

    using GuiControls;
    using GuiControls.Controls;

    using GameControls.UFactory.Content;
    using Microsoft.Xna.Framework;
    using Singleton = GuiCommons.Singleton;

    public class Flyer : Button
    {
        /// <summary>
        /// The base rise of 0.7 px per 8 ms of game time, before SpeedMultiplier is applied.
        /// </summary>
        private const double SPEED = 0.7;
        #region Constructors and Destructors

        public Flyer()
        {
            // A flyer built this way starts expired, so it never moves or draws.
            IsExpired = true;
        }

        private Flyer(double lifespan, double speedMultiplier)
        {
            Lifespan = lifespan;
            SpeedMultiplier = speedMultiplier;
            // The size may vary between 20 and 960 px wide and between 20 and 540 px tall.
            UnlockWidth(20, 960);
            UnlockHeight(20, 540);
            FaceDrawingMethod = EFaceDrawingMethod.UseSpecialColor;
            FaceBuiltInColor = SysConfig.Gui.Common.ColorBlack;

            Transparency = 0.75f;
        }

        public Flyer(string text, string font, GuiCommons.Types.Color color, int lifespan = 60, double speedMultiplier = 1.0)
            : this(lifespan, speedMultiplier)
        {
            Content = FctText.ForFlyer(text, font, color);
        }

        public Flyer(
            string text,
            string font,
            GuiCommons.Types.Color color,
            string icon,
            int lifespan = 60,
            double speedMultiplier = 1.0)
            : this(lifespan, speedMultiplier)
        {
            Content = FctIconAndText.ForFlyer(text, font, color, icon);
        }

        public Flyer(
            string text,
            string font,
            GuiCommons.Types.Color color,
            string contentManagerId,
            string textureId,
            int textureHeight,
            int lifespan = 60,
            double speedMultiplier = 1.0)
            : this(lifespan, speedMultiplier)
        {
            Content = FctTextureAndText.ForFlyerVMiddle(
                text,
                font,
                color,
                contentManagerId,
                textureId,
                textureHeight);
        }

        #endregion

        #region Public Properties

        public bool IsExpired { get; set; }

        public bool Placed { get; set; }

        public double Lifespan { get; set; }

        public double SpeedMultiplier { get; set; }

        public string SoundRes { get; set; }

        public string SoundCM { get; set; }

        public string PlaySound { get; set; }

        #endregion

        #region Properties

        /// <summary>
        /// Holds TotalGameTime in milliseconds from the previous update; each update resets it, so
        /// the offset is the time between frames.
        /// </summary>
        private double _placementTime = -1;
        private readonly double REFERENCE_TIMESPAN_MS = 8;

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Cleared after the first placed update, so that the start position is taken and the sound
        /// plays only once.
        /// </summary>
        private bool _firstTime = true;

        public float SoundVolume { get; set; } = 1f;
        public LinkedAction PlaySoundAlt { get; set; }


        /// <summary>
        /// The Y position is kept as a double so that sub-pixel movement accumulates across frames;
        /// AnchorY receives the truncated value.
        /// </summary>
        private double _updatedY;
        public override void UpdateBeforeInput()
        {
            if (!Placed)
            {
                return;
            }
            if (IsExpired)
            {
                return;
            }

            var gameTime = Singleton.Instance.UserInputState.GameTime.TotalGameTime.TotalMilliseconds;
            if (_firstTime)
            {
                _placementTime = gameTime;
                _updatedY = AnchorY;
                _firstTime = false;
                // A sound plays directly only when both the content manager id and the resource id
                // are set; the linked action and the script run independently of it.
                if (!string.IsNullOrEmpty(SoundCM) && !string.IsNullOrEmpty(SoundRes))
                {
                    Engine3DProxy.Singleton.Instance.PlaySound(SoundCM, SoundRes, SoundVolume);
                }
                GuiCommons.LinkableAction.LinkedAction.Evaluate(PlaySoundAlt);
                if (!string.IsNullOrEmpty(PlaySound))
                {
                    ScreenData.Instance.ScreenFlowManager.ActiveScreen.CallScript(PlaySound);
                }
            }
            // The offset is 0 on the first update, because the placement time was just set to the
            // current time.
            var offset = gameTime - _placementTime;
            _placementTime = gameTime;

            // Lifespan is reduced by milliseconds of game time.
            Lifespan -= offset;
            if (Lifespan < 0)
            {
                IsExpired = true;
            }

            // For example, a 16 ms frame with multiplier 1 moves the flyer up by 0.7 * 16 / 8 =
            // 1.4 px.
            _updatedY -= SpeedMultiplier * SPEED * offset / REFERENCE_TIMESPAN_MS;
            AnchorY = (int)_updatedY;
            // The flyer expires only when its whole height is above the top edge, that is, when
            // AnchorY is below -Height.
            if (AnchorY < (0 - Height))
            {
                IsExpired = true;
            }
        }

        public override void Draw()
        {
            if (IsExpired)
            {
                return;
            }
            base.Draw();
        }

        protected override void DrawFace()
        {
            // The face and border are drawn with the control's current transparency.
            DrawFace(GetTransparency());
        }

        protected override void DrawBorder()
        {
            DrawBorder(GetTransparency());
        }

        protected override void DrawConent()
        {
            // The content is drawn with 0 instead of GetTransparency().
            DrawConent(0);
        }

        #endregion
    }
}
