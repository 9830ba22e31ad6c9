/*
 * A control whose Content is a ProgressbarContent; it picks the tooltip to show from the mouse
 * position. The tooltip assigned through Tooltip is remembered in _barTooltip and serialized after
 * the base data. When the tooltip source is this bar and the bar holds the mouse press, the
 * content supplies a tooltip and a sub-control under the mouse. Tooltip-available is then fired
 * for that sub-control, or for the bar itself.
 */
using GuiControls.Content;
using GuiCommons;
using GuiCommons.Serialization;
using GuiCommons.Serialization.Extensions;
using GuiCommons.Types;

namespace GuiControls.Controls
{
    public class ProgressBar : SimpleControl
    {
        private IGuestContent _barTooltip;

        public ProgressbarContent PBContent
        {
            // Throws InvalidCastException if Content holds another type.
            get => (ProgressbarContent)Content;
            set => Content = value;
        }

        /// <summary>
        /// Kept in both places so the bar-wide tooltip can be restored after a content tooltip
        /// replaces base.Tooltip.
        /// </summary>
        public override IGuestContent Tooltip { get => base.Tooltip; set { base.Tooltip = value; _barTooltip = value; } }

        public override SaveBlock Serialize()
        {
            var x = base.Serialize();
            x.Childs.Add(_barTooltip.ToBlock());
            return x;
        }

        public override int Deserialize(SaveBlock block)
        {
            var x = base.Deserialize(block);
            _barTooltip = block.Childs[x].ToIBlockSerializable<IGuestContent>();
            return x + 1;
        }

        public override void Init()
        {
            // Recaptures the current tooltip before base initialization.
            _barTooltip = Tooltip;
            base.Init();
        }

        protected override bool ShouldTooltipAvailable(object source)
        {
            // Returns true for any other source, or when the mouse press belongs to another
            // control; only this bar's own press reaches the lookup below.
            if (((IGuiControl)source).Id != Id)
            {
                return true;
            }
            if (Singleton.Instance.UserInputState.MousePressControl != this.Id)
            {
                return true;
            }

            var state = Singleton.Instance.UserInputState.MouseState;
            // Marks mouse input handled before the content is queried.
            Singleton.Instance.UserInputState.MouseInputHandled = true;
            IGuestContent toolTip = PBContent.GetTooltip(ClientRectangle, state.X, state.Y, ParentViewport);
            var tooltiped = PBContent.GetTooltiped(ClientRectangle, state.X, state.Y);
            if (toolTip == null)
            {
                base.Tooltip = _barTooltip;
            }
            else
            {
                base.Tooltip = toolTip;
            }

            if (tooltiped != null)
            {
                tooltiped.ParentViewport = ParentViewport;
                // The sub-control is nudged 10 units right and updated before it carries the
                // tooltip.
                tooltiped.AnchorX += 10;
                tooltiped.UpdateBeforeInput();
                tooltiped.Tooltip = base.Tooltip;
                ((GuiCommons.Types.GUI.ILinkedToLinkedToAction)tooltiped).LinkedToActionComponent = new GuiCommons.Types.GUI.LinkedToAction(LinkedAction)
                {
                    HasAction = HasAction,
                    Tooltip = base.Tooltip,
                    GuiControl = tooltiped
                };
                DoFireTooltipAvailable(tooltiped);
            }
            else
            {
                // Without a sub-control the bar's own tooltip is used, even if the content
                // returned one above.
                base.Tooltip = _barTooltip;
                _linkedToActionComponent = new GuiCommons.Types.GUI.LinkedToAction(LinkedAction)
                {
                    HasAction = HasAction,
                    Tooltip = _barTooltip,
                    GuiControl = this
                };
                DoFireTooltipAvailable(this);
            }

            // Always false once this bar's own press has been handled here.
            return false;
        }
    }
}
