/*
 * Fills the home screen list view with one button per item of the active collection, in display
 * order, on the home screen workbench. An item is selectable only when the collection's experience
 * points reach its requirement and its prerequisites are met. Selectable buttons carry a click
 * action with the item key and index, and they use a tinted style once solved. Images gain a NEW
 * flag layer for newly revealed items and an icon overlay for items in progress. After the loop it
 * restores the previous workbench, reports collection completion when every item is selectable and
 * solved, and clears the newly revealed list.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GuiCommons.Types;
using GuiCommons.LinkableAction;
using GameScriptHandler.Modules;
using GameScriptHandler.Modules.Workbench;
using SOLBETIX.CaligineNet;
using SOLBETIX.Configuration;
using SOLBETIX.Data.Queries;
using SOLBETIX.Data;
using SOLBETIX.Data.Serializable;
using GameDesignersData = SOLBETIX.Data.Serializable.GameDesignersData;

namespace SOLBETIX.Game.HomeScreen.Views
{
    internal class ItemsListSpt : ItemsListBase
    {
        public override void Load()
        {
            string ActiveWorkbenchName = GameScriptHandler.Modules.Workbench.Management.GetName();
            // The active workbench name is saved first and restored after the panel is placed, so
            // the caller's workbench is unchanged.
            GameScriptHandler.Modules.Workbench.Management.Activate("WORKBENCH_HomeScreen");

            // Width is one third of the 1734-pixel list minus scrollbar and spacing, floored,
            // minus control spacing. For example, with values 20, 10 and 8: floor(0.333 × 1704) =
            // 567, then 567 − 8 = 559.
            int buttonWidth = (int)Math.Floor(0.333 * (1734 - SysConfig.Gui.Scrollbar.ScrollbarWidth -
                SysConfig.Gui.ScrollablePanel.HSpacing))
                - SysConfig.Gui.Common.ControlSpacing;

            // 0.5625 is 9/16, so the buttons are 16:9; a width of 559 gives a height of 314.
            int buttonHeight = (int)(0.5625 * buttonWidth);
            PanelID = GameScriptHandler.Modules.Workbench.Frames.ListView.CreateListView(32, 154, EAnchorType.AUTO, 1734, 894,
                EFaceDrawingMethod.IMAGESET, "#211218", 1, buttonWidth, buttonHeight);
            GameScriptHandler.Modules.Workbench.Frames.Helpers.SetZIndex(PanelID, 1);

            string btnID;
            List<SimpleValue> linkedActionParameters;
            SimpleValue linkedActionParameter;
            LinkedAction linkedAction;

            // Any unsolved or unselectable item clears this flag; an empty display order leaves it
            // true.
            bool allItemsAreSolvedAtLeastOnce = true;

            int activeCollectionExperiencePoints = ActiveCollection.GetExperiencePoints();
            string[] displayOrder = ActiveCollection.GetsInDisplayOrder();
            for (int i = 0, ilim = displayOrder.Length; i < ilim; i++)
            {
                GameDesignersData.PuzzleItem itemDesignerData = ItemInActiveCollection.GetDesignersData(displayOrder[i]);
                int puzzleItemPointsRequired = itemDesignerData.PointsRequired;
                bool canBeSelected = true;
                // Both checks can only clear the flag, so an item must pass both to be selectable.
                if (puzzleItemPointsRequired > activeCollectionExperiencePoints)
                {
                    canBeSelected = false;
                }
                if (!ActiveCollection.ArePrerequisitesMet(itemDesignerData))
                {
                    canBeSelected = false;
                }

                // EnsureSaveGameData runs before the status reads, so the two getters have save
                // data for this key.
                ActiveCollectionItem.SetKey(itemDesignerData.Key);
                ActiveCollectionItem.EnsureSaveGameData();
                int itemSolvedStatus = ActiveCollectionItem.GetSolvedStatus();
                bool itemSolvedOnce = ActiveCollectionItem.GetIsSolvedOnce();

                // The click action receives the item key first and then its display index i.
                linkedActionParameters = new List<SimpleValue>();
                linkedActionParameter = new SimpleValue(itemDesignerData.Key);
                linkedActionParameters.Add(linkedActionParameter);
                linkedActionParameter = new SimpleValue((int)i);
                linkedActionParameters.Add(linkedActionParameter);
                linkedAction = LinkedAction.FromAction(ButtonClicked, linkedActionParameters);

                if (canBeSelected)
                {
                    //Selectable item
                    if (itemSolvedOnce)
                    {
                        //Already solved, tinted
                        btnID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(linkedAction, true, 0, 0, EAnchorType.AUTO, buttonWidth, buttonHeight,
                            "fancy_button_tint", 0, 0);
                        GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(btnID, "fancy_button_tint", 1);
                        Color backgroundTint = ColorHelper.ConvertFromHexOrName("#11FFFF");
                        GameScriptHandler.Modules.Workbench.Frames.Helpers.Tint(btnID, backgroundTint);
                    }
                    else
                    {
                        //Puzzle not already solved
                        allItemsAreSolvedAtLeastOnce = false;
                        btnID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton(linkedAction, true, 0, 0, EAnchorType.AUTO, buttonWidth, buttonHeight,
                           "fancy_button", 0, 0);
                        GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(btnID, "fancy_button", 1);
                    }
                }
                else
                {
                    //Not selectable item
                    allItemsAreSolvedAtLeastOnce = false;
                    // Unselectable items get a disabled button with no action.
                    btnID = GameScriptHandler.Modules.Workbench.Frames.Button.CreateButton("", false, 0, 0, EAnchorType.AUTO, buttonWidth, buttonHeight,
                        "fancy_button", 0, 0);
                    GameScriptHandler.Modules.Workbench.Frames.Helpers.SetBorderAuto(btnID, "fancy_button", 1);
                }

                GameScriptHandler.Modules.Workbench.Frames.ListView.ToListView(PanelID, btnID);

                string masterImageConfigPath = Path.Combine(SOLBETIX.Configuration.Graphics.GAME_IMAGES_FOLDER, itemDesignerData.ImageFolder, itemDesignerData.ButtonImage);
                // Stays empty for unselectable items, so their buttons show no image, or only the
                // progress icon when in progress.
                string imageOrAB = "";

                if (canBeSelected)
                {
                    // A key found in NewlyRevealedItems gets a composite with the image in the A
                    // layer and the NEW flag in the B layer.
                    int itemIndexInNewlyRevealed = Array.IndexOf(DataManager.Instance.ActiveSelectionData.NewlyRevealedItems, itemDesignerData.Key);
                    if (itemIndexInNewlyRevealed > -1)
                    {
                        //Add NEW flag to the image
                        string backgroundTexId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateTextureStretchedToFill(SysConfig.Main.MainCM, masterImageConfigPath,
                        Color.White, 0, 0, 0, 0, 0);
                        string flagImageId = CreateNewFlag();

                        imageOrAB = GameScriptHandler.Modules.Workbench.Content.AB.CreateFN();
                        GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetA(imageOrAB, backgroundTexId);
                        GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetB(imageOrAB, flagImageId);
                    }
                    else
                    {
                        //Normal image
                        imageOrAB = GameScriptHandler.Modules.Workbench.Content.Texture.CreateTextureStretchedToFill(SysConfig.Main.MainCM, masterImageConfigPath,
                        Color.White, 0, 0, 0, 0, 0);
                    }
                }

                // For status 1, the progress icon is wrapped by CreateTBReverse(90) and set as the
                // B layer of a new composite whose A layer is the item image.
                if (itemSolvedStatus == 1) //puzzle is in progress
                {
                    string progressIconId = GameScriptHandler.Modules.Workbench.Content.Texture.CreateIconScaled("Icon:PUZZLE", 
                        1, 0, 0, 0, 8, EVerticalAlignment.BOTTOM, EHorizontalAlignment.RIGHT);
                    GameScriptHandler.Modules.Workbench.Content.Helpers.Tint(progressIconId, "#D89E00");

                    string imageAB = GameScriptHandler.Modules.Workbench.Content.AB.CreateFN();
                    GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetA(imageAB, imageOrAB);

                    string progressIconTB = GameScriptHandler.Modules.Workbench.Content.AB.CreateTBReverse(90);
                    GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetB(progressIconTB, progressIconId);

                    GameScriptHandler.Modules.Workbench.Content.AB.CreateABSetB(imageAB, progressIconTB);

                    GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(btnID, imageAB);
                }
                else
                {
                    GameScriptHandler.Modules.Workbench.Frames.Helpers.Content(btnID, imageOrAB);
                }
            }

            GameScriptHandler.Modules.Workbench.Frames.Helpers.Place(PanelID, "gui");
            GameScriptHandler.Modules.Workbench.Management.Activate(ActiveWorkbenchName);

            // This runs after the original workbench is restored, so the completion notice is
            // raised outside the home screen workbench.
            if (allItemsAreSolvedAtLeastOnce)
            {
                NotifyCollectionCompleted();
            }

            // Cleared after building, so NEW flags appear only on the first load after items are
            // revealed.
            DataManager.Instance.ActiveSelectionData.NewlyRevealedItems = new string[] { };
        }
    }
}
