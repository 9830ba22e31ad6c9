/*
 * Overrides the toolbar's experience-point label creation and update with empty methods, so this
 * toolbar creates and updates no experience-points label.
 */
using System.Collections.Generic;

using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GameScriptHandler.Modules.Workbench;
using SOLBETIX.CaligineNet;
using SOLBETIX.Configuration;
using SOLBETIX.Data;

namespace SOLBETIX.Game.HomeScreen.Views
{
    public class HorizontalToolbarSpt : HorizontalToolbarBase
    {

        protected override void CreateExperiencePointsLabel(int leftButtonLeft)
        {
            //no Experience object in SPT
        }

        public override void UpdateExperiencePointsLabel(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            //no Experience object in SPT
        }
    }
}
