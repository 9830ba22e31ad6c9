/*
 * Exposes script-callable constructors for GUI buttons: RegisterModules binds two handlers under
 * the name "button" in the "modules.ui" group, one taking ten arguments and one taking eleven with
 * an extra height. Each handler reads its arguments by position and builds a GuiControls button
 * anchored at the given point, drawing its face and frame by colour and applying the helper's
 * default borders and paddings. It then adds the button to the named layer of whichever screen is
 * active at call time. It returns the button's Id as a string value that later script calls can
 * use to find it.
 */
using System.Collections.Generic;
using System.Threading;
using RalveTra;
using BrileDexManager;

using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiCommons.Types;
using GuiControls.Controls;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Controls
{
    using Helpers = GameScriptHandler.BrileDexHandlers.Helpers;

    public static class Button
    {
        /// <summary>
        /// The order of each DocumentedParameter list is the order in which the matching handler
        /// indexes its parameters, so adding, removing or moving an entry means changing that
        /// handler's indices as well.
        /// </summary>
        public static void RegisterModules()
        {


            List<DocumentedParameter> paramNav;


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "text", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "tooltip", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "enabled", ElementType = "bool", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "alignment", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "colorset", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            // Ten-parameter form without a height, bound to Hnd_button.
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "button", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_button);


            paramNav = new List<DocumentedParameter> { new DocumentedParameter { ElementName = "text", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "tooltip", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "enabled", ElementType = "bool", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "X", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "Y", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "alignment", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "colorset", ElementType = "string", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "width", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "height", ElementType = "int", ElementDocumentation = "" }, new DocumentedParameter { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" } };
            // The same name "button" is registered again with height inserted before layerName, so
            // layerName moves from index 9 to index 10 in Hnd_button_Alt01; the two registrations
            // differ only in their parameter lists.
            Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "button", ElementDocumentation = "" }, paramNav.ToArray(), Hnd_button_Alt01);



        }





        /// <summary>
        /// Handles the ten-argument form; parameters must hold at least ten values in the
        /// registered order, because indices 0 to 9 are read directly without any count check.
        /// </summary>
        public static VariableValue Hnd_button(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var text = parameters[0].CastToString();
            var tooltip = parameters[1].CastToString();
            var linkedAction = parameters[2].CastToString();
            var enabled = parameters[3].CastToBool();
            var x = parameters[4].CastToInt();
            var y = parameters[5].CastToInt();
            var alignment = parameters[6].CastToString();
            var colorset = parameters[7].CastToString();
            var width = parameters[8].CastToInt();
            var layerName = parameters[9].CastToString();


            // The alignment text is turned into an anchor type by the shared enum helper, and that
            // anchor type is passed to Anchor together with X and Y.
            GuiCommons.Types.EAnchorType alignment_ENUM = Helpers.Enums.Parse_EAnchorType(alignment);
            var button = new GuiControls.Controls.Button();
            button.Anchor(x, y, alignment_ENUM);
            // In this form the height is passed as -1, while the script's width is handed to the
            // helper unchanged.
            Helpers.Control.SetWidthAndHeight(button, width, -1, true);
            button.ColorSetName = colorset;
            button.Content = GameControls.UFactory.Content.FctText.ForButtonText(text);
            // Tooltip is assigned only for a non-empty string, so an empty or null tooltip leaves
            // the button's Tooltip property untouched.
            if (!string.IsNullOrEmpty(tooltip))
            {
                button.Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(tooltip);
            }
            button.LinkedAction = linkedAction;
            button.Enabled = enabled;
            button.Name = "experimental!";
            button.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.UseColor;
            button.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.UseColor;
            Helpers.Control.SetDefaultBorders(button);
            Helpers.Control.SetDefaultPaddings(button);
            // The layer is looked up on the screen that is active at this moment, and the button
            // is stored there under its own Id, the same Id the script receives back.
            GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).AddComponent(button.Id, button);
            button.Refresh();
            // The result is a string-typed script value holding the Id, which the caller must keep
            // to refer to this button later.
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturnX.SetValue(button.Id);
            return toReturnX;
        }
        /// <summary>
        /// Eleven-argument form, identical to Hnd_button except that index 9 is the height passed
        /// on to SetWidthAndHeight and layerName is read from index 10.
        /// </summary>
        public static VariableValue Hnd_button_Alt01(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
        {
            var text = parameters[0].CastToString();
            var tooltip = parameters[1].CastToString();
            var linkedAction = parameters[2].CastToString();
            var enabled = parameters[3].CastToBool();
            var x = parameters[4].CastToInt();
            var y = parameters[5].CastToInt();
            var alignment = parameters[6].CastToString();
            var colorset = parameters[7].CastToString();
            var width = parameters[8].CastToInt();
            var height = parameters[9].CastToInt();
            var layerName = parameters[10].CastToString();


            GuiCommons.Types.EAnchorType alignment_ENUM = Helpers.Enums.Parse_EAnchorType(alignment);
            var button = new GuiControls.Controls.Button();
            button.Anchor(x, y, alignment_ENUM);
            Helpers.Control.SetWidthAndHeight(button, width, height, true);
            button.ColorSetName = colorset;
            button.Content = GameControls.UFactory.Content.FctText.ForButtonText(text);
            if (!string.IsNullOrEmpty(tooltip))
            {
                button.Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(tooltip);
            }
            button.LinkedAction = linkedAction;
            button.Enabled = enabled;
            button.Name = "experimental!";
            button.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.UseColor;
            button.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.UseColor;
            Helpers.Control.SetDefaultBorders(button);
            Helpers.Control.SetDefaultPaddings(button);
            GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).AddComponent(button.Id, button);
            button.Refresh();
            var toReturnX = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
            toReturnX.SetValue(button.Id);
            return toReturnX;
        }
    }
}
