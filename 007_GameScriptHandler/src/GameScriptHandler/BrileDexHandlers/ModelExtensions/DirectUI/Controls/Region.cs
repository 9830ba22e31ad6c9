/*
 * Registers four script keywords in the "modules.ui" group. Their handlers build GUI controls from
 * positional script arguments and place them on a named layer of the active screen.
 * RegisterModules pairs each keyword name with a documented parameter list and a handler, and the
 * list order matches the indices the handler reads. Each handler reads its arguments, configures a
 * new control, adds it to the layer with AddComponent, calls Refresh, and returns the control's Id
 * as a string value. The exists, remove and eventHandler keywords take that Id as their controlId,
 * together with the same layerName.
 */
using RalveTra;
using System.Threading;

namespace GameScriptHandler.BrileDexHandlers.ModelExtensions.DirectUI.Controls {

	/// <summary>
	///  Region-related scripted KeyWords
	/// </summary>
	public static class Region {

		#region MAIN METHODS
			/// <summary>
			///  Call in order to add the KeyWords to the EventHandler
			/// </summary>
			public static void RegisterModules() {
				//----
				System.Collections.Generic.List<RalveTra.DocumentedParameter> docParamInfo;
				//----
				docParamInfo = new System.Collections.Generic.List<RalveTra.DocumentedParameter> {
					new RalveTra.DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "resourceId", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "tooltip", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "tint", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "x1...yn", ElementType = "int", ElementDocumentation = "", ElementAttribute = "params" },
					new RalveTra.DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
				};
				// The handler expects arguments in this list's order: nine fixed values, then a
				// run of coordinate integers marked "params", then layerName last.
				// Hnd_regionDecorationNoGradient finds layerName by counting from the end, not by
				// a fixed index.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "regionDecorationNoGradient", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_regionDecorationNoGradient
				);
				//----
				docParamInfo = new System.Collections.Generic.List<RalveTra.DocumentedParameter> {
					new RalveTra.DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "resourceId", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "tooltip", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "tint", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "x1...yn", ElementType = "int", ElementDocumentation = "", ElementAttribute = "params" },
					new RalveTra.DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
				};
				// Same parameter layout as regionDecorationNoGradient; only the handler differs,
				// in tooltip handling and content transparency.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "regionDecoration", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_regionDecoration
				);
				//----
				docParamInfo = new System.Collections.Generic.List<RalveTra.DocumentedParameter> {
					new RalveTra.DocumentedParameter() { ElementName = "cmName", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "resourceId", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "X", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "Y", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "width", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "height", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
				};
				// decoration has no polygon, tint, tooltip or linked action: seven fixed arguments
				// that Hnd_decoration reads at indices 0 to 6.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "decoration", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_decoration
				);
				//----
				docParamInfo = new System.Collections.Generic.List<RalveTra.DocumentedParameter> {
					new RalveTra.DocumentedParameter() { ElementName = "tooltip", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "linkedAction", ElementType = "string", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "x1", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "y1", ElementType = "int", ElementDocumentation = "" },
					new RalveTra.DocumentedParameter() { ElementName = "...", ElementType = "int", ElementDocumentation = "", ElementAttribute = "params" },
					new RalveTra.DocumentedParameter() { ElementName = "layerName", ElementType = "string", ElementDocumentation = "" }
				};
				// screenRegion puts tooltip and linkedAction first, then the coordinate run, then
				// layerName; it takes no texture, position or size arguments.
				BrileDexManager.Solver.Instance.RegisterSolver(
					"modules.ui",
					new RalveTra.Documented() { ElementName = "screenRegion", ElementDocumentation = "" },
					docParamInfo.ToArray(),
					Hnd_screenRegion
				);
				//----
			}
		#endregion MAIN METHODS

		#region KEYWORDS HANLDERS
			/// <summary>
			/// Handler for regionDecorationNoGradient: builds a ScreenTextureNoGradient shaped by
			/// the given polygon, textured from cmName and resourceId, and tinted. With 16
			/// arguments, indices 9 to 14 become three points and index 15 is layerName. With fewer
			/// than 9 arguments, an index read throws before the parity check is reached.
			/// </summary>
			public static RalveTra.VariableValue Hnd_regionDecorationNoGradient(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string resourceId;
				string linkeAction;
				string tintCode;
				GuiCommons.Types.Color tint;
				GuiCommons.Types.PointF point;
				System.Collections.Generic.List<GuiCommons.Types.PointF> region = new System.Collections.Generic.List<GuiCommons.Types.PointF>();
				int x;
				int y;
				int iWidthOrPerc;
				int iHeightOrPerc;
				GuiControls.ControlsEx.ScreenTextureNoGradient ctrl;
				string strToolTip;
				string strCmName;
				string strLayerName;
				int paramCount;
				RalveTra.VariableValue result;
				//----
				strCmName = parameters[0].CastToString();
				resourceId = parameters[1].CastToString();
				linkeAction = parameters[2].CastToString();
				strToolTip = parameters[3].CastToString();
				tintCode = parameters[4].CastToString();
				x = parameters[5].CastToInt();
				y = parameters[6].CastToInt();
				iWidthOrPerc = parameters[7].CastToInt();
				iHeightOrPerc = parameters[8].CastToInt();
				// The nine leading fixed arguments and the trailing layerName are excluded from
				// the count. With 10 arguments this gives 0, which is an empty polygon. With 9 it
				// gives -1, and since -1 % 2 is -1 in C#, the check below throws.
				paramCount = parameters.Count - 9 - 1;
				//parity check
				if (paramCount % 2 != 0) {
					//parameters work as tuples in pairs, therefore must be EQUAL number of them (polygonItemsCount/2 must be an integer)
					throw new System.NotImplementedException();
				}
				//----
				for (int i = 0; i < paramCount; i += 2) {
					// Each pair is read as two ints and stored in a PointF, with x at index 9+i
					// and y at 10+i. The loop bound keeps it from ever reading the layerName slot.
					point = new GuiCommons.Types.PointF(parameters[9 + i].CastToInt(), parameters[10 + i].CastToInt());
					region.Add(point);
				}
				// layerName is the last argument whatever the number of pairs; with 12 arguments
				// it is index 11, after one point from indices 9 and 10.
				strLayerName = parameters[parameters.Count - 1].CastToString();
				// The parsed tint is used twice below: as the control's hover tint and as the
				// texture content's own tint.
				tint = BrileDexHandlers.Helpers.Enums.Parse_Color(tintCode);
				ctrl = new GuiControls.ControlsEx.ScreenTextureNoGradient() {
					Polygon = region.ToArray(),
					LinkedAction = linkeAction
				};
				ctrl.Anchor(x , y);
				BrileDexHandlers.Helpers.Control.SetWidthAndHeight(ctrl, iWidthOrPerc, iHeightOrPerc);
				// A null or empty tooltip leaves Tooltip unassigned here, whereas
				// Hnd_regionDecoration always builds one.
				if (!string.IsNullOrEmpty(strToolTip)) {
					ctrl.Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(strToolTip);
				}
				// Content must be assigned before the two TextureContent casts below, which read
				// it back; those casts assume ForBackground yields a TextureContent.
				ctrl.Content = GameControls.UFactory.Content.FctTexture.ForBackground(strCmName, resourceId);
				// Content transparency is fixed at 0 in this variant, while Hnd_regionDecoration
				// uses 0.8.
				ctrl.HoverTintColor = tint;
				((GuiControls.Content.TextureContent)ctrl.Content).Transparency = 0;
				((GuiControls.Content.TextureContent)ctrl.Content).TintColor = tint;
				ctrl.Name = "experimental!";
				ctrl.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.AlphaChannelMinimum;
				ctrl.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.DrawFrame;
				BrileDexHandlers.Helpers.Control.SetZeroBorders(ctrl);
				BrileDexHandlers.Helpers.Control.SetZeroPaddings(ctrl);
				//----
				GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(strLayerName).AddComponent(ctrl.Id, ctrl);
				// Refresh is called only after the control has been added to the layer of
				// whichever screen is active at the time of the call.
				ctrl.Refresh();
				//----
				result = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
				// The Id is returned as a "string" value so the script can later address this
				// control through exists, remove or eventHandler.
				result.SetValue(ctrl.Id);
				return result;
				//----
			}
			//----
			public static RalveTra.VariableValue Hnd_regionDecoration(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string resourceId;
				string linkeAction;
				string tintCode;
				GuiCommons.Types.Color tint;
				GuiCommons.Types.PointF point;
				System.Collections.Generic.List<GuiCommons.Types.PointF> region = new System.Collections.Generic.List<GuiCommons.Types.PointF>();
				int x;
				int y;
				int iWidthOrPerc;
				int iHeightOrPerc;
				GuiControls.ControlsEx.ScreenTexture ctrl;
				string strToolTip;
				string strCmName;
				string strLayerName;
				int paramCount;
				RalveTra.VariableValue result;
				//----
				strCmName = parameters[0].CastToString();
				resourceId = parameters[1].CastToString();
				linkeAction = parameters[2].CastToString();
				strToolTip = parameters[3].CastToString();
				tintCode = parameters[4].CastToString();
				x = parameters[5].CastToInt();
				y = parameters[6].CastToInt();
				iWidthOrPerc = parameters[7].CastToInt();
				iHeightOrPerc = parameters[8].CastToInt();
				// Same argument layout and count rule as the no-gradient handler: nine fixed
				// arguments, coordinate pairs, then layerName last.
				paramCount = parameters.Count - 9 - 1;
				//parity check
				if (paramCount % 2 != 0) {
					//parameters work as tuples in pairs, therefore must be EQUAL number of them (polygonItemsCount/2 must be an integer)
					throw new System.NotImplementedException();
				}
				//----
				for (int i = 0; i < paramCount; i += 2) {
					point = new GuiCommons.Types.PointF(parameters[9 + i].CastToInt(), parameters[10 + i].CastToInt());
					region.Add(point);
				}
				strLayerName = parameters[parameters.Count - 1].CastToString();
				tint = BrileDexHandlers.Helpers.Enums.Parse_Color(tintCode);
				// Unlike the no-gradient variant, Tooltip is always built here, even from an empty
				// string.
				ctrl = new GuiControls.ControlsEx.ScreenTexture() {
					Polygon = region.ToArray(),
					Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(strToolTip),
					LinkedAction = linkeAction
				};
				ctrl.Anchor(x, y);
				BrileDexHandlers.Helpers.Control.SetWidthAndHeight(ctrl, iWidthOrPerc, iHeightOrPerc);
				ctrl.Content = GameControls.UFactory.Content.FctTexture.ForBackground(strCmName, resourceId);
				// TargetTransparency is set first and then copied onto the texture content, so
				// both start at 0.8. The cast relies on Content having been assigned just above.
				ctrl.TargetTransparency = 0.8f;
				ctrl.HoverTintColor = tint;
				((GuiControls.Content.TextureContent)ctrl.Content).Transparency = ctrl.TargetTransparency;
				((GuiControls.Content.TextureContent)ctrl.Content).TintColor = tint;
				ctrl.Name = "experimental!";
				ctrl.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.AlphaChannelMinimum;
				ctrl.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.DrawFrame;
				BrileDexHandlers.Helpers.Control.SetZeroBorders(ctrl);
				BrileDexHandlers.Helpers.Control.SetZeroPaddings(ctrl);
				//----
				GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(strLayerName).AddComponent(ctrl.Id, ctrl);
				// As in the other handlers, the control is placed on the layer before Refresh
				// runs.
				ctrl.Refresh();
				//----
				result = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
				result.SetValue(ctrl.Id);
				return result;
				//----
			}
			//----
			public static RalveTra.VariableValue Hnd_decoration(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string resourceId;
				int x;
				int y;
				int iWidthOrPerc;
				int iHeightOrPerc;
				GuiControls.Controls.SimpleControl ctrl;
				string strCmName;
				string strLayerName;
				RalveTra.VariableValue result;
				//----
				strCmName = parameters[0].CastToString();
				resourceId = parameters[1].CastToString();
				x = parameters[2].CastToInt();
				y = parameters[3].CastToInt();
				iWidthOrPerc = parameters[4].CastToInt();
				iHeightOrPerc = parameters[5].CastToInt();
				// layerName sits at fixed index 6 because decoration takes no variable-length
				// coordinates.
				strLayerName = parameters[6].CastToString();
				// A plain SimpleControl with no polygon, tint, tooltip or linked action; only
				// texture, anchor and size come from the script.
				ctrl = new GuiControls.Controls.SimpleControl();
				ctrl.Anchor(x, y);
				BrileDexHandlers.Helpers.Control.SetWidthAndHeight(ctrl, iWidthOrPerc, iHeightOrPerc);
				ctrl.Content = GameControls.UFactory.Content.FctTexture.ForBackground(strCmName, resourceId);
				ctrl.Name = "experimental!";
				ctrl.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.AlphaChannelMinimum;
				ctrl.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.DrawFrame;
				BrileDexHandlers.Helpers.Control.SetZeroBorders(ctrl);
				BrileDexHandlers.Helpers.Control.SetZeroPaddings(ctrl);
				//----
				GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(strLayerName).AddComponent(ctrl.Id, ctrl);
				ctrl.Refresh();
				//----
				result = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
				result.SetValue(ctrl.Id);
				return result;
				//----
			}
			//----
			public static RalveTra.VariableValue Hnd_screenRegion(string method, System.Collections.Generic.List<RalveTra.VariableValue> parameters, System.Threading.CancellationToken ct, string threadId) {
				//----
				string linkedAction, tooltip, layerName;
				GuiCommons.Types.PointF point;
				System.Collections.Generic.List<GuiCommons.Types.PointF> region = new System.Collections.Generic.List<GuiCommons.Types.PointF>();
				GuiControls.ControlsEx.ScreenRegion ctrl;
				RalveTra.VariableValue result;
				//----
				int paramCount = parameters.Count - 2 - 1; //tooltip, linkedAction and layerName are not coordinates
				//parity check
				if (paramCount % 2 != 0) {
					//parameters work as tuples in pairs, therefore must be EQUAL number of them (paramCount/2 must be an integer)
					throw new System.NotImplementedException();
				}
				//----
				for (int i = 0; i < paramCount; i += 2) {
					// Pairs start at index 2, right after tooltip and linkedAction. With 9
					// arguments, paramCount is 9 - 2 - 1 = 6, giving points from indices 2 to 7,
					// and layerName is at 8. With 3 arguments the polygon is empty; with 2 the
					// parity check throws.
					point = new GuiCommons.Types.PointF(parameters[2 + i].CastToInt(), parameters[3 + i].CastToInt());
					region.Add(point);
				}
				//----
				tooltip = parameters[0].CastToString();
				linkedAction = parameters[1].CastToString();
				// layerName is taken from the end, so it stays correct for any even number of
				// coordinates.
				layerName = parameters[parameters.Count - 1].CastToString();
				//----
				ctrl = new GuiControls.ControlsEx.ScreenRegion();
				// Anchor and size are fixed values here, not script arguments; the shape is given
				// by Polygon, assigned below.
				ctrl.Anchor(-1, -1);
				BrileDexHandlers.Helpers.Control.SetWidthAndHeight(ctrl, SysConfig.Gui.Common.MIN_WIDTH,-1);
				ctrl.Tooltip = GameControls.UFactory.Content.FctText.ForTooltip(tooltip);
				ctrl.LinkedAction = linkedAction;
				ctrl.Name = "experimental!";
				// Face drawing is set to Nothing rather than the AlphaChannelMinimum used by the
				// texture handlers, and no Content is assigned to this control.
				ctrl.FaceDrawingMethod = GuiCommons.Types.EFaceDrawingMethod.Nothing;
				ctrl.FrameDrawingMethod = GuiCommons.Types.EFrameDrawingMethod.DrawFrame;
				// The polygon is set after the other properties and before the control is added to
				// the layer.
				ctrl.Polygon = region.ToArray();
				//----
				GuiControls.ScreenData.Instance.ScreenFlowManager.ActiveScreen.GetLayerByCode(layerName).AddComponent(ctrl.Id, ctrl);
				ctrl.Refresh();
				//----
				result = new RalveTra.VariableValue(new RalveTra.ValueTypeDef("string"));
				// Returns the Id as a string, like the other control-building handlers.
				result.SetValue(ctrl.Id);
				return result;
				//----
			}
		#endregion KEYWORDS HANLDERS
	}
}
