/*
 * Registers five "modules.ui" commands that create and update progress bars on layers of the
 * active screen. "pBar" builds a plain ProgressBar and "mBar" a MilestonedProgressBar, both from
 * the same eight positional arguments, and each returns the new control's Id. "pBarValue",
 * "pBarMillestone" and "mBarClearMillestones" take such an Id plus a layer code and look the
 * control up on that layer. They change it only if it is there and return null either way. A
 * create call's Id must therefore come back with the same layerName used to create it.
 */
using RalveTra;
using System.Collections.Generic;
using System.Threading;
using BrileDexManager;
using GuiCommons.Types;
using GuiCommons.Types.LayerTypes;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiControls.Controls;
using GuiControls.Content;
using GuiControls;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Controls
{
	public static class Pbar
	{
		public static void RegisterModules()
		{
			// Index order used by Hnd_pBar: X 0, Y 1, width 2, height 3, max 4, tooltip 5,
			// background 6, layerName 7.
			List<DocumentedParameter> doc = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "X",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "Y",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "width",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "height",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "max",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "tooltip",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "background",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};

			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "pBar", ElementDocumentation = ""}, doc.ToArray() , Hnd_pBar);

			// Index order for Hnd_pBarValue: controlId 0, value 1, valueColor 2, valueTooltip 3,
			// layerName 4.
			List<DocumentedParameter> doc02 = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "controlId",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "value",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "valueColor",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "valueTooltip",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};

			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "pBarValue", ElementDocumentation = ""},
				doc02.ToArray() , Hnd_pBarValue);

			// Same shape as the pBar list, since Hnd_mBar reads the same indices.
			List<DocumentedParameter> doc03 = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "X",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "Y",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "width",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "height",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "max",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "tooltip",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "background",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};

			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "mBar", ElementDocumentation = ""}, doc03.ToArray() , Hnd_mBar);

			// Same shape as the pBarValue list; here value and valueColor feed AddMilestone
			// instead of SetValue.
			List<DocumentedParameter> doc04 = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "controlId",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "value",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "valueColor",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "valueTooltip",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};

			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "pBarMillestone", ElementDocumentation = ""},
				doc04.ToArray() , Hnd_pBarMillestone);

			// Clearing milestones needs only the control Id and its layer.
			List<DocumentedParameter> doc05 = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "controlId",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};

			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "mBarClearMillestones", ElementDocumentation = ""},
				doc05.ToArray() , Hnd_mBarClearMillestones);
		}

			/// <summary>
			/// Unlike the label handlers there is no alignment argument, so the anchor is always
			/// TopLeft.
			/// </summary>
			public static VariableValue Hnd_pBar(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{

				var X = parameters[0].CastToInt();
				var Y = parameters[1].CastToInt();
				var width = parameters[2].CastToInt();
				var height = parameters[3].CastToInt();
				var max = parameters[4].CastToInt();
				var XTooltip = parameters[5].CastToString();
				var Xbackground = parameters[6].CastToString();
				var XlayerName = parameters[7].CastToString();

				ProgressBar pBar = new ProgressBar();
				pBar.Anchor(X,Y,EAnchorType.TopLeft);
				pBar.SetWidthAndHeight(width,height,true);

				pBar.Enabled = true;
				pBar.Name = "experimental!";

				pBar.FaceDrawingMethod = EFaceDrawingMethod.None;
				pBar.FrameDrawingMethod = EFrameDrawingMethod.None;
				// This zero-border call is the one setup step where pBar differs from mBar, which
				// uses default borders.
				pBar.SetZeroBorders();
				pBar.SetZeroPaddings();

				// MaxValue comes from the max argument, and margins are zero on every side.
				pBar.PBContent = new ProgressbarContent()
				{
					BackgroundColor = Xbackground,
					Margins = new Sides(0),
					MaxValue = max
				};

				// A null or empty tooltip leaves Tooltip unassigned rather than setting empty
				// text.
				if(!string.IsNullOrEmpty(XTooltip))
				{
					pBar.Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(XTooltip);
				}


				// Init runs after content and tooltip are in place and before the bar is added to
				// the layer.
				pBar.Init();

				ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName).AddComponent(pBar.Id, pBar);
				pBar.Refresh();

				VariableValue val = new VariableValue(new ValueTypeDef("string"));
				val.SetValue(pBar.Id);
				return val;

			}


			/// <summary>
			/// Builds the tooltip content before checking the Id, so that content is discarded when
			/// the control is missing. When valueTooltip is empty, tc stays null and is passed to
			/// SetValue as null.
			/// </summary>
			public static VariableValue Hnd_pBarValue(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{
				var controlId = parameters[0].CastToString();
				var value = parameters[1].CastToInt();
				var XValueColor = parameters[2].CastToString();
				var XValueHint = parameters[3].CastToString();
				var XlayerName = parameters[4].CastToString();

				// The layer comes from the screen active now, so after a screen change this lookup
				// targets the new screen's layer.
				IScreenLayer ISC = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName);
				TextContent tc = null;
				if(!string.IsNullOrEmpty(XValueHint))
				{
					tc = GameControls.UFactory.Content.FctText.ForTooltip(XValueHint);
				}
				// When the Id is missing nothing changes; when it is present, the component must
				// cast to ProgressBar or the call throws.
				if(ISC.HasComponent(controlId))
				{
					((ProgressBar)ISC.GetComponent(controlId)).PBContent.SetValue(XValueColor,value,tc);
				}

				return null;
			}


			/// <summary>
			/// Mirrors Hnd_pBar with a MilestonedProgressBar, reading the same eight arguments in
			/// the same order.
			/// </summary>
			public static VariableValue Hnd_mBar(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{

				var X = parameters[0].CastToInt();
				var Y = parameters[1].CastToInt();
				var width = parameters[2].CastToInt();
				var height = parameters[3].CastToInt();
				var max = parameters[4].CastToInt();
				var XTooltip = parameters[5].CastToString();
				var Xbackground = parameters[6].CastToString();
				var XlayerName = parameters[7].CastToString();

				MilestonedProgressBar pBar = new MilestonedProgressBar();
				pBar.Anchor(X,Y,EAnchorType.TopLeft);
				pBar.SetWidthAndHeight(width,height,true);

				pBar.Enabled = true;
				pBar.Name = "experimental!";

				pBar.FaceDrawingMethod = EFaceDrawingMethod.None;
				pBar.FrameDrawingMethod = EFrameDrawingMethod.None;
				// Default borders here, where Hnd_pBar zeroes them.
				pBar.SetDefaultBorders();
				pBar.SetZeroPaddings();

				pBar.PBContent = new ProgressbarContent()
				{
					BackgroundColor = Xbackground,
					Margins = new Sides(0),
					MaxValue = max
				};

				if(!string.IsNullOrEmpty(XTooltip))
				{
					pBar.Tooltip =GameControls.UFactory.Content.FctText.ForTooltip(XTooltip);
				}


				pBar.Init();

				ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName).AddComponent(pBar.Id, pBar);
				pBar.Refresh();

				VariableValue val = new VariableValue(new ValueTypeDef("string"));
				val.SetValue(pBar.Id);
				return val;

			}

			/// <summary>
			/// Adds a milestone at the given value with the given color and an optional tooltip.
			/// The component found must cast to MilestonedProgressBar, or the call throws
			/// InvalidCastException.
			/// </summary>
			public static VariableValue Hnd_pBarMillestone(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{
				var controlId = parameters[0].CastToString();
				var value = parameters[1].CastToInt();
				var XValueColor = parameters[2].CastToString();
				var XValueHint = parameters[3].CastToString();
				var XlayerName = parameters[4].CastToString();

				IScreenLayer ISC = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName);
				GuiControls.Content.TextContent tc = null;
				if(!string.IsNullOrEmpty(XValueHint))
				{
					tc = GameControls.UFactory.Content.FctText.ForTooltip(XValueHint);
				}
				if(ISC.HasComponent(controlId))
				{
					((MilestonedProgressBar)ISC.GetComponent(controlId)).AddMilestone(XValueColor,value,tc);
				}
				return null;
			}

			/// <summary>
			/// Calls ClearMilestones on the bar with this Id; an absent Id leaves the layer
			/// unchanged, and null is returned in both cases.
			/// </summary>
			public static VariableValue Hnd_mBarClearMillestones(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{
				var controlId = parameters[0].CastToString();
				var XlayerName = parameters[1].CastToString();

				IScreenLayer ISC = ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName);
				if(ISC.HasComponent(controlId))
				{
					((MilestonedProgressBar)ISC.GetComponent(controlId)).ClearMilestones();
				}
				return null;
			}
	}
}
