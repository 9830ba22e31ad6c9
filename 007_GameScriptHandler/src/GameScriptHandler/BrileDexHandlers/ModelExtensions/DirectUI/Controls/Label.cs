/*
 * Exposes script-callable commands under the "modules.ui" solver that place a text caption on a
 * layer of the active screen. RegisterModules declares two parameter lists for the same "label"
 * name, one with a backcolor entry and one without, and binds each to its own handler. Both
 * handlers read arguments by position and build a borderless Button that carries text content.
 * Each then attaches the Button to the layer named by the last argument, refreshes it and returns
 * its Id to the script as a string, which later calls can use to find the control.
 */
using System;
using RalveTra;
using System.Collections.Generic;
using System.Threading;
using BrileDexManager;
using GuiCommons.Types;
using GameScriptHandler.BrileDexHandlers.Helpers;
using GuiControls.Controls;
using GuiControls.Content;
using GuiControls;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Controls
{
	public static class Label
	{
		/// <summary>
		/// Scripts reach the handlers through these registrations, so this must run before any
		/// script calls label.
		/// </summary>
		public static void RegisterModules()
		{
			// The order of entries matches the indices Hnd_label reads: text 0, fontColor 1, font
			// 2, textAling 3, X 4, Y 5, alignment 6, width 7, backcolor 8, layerName 9.
			List<DocumentedParameter> doc = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "text",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "fontColor",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "font",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "textAling",
					ElementType = "string",
					ElementDocumentation = ""
				},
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
					ElementName = "alignment",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "width",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "backcolor",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};

			// Both registrations use the same module and name. They differ only in the parameter
			// list, ten entries here against nine in doc02, and in the handler they bind.
			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "label", ElementDocumentation = ""}, doc.ToArray() , Hnd_label);

			List<DocumentedParameter> doc02 = new List<DocumentedParameter>()
			{
				new DocumentedParameter {
					ElementName = "text",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "fontColor",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "font",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "textAling",
					ElementType = "string",
					ElementDocumentation = ""
				},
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
					ElementName = "alignment",
					ElementType = "string",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "width",
					ElementType = "int",
					ElementDocumentation = ""
				},
				new DocumentedParameter {
					ElementName = "layerName",
					ElementType = "string",
					ElementDocumentation = ""
				}
			};
			// Bound to Hnd_label_Alt01, which has no backcolor argument and always paints the face
			// in a fixed color.
			Solver.Instance.RegisterSolver("modules.ui", new Documented { ElementName = "label", ElementDocumentation = ""}, doc02.ToArray() , Hnd_label_Alt01);
		}

			/// <summary>
			/// Reads arguments by position, so a list shorter than nine elements throws from the
			/// List indexer before any control is built.
			/// </summary>
			public static VariableValue Hnd_label(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{

				var Xtext = parameters[0].CastToString();
				var XfontColor = parameters[1].CastToString();
				var Xfont = parameters[2].CastToString();
				var XtextAling = parameters[3].CastToString();
				var X = parameters[4].CastToInt();
				var Y = parameters[5].CastToInt();
				var Xalignment = parameters[6].CastToString();
				var width = parameters[7].CastToInt();
				var Xbackcolor = parameters[8].CastToString();
				// Taken from the end of the list rather than from a fixed index, so with ten
				// arguments it is the tenth one.
				var XlayerName = parameters[parameters.Count - 1].CastToString();

				// These three parsers turn script strings into anchor, color and text-alignment
				// values; what they do with unknown text is decided inside Enums.
				EAnchorType alignment = Enums.Parse_EAnchorType(Xalignment);
				Color fontColor = Enums.Parse_Color(XfontColor);
				EHorizontalAlignment textAlign = Enums.Parse_EHorizontalAlignment(XtextAling);

				// A Button serves as the caption control, with the text held in its Content.
				GuiControls.Controls.Button c = new GuiControls.Controls.Button();
				c.Anchor(X,Y,alignment);
				c.SetWidthAndHeight(width,-1,true);
				// The casts that follow assume the factory returns TextContent; any other content
				// type makes them throw InvalidCastException.
				c.Content = GameControls.UFactory.Content.FctText.ForButtonText(Xtext);
				((TextContent)c.Content).TextColor = fontColor;
				((TextContent)c.Content).Font = Xfont;
				((TextContent)c.Content).HAlign = textAlign;

				// The face defaults to the built-in color, and an empty, null or "ABSENT"
				// backcolor in any case switches it off. For example, "absent" gives no face,
				// while "ColorBlack" keeps the face drawn in that color.
				c.FaceDrawingMethod = EFaceDrawingMethod.BuiltInColor;
				if(string.IsNullOrEmpty(Xbackcolor) || string.Equals(Xbackcolor,"ABSENT",StringComparison.InvariantCultureIgnoreCase) )
				{
					c.FaceDrawingMethod = EFaceDrawingMethod.None;
				}
				// Assigned even when the face was switched off, so the control always stores the
				// raw argument.
				c.FaceBuiltInColor = Xbackcolor;

				c.FrameDrawingMethod = EFrameDrawingMethod.None;

				c.SetZeroBorders();
				c.SetDefaultPaddings();
				// The same fixed transparency is used by both label handlers.
				c.Transparency = 0.65f;
				// The layer is looked up on whichever screen is active at call time, and the
				// control is stored there under its own Id.
				ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName).AddComponent(c.Id, c);

				// Refresh runs only after the control has been added to the layer.
				c.Refresh();
				// The returned Id is the handle that scripts pass back to later calls.
				VariableValue val = new VariableValue(new ValueTypeDef("string"));
				val.SetValue(c.Id);
				return val;
			}

			/// <summary>
			/// Builds the same control as Hnd_label from nine arguments; layerName is the last one,
			/// at index 8.
			/// </summary>
			public static VariableValue Hnd_label_Alt01(string method, List<VariableValue> parameters, CancellationToken ct, string threadId)
			{

				var Xtext = parameters[0].CastToString();
				var XfontColor = parameters[1].CastToString();
				var Xfont = parameters[2].CastToString();
				var XtextAling = parameters[3].CastToString();
				var X = parameters[4].CastToInt();
				var Y = parameters[5].CastToInt();
				var Xalignment = parameters[6].CastToString();
				var width = parameters[7].CastToInt();
				var XlayerName = parameters[parameters.Count - 1].CastToString();

				EAnchorType alignment = Enums.Parse_EAnchorType(Xalignment);
				Color fontColor = Enums.Parse_Color(XfontColor);
				EHorizontalAlignment textAlign = Enums.Parse_EHorizontalAlignment(XtextAling);

				GuiControls.Controls.Button c = new GuiControls.Controls.Button();
				c.Anchor(X,Y,alignment);
				c.SetWidthAndHeight(width,-1,true);
				c.Content = GameControls.UFactory.Content.FctText.ForButtonText(Xtext);
				((TextContent)c.Content).TextColor = fontColor;
				((TextContent)c.Content).Font = Xfont;
				((TextContent)c.Content).HAlign = textAlign;

				c.FaceDrawingMethod = EFaceDrawingMethod.BuiltInColor;
				// With no backcolor argument, the face is always drawn, in this fixed color.
				c.FaceBuiltInColor = "ColorBlack";

				c.FrameDrawingMethod = EFrameDrawingMethod.None;

				c.SetZeroBorders();
				c.SetDefaultPaddings();
				c.Transparency = 0.65f;
				ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(XlayerName).AddComponent(c.Id, c);

				c.Refresh();
				VariableValue val = new VariableValue(new ValueTypeDef("string"));
				val.SetValue(c.Id);
				return val;
			}
	}
}
