/*
 * Registers four control-editing functions under modules.ui (setName, tooltip, visible and
 * zIndex), each in its own static class with a RegisterModules method and one handler. Every
 * handler resolves a layer by its code on
 * GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen, looks up a control in that layer
 * by the controlId argument, and changes one property of the control before returning null.
 * Because the lookup goes through the screen that is active at call time, the same call can reach
 * a different control after a screen change. Argument order differs: setName takes the layer
 * second, while tooltip, visible and zIndex take it last.
 */
using RalveTra;
using GuiCommons.Types;
using System.Collections.Generic;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Helpers
{
    public static class SetName
    {
        public static void RegisterModules()
        {
            // Order is controlId, layerName, name, matching indexes 0, 1 and 2 in Hnd_setName.
            var setNameParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "controlId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "name", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.ui",
                new Documented() { ElementName = "setName", ElementDocumentation = "" },
                setNameParamList.ToArray(),
                Hnd_setName);
        }

        /// <summary>
        /// Unlike the other handlers, this one finds the control with GetComponentByName and
        /// detects a missing control by a null result, throwing a plain Exception. Otherwise it
        /// overwrites the control's Name with the third argument.
        /// </summary>
        public static VariableValue Hnd_setName(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string controlId = parameters[0].CastToString();
            string layer = parameters[1].CastToString();
            string name = parameters[2].CastToString();

            GuiCommons.Types.LayerTypes.IScreenLayer sl = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layer);

            GuiCommons.Types.IGuiControl c = sl.GetComponentByName(controlId);

            if (c == null)
            {
                throw new System.Exception("Control not found!");
            }

            c.Name = name;

            return null;
        }
    }

    public static class Tooltip
    {
        public static void RegisterModules()
        {
            // Here the layer comes third, after the tooltip text, so callers cannot reuse the
            // setName argument order.
            var tooltipParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "controlId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "tooltip", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.ui",
                new Documented() { ElementName = "tooltip", ElementDocumentation = "" },
                tooltipParamList.ToArray(),
                Hnd_tooltip);
        }

        /// <summary>
        /// A missing control is skipped without error, unlike visible and zIndex, which throw.
        /// Non-empty text is turned into tooltip content by
        /// GameControls.UFactory.Content.FctText.ForTooltip, while null or empty text sets Tooltip
        /// to null. For example, passing "" as the tooltip clears any existing tooltip on the
        /// control.
        /// </summary>
        public static VariableValue Hnd_tooltip(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string controlId = parameters[0].CastToString();
            string value = parameters[1].CastToString();
            string layer = parameters[2].CastToString();

            GuiCommons.Types.LayerTypes.IScreenLayer sl = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layer);

            if (sl.HasComponent(controlId))
            {
                GuiCommons.Types.IFrameControl c = sl.GetComponent(controlId);

                if (!string.IsNullOrEmpty(value))
                {
                    c.Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(value);
                }
                else
                {
                    c.Tooltip = null;
                }
            }

            return null;
        }
    }

    public static class Visible
    {
        public static void RegisterModules()
        {
            var visibleParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "controlId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "visible", ElementType = "bool", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.ui",
                new Documented() { ElementName = "visible", ElementDocumentation = "" },
                visibleParamList.ToArray(),
                Hnd_visible);
        }

        /// <summary>
        /// Reads the bool at index 1 with CastToBool and the layer code at index 2, then sets
        /// Visible on the control found in that layer.
        /// </summary>
        public static VariableValue Hnd_visible(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string controlId = parameters[0].CastToString();
            bool value = parameters[1].CastToBool();
            string layer = parameters[2].CastToString();

            GuiCommons.Types.LayerTypes.IScreenLayer sl = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layer);

            // A missing id raises a plain Exception with the message Control not found! before
            // GetComponent is ever called.
            if (!sl.HasComponent(controlId))
            {
                throw new System.Exception("Control not found!");
            }

            GuiCommons.Types.IFrameControl c = sl.GetComponent(controlId);

            c.Visible = value;

            return null;
        }
    }

    public static class ZIndex
    {
        public static void RegisterModules()
        {
            var zIndexParamList = new List<DocumentedParameter>()
            {
                new DocumentedParameter() { ElementName = "controlId", ElementType = "string", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "zIndex", ElementType = "int", ElementDocumentation = "" },
                new DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" },
            };

            BrileDexManager.Solver.Instance.RegisterSolver(
                "modules.ui",
                new Documented() { ElementName = "zIndex", ElementDocumentation = "" },
                zIndexParamList.ToArray(),
                Hnd_zIndex);
        }

        /// <summary>
        /// Same lookup and failure path as Hnd_visible, but index 1 is read with CastToInt.
        /// </summary>
        public static VariableValue Hnd_zIndex(
            string method,
            List<VariableValue> parameters,
            CancellationToken ct,
            string threadId)
        {
            string controlId = parameters[0].CastToString();
            int value = parameters[1].CastToInt();
            string layer = parameters[2].CastToString();

            GuiCommons.Types.LayerTypes.IScreenLayer sl = GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layer);

            if (!sl.HasComponent(controlId))
            {
                throw new System.Exception("Control not found!");
            }

            // The result of GetComponent is held as IGuiControl here, whereas Hnd_visible and
            // Hnd_tooltip use IFrameControl. ZIndex receives the integer argument as given, with
            // no range check, so negative values pass straight through.
            GuiCommons.Types.IGuiControl c = sl.GetComponent(controlId);

            c.ZIndex = value;

            return null;
        }
    }
}
