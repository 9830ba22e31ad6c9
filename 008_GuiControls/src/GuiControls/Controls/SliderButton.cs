using System;
using Engine3DProxy.Helpers;
using Engine3DProxy.Helpers.Drawing;
using GuiCommons;
using GuiCommons.Input;
using GuiCommons.Messaging;
using GuiCommons.Serialization;
using GuiCommons.Types;
using Point = GuiCommons.Types.Point;
using Rect = GuiCommons.Types.Rectangle;

namespace GuiControls.Controls
{
    /// <summary>
    /// Slider has built in action to execute when user drags it across screen.
    /// </summary>
    public class SliderButton : HighlightableImprecise
    {
        #region Constructors


        /// <summary>
        /// Default slider button used as the thumb of a scrollbar.
        /// </summary>
        public SliderButton()
        {
            LinkedAction = "/* */";
        }


        #endregion

        #region validation

        /// <summary>
        /// Whether the host control should fill the thumb area.
        /// </summary>
        public bool UseThumbArea { get; set; }
        /// <summary>
        /// Radius of the hitbox/hovering area used to fill the scrollbar.
        /// </summary>
        public int ThumbRadiusVertical { get; set; } = 50;
        /// <summary>
        /// Radius of the hitbox/hovering area used to fill the scrollbar.
        /// </summary>
        public int ThumbRadiusHorizontal { get; set; } = 50;

        /// <summary>
        /// Tint color for the thumb.
        /// </summary>
        public Color ThumbColor { get; set; } = Color.RoyalBlue;


        /// <summary>
        /// Hit area for receiving input.
        /// </summary>
        private Rect _hitTestHostEnlargedRect = new Rect(0, 0, 0, 0);
        /// <summary>
        /// Viewport used for drawing the thumb.
        /// </summary>
        private ContainerViewport _drawingThumbViewport = new ContainerViewport();

        /// <summary>
        /// Whether the thumb should appear in debug draw mode. Debug draw shows green dot instead of the regular texture.
        /// </summary>
        public bool DebugThumb { get; set; }

        /// <summary>
        /// Whether the host is currently in sight of the screen.
        /// </summary>
        private bool _inSight = false;

        #endregion


        /// <summary>
        /// With UseThumbArea, hit testing uses a square around the slider's top-left corner instead
        /// of the button's own area. It reports no hit while the parent viewport has zero area.
        /// </summary>
        protected override bool IsMouseOver(MouseState mouseState)
        {
            if (!UseThumbArea)
            {
                return base.IsMouseOver(mouseState);
            }
            else
            {
                if (!_inSight)
                {
                    return false;
                }

                return _hitTestHostEnlargedRect.Contains(new Point(mouseState.Position.X, mouseState.Position.Y));
            }
        }
        protected override bool MouseInHostsVisibleArea(MouseState mouseState)
        {
            if (!UseThumbArea)
            {
                return base.MouseInHostsVisibleArea(mouseState);
            }
            else
            {
                if (!_inSight)
                {
                    return false;
                }

                return _hitTestHostEnlargedRect.Contains(new Point(mouseState.Position.X, mouseState.Position.Y));
            }
        }

        protected override void DrawFace()
        {
            if (!UseThumbArea)
            {
                base.DrawFace();
                return;
            }

            if (!Visible)
            {
                return;
            }

            base.DrawFace();

            // The debug fill is drawn over the regular face, and only while the thumb is in sight.
            if (DebugThumb)
            {
                if (!_inSight)
                {
                    return;
                }
                var effectiveTransparency = GetTransparency();
                Face.DrawTrueColor(ThumbColor, effectiveTransparency, _hitTestHostEnlargedRect, _drawingThumbViewport);
            }
        }

        protected override void UpdateMyViewport()
        {
            base.UpdateMyViewport();

            if (!UseThumbArea)
            {
                return;
            }

            // The square sits on the client top-left corner shifted by the container's outer
            // slide. Example: corner (200,100) and radius 50 give (150,50,100,100).
            _hitTestHostEnlargedRect = new Rect(ClientRectangle.X + Container.ParentViewport.XSlide - ThumbRadiusHorizontal,
                ClientRectangle.Y + Container.ParentViewport.YSlide - ThumbRadiusHorizontal,
                2 * ThumbRadiusHorizontal, 2 * ThumbRadiusHorizontal);

            // The slide is zero because the slide is already in the rectangle above; only the
            // container's clip rectangle applies.
            _drawingThumbViewport = new ContainerViewport()
            {
                Viewport = new Rect(Container.ParentViewport.Viewport.X, Container.ParentViewport.Viewport.Y, Container.ParentViewport.Viewport.Width,
                    Container.ParentViewport.Viewport.Height),
                XSlide = 0,
                YSlide = 0
            };

            // A null ParentViewport makes both lifted comparisons false, so the thumb counts as
            // out of sight.
            _inSight = (ParentViewport?.Viewport.Height > 0 && ParentViewport?.Viewport.Width > 0);
        }
    }
}
