/*
 * Builds the in-game menu dialog and the dialogs reached from it. Load creates an OK-only window
 * whose OK action hides and destroys it, then stacks four buttons in its content container, each
 * wired through a LinkedAction list to a handler in this class or to another view's Load.
 * OnOpenConfirmQuitWindow and OnOpenAboutWindow repeat the same sequence: create the window,
 * activate its workbench, add a label sized to the content width, set the close actions' Caller to
 * the window, show it on the "dialogs" layer and reactivate the workbench that was current before.
 * OnCloseFancyWindow casts Caller to WindowDialog, so that Caller assignment is what lets every
 * close button find its window. GetAboutText assembles the about dialog's markup from translations
 * and configuration strings.
 */
using System.Collections.Generic;
using SOLBETIX.CaligineNet.Prefabs.Windows;
using SOLBETIX.CaligineNet.Translators;
using SOLBETIX.Data;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using static GameScriptHandler.Modules.Workbench.Content.Text;
using static GameScriptHandler.Modules.Workbench.Frames.Button;
using static GameScriptHandler.Modules.Workbench.Frames.Helpers;
using static GameScriptHandler.Modules.Workbench.Frames.Label;
using static GameScriptHandler.Modules.Workbench.Frames.Panel;
using static GameScriptHandler.Modules.ScreensAndLayers;
using static GameScriptHandler.Modules.Workbench.Management;

namespace SOLBETIX.Game.Menu.Views
{
    /// <summary>
    /// Holds no fields, so every call to Load or to a handler builds its windows and actions from
    /// scratch.
    /// </summary>
    internal static class MainMenu
    {
        /// <summary>
        /// Builds and shows the menu window, then reactivates whatever workbench was current when
        /// it was called.
        /// </summary>
        public static void Load()
        {
            // The name is saved here and passed back to Activate at the end, so the Activate on
            // the window's workbench below does not outlast this method.
            string currentWorkbench = GetName();
            WindowDialog window;


            // The OK button receives this outer list, and the list's one entry is the close
            // action, so clicking OK runs OnCloseFancyWindow.
            LinkedAction linkedAction = LinkedAction.FromList(new List<LinkedAction>());

            // The parameter list is empty because OnCloseFancyWindow reads only its caller.
            LinkedAction linkedActionCloseWindow = LinkedAction.FromAction(OnCloseFancyWindow,
                new List<SimpleValue>());
            linkedAction.LinkedActionsList.Add(linkedActionCloseWindow);

            //Create the close window, 
            string title = Translator.Translate("tkeys.by_components.gameMenu1.windowTitle");
            string resumeText = Translator.Translate("tkeys.by_components.gameMenu1.resumeText");
            window = WindowDialog.CreateWindowOkOnly(900, 584, title, resumeText, "", linkedAction);
            // Caller can only be set once the window exists, which is after the action has already
            // been passed to CreateWindowOkOnly.
            linkedActionCloseWindow.Caller = window;

            //Activate the workspace now because some settings may affect aspects of the window.
            Activate(window.WorkbenchName);

            // Each button below is given this width, so all four span the content container.
            int preferredWidth = GetWidth(window.WindowContentContainerID);

            //Create a button
            LinkedAction linkedActionButtonA = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionButtonA.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenConfirmQuitWindow));
            // The buttons sit at y = 0, 152, 304 and 456, each 128 high, leaving a 24-pixel gap
            // between them. The last one ends at 456 + 128 = 584, the height passed to
            // CreateWindowOkOnly.
            string ctrlButtonA = CreateButton(linkedActionButtonA, true, 0, 0, EAnchorType.Top, preferredWidth, 128,
                "fancy_button");
            // The border style uses the same "fancy_button" name as the button face.
            SetBorderAuto(ctrlButtonA, "fancy_button");
            string ctrlButtonAText = CreateText(
                Translator.Translate("tkeys.by_components.gameMenu1.buttons.quitToDesktop.text"),
                SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center,
                    SysConfig.Gui.Button.Font);
            // Attaches the text as the button's content, and ToPanel then places the button in the
            // window's content container.
            Content(ctrlButtonA, ctrlButtonAText);
            ToPanel(window.WindowContentContainerID, ctrlButtonA);

            //Create another button
            LinkedAction linkedActionButtonB = LinkedAction.FromList(new List<LinkedAction>());
            // SettingsWindow.Load is added directly as the action, with no wrapper in this class.
            linkedActionButtonB.LinkedActionsList.Add(LinkedAction.FromAction(SettingsWindow.Load));
            string ctrlButtonB =
                CreateButton(linkedActionButtonB, true, 0, 152, EAnchorType.Top, preferredWidth, 128, "fancy_button");
            SetBorderAuto(ctrlButtonB, "fancy_button");
            string ctrlButtonBText = CreateText(Translator.Translate("tkeys.by_components.gameMenu1.buttons.settings.text"),
                SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);
            Content(ctrlButtonB, ctrlButtonBText);
            ToPanel(window.WindowContentContainerID, ctrlButtonB);

            //Create another button
            LinkedAction linkedActionButtonC = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionButtonC.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenMoreOptionsWindow));
            string ctrlButtonC = CreateButton(linkedActionButtonC, true, 0, 304, EAnchorType.Top, preferredWidth, 128,
                "fancy_button");
            SetBorderAuto(ctrlButtonC, "fancy_button");
            // Buttons C and D use CreateLargeText, while A and B use CreateText, with the same
            // remaining arguments.
            string ctrlButtonCText = CreateLargeText(
                Translator.Translate("tkeys.by_components.gameMenu1.buttons.moreOptions.text"),
                SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center,
                    SysConfig.Gui.Button.Font);
            Content(ctrlButtonC, ctrlButtonCText);
            ToPanel(window.WindowContentContainerID, ctrlButtonC);

            //Create another button
            LinkedAction linkedActionButtonD = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionButtonD.LinkedActionsList.Add(LinkedAction.FromAction(OnOpenAboutWindow));
            string ctrlButtonD = CreateButton(linkedActionButtonD, true, 0, 456, EAnchorType.Top, preferredWidth, 128,
                "fancy_button");
            SetBorderAuto(ctrlButtonD, "fancy_button");
            string ctrlButtonDText = CreateLargeText(Translator.Translate("tkeys.by_components.gameMenu1.buttons.about.text"),
                SysConfig.Gui.Button.TextColor, 0, 0, 0, 0, EVerticalAlignment.Center, EHorizontalAlignment.Center, SysConfig.Gui.Button.Font);
            Content(ctrlButtonD, ctrlButtonDText);
            ToPanel(window.WindowContentContainerID, ctrlButtonD);

            // Shown on the "dialogs" layer, the same layer name OnCloseFancyWindow passes to Hide.
            WindowDialog.Show(window, "dialogs");

            Activate(currentWorkbench);
        }

        /// <summary>
        /// Closes the window, only.
        /// </summary>
        private static void OnCloseFancyWindow(object caller, string linkedActionIdentifier,
            List<SimpleValue> parameters)
        {
            // Caller must be the WindowDialog that owns the button, which is why every close
            // action gets its Caller set after its window is created.
            WindowDialog window = (WindowDialog)caller;
            WindowDialog.Hide(window, "dialogs");
            // The window is hidden from its layer first and then destroyed.
            window.Destroy();
        }

        /// <summary>
        /// Saves the profile and the save-game data before calling Set with "goodbye", so both
        /// saves run before Set. The caller and parameters are not used.
        /// </summary>
        public static void OnQuitToDesktop(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
        {
            DataManager.Instance.SaveProfile();
            DataManager.Instance.SaveSaveGameData();
            Set("goodbye");
        }


        /// <summary>
        /// Opens the about dialog, whose single OK button closes it, with a scrollable label of
        /// markup built by GetAboutText.
        /// </summary>
        private static void OnOpenAboutWindow(object caller, string linkedActionIdentifier,
            List<SimpleValue> parameters)
        {
            //Close button, fancy way to close a window when clicked on particular hotspot
            LinkedAction linkedActionCloseWindow = LinkedAction.FromAction(OnCloseFancyWindow, new List<SimpleValue>());

            LinkedAction linkedActionInner = LinkedAction.FromList(new List<LinkedAction>());

            // This is the entry that receives the window as Caller at the end of this method, and
            // the OK button runs it.
            linkedActionInner.LinkedActionsList.Add(LinkedAction.FromAction(OnCloseFancyWindow)); //..for the button
            WindowDialog window;

            string btnOkText = Translator.Translate("tkeys.by_window.msgboxAbout.btnOkText");
            string title = Translator.Translate("tkeys.by_window.msgboxAbout.windowTitle");

            // The "large" preset supplies both the width and the height passed to
            // CreateWindowOkOnly.
            WindowDialog.GetPreferredSizes("large", out int CC_canvasWidth, out int CC_canvasHeight);
            window = WindowDialog.CreateWindowOkOnly(CC_canvasWidth, CC_canvasHeight, title, btnOkText, "", linkedActionInner);

            // Read after the window is created but before its workbench is activated, so this is
            // the workbench to restore at the end.
            string lastWorkbench = GetName();
            Activate(window.WorkbenchName);

            int scrollbarWidthForAdjustment = SysConfig.Gui.Scrollbar.ScrollbarWidth;
            // The scrollbar width is subtracted so the label fits beside the scrollbar. For
            // example, a 1000-pixel container with a 20-pixel scrollbar gives a 980-pixel label.
            int preferredWidth = GetWidth(window.WindowContentContainerID) - scrollbarWidthForAdjustment;

            string ctrl = CreateLabel(0, 0, EAnchorType.Top, preferredWidth, -1, EFaceDrawingMethod.Stretched);
            string windowText = CreateLargeText(
                GetAboutText(),
                SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Top, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font);
            Content(ctrl, windowText);
            ToPanel(window.WindowContentContainerID, ctrl);

            // Only the inner list's first entry is wired to the OK button. This separate close
            // action is given the same window as Caller.
            linkedActionCloseWindow.Caller = window;
            linkedActionInner.LinkedActionsList[0].Caller = window;
            WindowDialog.Show(window, "dialogs");

            // Restores the workbench saved before the window's workbench was activated.
            Activate(lastWorkbench);


        }

        /// <summary>
        /// Returns a single markup string made of Band and Text elements: a title band, a separator
        /// image band, the main text band, and a band with the follow links and the
        /// acknowledgement.
        /// </summary>
        private static string GetAboutText()
        {
            string winTxt;

            string winTextTitle = Translator.Translate("tkeys.by_window.msgboxAbout.windowTextParts.mainName");
            string winTextSubTitle = Translator.Translate("tkeys.by_window.msgboxAbout.windowTextParts.mainName2");

            string versionNo;

            // The template with the platform is chosen only when EXE_PLATFORM is set. Either
            // template is then formatted with the version number as {0} and the platform as {1},
            // and string.Format ignores an argument the template does not use.
            if (!string.IsNullOrEmpty(Configuration.Strings.EXE_PLATFORM))
            {
                versionNo = Translator.Translate("tkeys.by_window.msgboxAbout.windowTextParts.versionNo");
            }
            else
            {
                versionNo = Translator.Translate("tkeys.by_window.msgboxAbout.windowTextParts.versionNoSimple");
            }

            versionNo = string.Format(versionNo, Configuration.Strings.EXE_VERSION_NUMBER, Configuration.Strings.EXE_PLATFORM);

            string mainText = Translator.Translate("tkeys.by_window.msgboxAbout.windowTextParts.mainText");
            string acknowledge = Translator.Translate("tkeys.by_window.msgboxAbout.windowTextParts.acknowledge");

            string follow;

            string follow_items = "";

            string clickTrans = Translator.Translate("tkeys.utilities.click_to_open_in_browser");

            // The "follow us" heading is kept only if at least one of the five URLs is non-empty.
            // Otherwise follow and follow_items both stay empty.
            if (string.IsNullOrEmpty(Configuration.Strings.URL_HOME_SITE)
                && string.IsNullOrEmpty(Configuration.Strings.URL_FACEBOOK_ACCOUNT)
                && string.IsNullOrEmpty(Configuration.Strings.URL_INSTAGRAM_ACCOUNT)
                && string.IsNullOrEmpty(Configuration.Strings.URL_TWITTER_ACCOUNT)
                && string.IsNullOrEmpty(Configuration.Strings.URL_OTHER_1_ACCOUNT)
                )
            {
                follow = "";
            }
            else
            {
                follow = Translator.Translate("tkeys.by_window.msgboxAbout.windowTextParts.followUs");


                // The home site comes first, so it never needs a separator in front of it.
                if (!string.IsNullOrEmpty(Configuration.Strings.URL_HOME_SITE))
                {
                    string name = Translator.Translate("tkeys.by_window.msgboxAbout.windowTextParts.homeSiteLinkText");
                    // Each link item is a bullet entity followed by a Text element. The element's
                    // LinkedAction holds a script call string with the configured URL inside it,
                    // plus a tooltip and fixed hover, font and colour settings.
                    follow_items += "    &bull; <Text>" +
                                    $"<DisplayText>{name}</DisplayText>" +
                                    $"<LinkedAction>modules.csforwarder.forwardSignal(1, \"{Configuration.Strings.URL_HOME_SITE}\");</LinkedAction>" +
                                    $"<TooltipText>{clickTrans}</TooltipText>" +
                                    "<TooltipFont></TooltipFont>" +
                                    "<TooltipTextColor>#FFFFFF</TooltipTextColor>\r\n" +
                                    "        <HoverColor>#007FFF</HoverColor>" +
                                    "<Font>label</Font>" +
                                    "<ForeColor>#D89E00</ForeColor>" +
                                    "<Scale>1</Scale>" +
                                    "</Text>";
                }

                if (!string.IsNullOrEmpty(Configuration.Strings.URL_TWITTER_ACCOUNT))
                {
                    string item = "    &bull; <Text>" +
                            $"<DisplayText>Twitter</DisplayText>" +
                            $"<LinkedAction>modules.csforwarder.forwardSignal(1, \"{Configuration.Strings.URL_TWITTER_ACCOUNT}\");</LinkedAction>" +
                            $"<TooltipText>{clickTrans}</TooltipText>" +
                            "<TooltipFont></TooltipFont>" +
                            "<TooltipTextColor>#FFFFFF</TooltipTextColor>\r\n" +
                            "        <HoverColor>#007FFF</HoverColor>" +
                            "<Font>label</Font>" +
                            "<ForeColor>#D89E00</ForeColor>" +
                            "<Scale>1</Scale>" +
                            "</Text>";

                    // A <LineStart/> is added only when an item is already present, so items are
                    // separated without a leading break. For example, with only the Twitter and
                    // Instagram URLs set, the result is Twitter item, <LineStart/>, Instagram
                    // item.
                    if (!string.IsNullOrEmpty(follow_items))
                    {
                        follow_items += "<LineStart/>";
                    }

                    follow_items += item;
                }

                if (!string.IsNullOrEmpty(Configuration.Strings.URL_FACEBOOK_ACCOUNT))
                {
                    string item = "    &bull; <Text>" +
                            $"<DisplayText>Facebook</DisplayText>" +
                            $"<LinkedAction>modules.csforwarder.forwardSignal(1, \"{Configuration.Strings.URL_FACEBOOK_ACCOUNT}\");</LinkedAction>" +
                            $"<TooltipText>{clickTrans}</TooltipText>" +
                            "<TooltipFont></TooltipFont>" +
                            "<TooltipTextColor>#FFFFFF</TooltipTextColor>\r\n" +
                            "        <HoverColor>#007FFF</HoverColor>" +
                            "<Font>label</Font>" +
                            "<ForeColor>#D89E00</ForeColor>" +
                            "<Scale>1</Scale>" +
                            "</Text>";

                    if (!string.IsNullOrEmpty(follow_items))
                    {
                        follow_items += "<LineStart/>";
                    }

                    follow_items += item;


                }

                if (!string.IsNullOrEmpty(Configuration.Strings.URL_INSTAGRAM_ACCOUNT))
                {
                    string item = "    &bull; <Text>" +
                            $"<DisplayText>Instagram</DisplayText>" +
                            $"<LinkedAction>modules.csforwarder.forwardSignal(1, \"{Configuration.Strings.URL_INSTAGRAM_ACCOUNT}\");</LinkedAction>" +
                            $"<TooltipText>{clickTrans}</TooltipText>" +
                            "<TooltipFont></TooltipFont>" +
                            "<TooltipTextColor>#FFFFFF</TooltipTextColor>\r\n" +
                            "        <HoverColor>#007FFF</HoverColor>" +
                            "<Font>label</Font>" +
                            "<ForeColor>#D89E00</ForeColor>" +
                            "<Scale>1</Scale>" +
                            "</Text>";

                    if (!string.IsNullOrEmpty(follow_items))
                    {
                        follow_items += "<LineStart/>";
                    }
                    follow_items += item;

                }

                if (!string.IsNullOrEmpty(Configuration.Strings.URL_OTHER_1_ACCOUNT))
                {
                    // Unlike the other links, this item's display text comes from the
                    // URL_OTHER_1_TITLE configuration string rather than from a fixed name or a
                    // translation.
                    string item = "    &bull; <Text>" +
                            $"<DisplayText>{Configuration.Strings.URL_OTHER_1_TITLE}</DisplayText>" +
                            $"<LinkedAction>modules.csforwarder.forwardSignal(1, \"{Configuration.Strings.URL_OTHER_1_ACCOUNT}\");</LinkedAction>" +
                            $"<TooltipText>{clickTrans}</TooltipText>" +
                            "<TooltipFont></TooltipFont>" +
                            "<TooltipTextColor>#FFFFFF</TooltipTextColor>\r\n" +
                            "        <HoverColor>#007FFF</HoverColor>" +
                            "<Font>label</Font>" +
                            "<ForeColor>#D89E00</ForeColor>" +
                            "<Scale>1</Scale>" +
                            "</Text>";

                    if (!string.IsNullOrEmpty(follow_items))
                    {
                        follow_items += "<LineStart/>";
                    }
                    follow_items += item;
                }



            }



            // The configured CM value is placed in the separator image's CM tag.
            string separatorCm = SysConfig.Main.MainCM;

            //A large image that acts as a separator between headline and subheadline's content
            string separator =
                $"<Band><DisplayText><Image><CM>{separatorCm}</CM><ResourceId>specialfolder://images-root/misc/separator</ResourceId><Width>1100</Width><Height>100</Height><SrcX>0</SrcX><SrcY>0</SrcY><SrcW>1200</SrcW><SrcH>100</SrcH><TintColor>#FFFFFF</TintColor><LinkedAction></LinkedAction><TooltipText></TooltipText><TooltipFont></TooltipFont><TooltipTextColor>#FFFFFF</TooltipTextColor><HoverColor>#FFFFFF</HoverColor></Image></DisplayText><Align>Center</Align></Band>";

            // With no subtitle, the title band holds the title and then the version in LabelNote.
            // With a subtitle, it holds "- subtitle -" in LabelNote and then the version in
            // LabelSubNote.
            if (string.IsNullOrEmpty(winTextSubTitle))
            {
                // In the last band, follow, the items and acknowledge are always joined by two
                // <LineStart/> tags, including when follow and follow_items are empty.
                winTxt =
                $"<Band><DisplayText><Text><DisplayText><BreakLine/>{winTextTitle}" +
                $"<Text><DisplayText><LineStart/>{versionNo}\r\n</DisplayText><Font>LabelNote</Font></Text>" +
                "</DisplayText><Font>LabelTitle</Font></Text></DisplayText><Align>Center</Align></Band>" +
                $"{separator}" +
                $"<Band><DisplayText><Text><DisplayText><BreakLine/>{mainText}</DisplayText><Font>Label</Font></Text></DisplayText><Align>Left</Align></Band>" +
                $"<Band><DisplayText><Text><DisplayText>\r\n{follow}<LineStart/>{follow_items}<LineStart/>{acknowledge}</DisplayText><Font>Label</Font></Text></DisplayText><Align>Left</Align></Band>";
            }
            else
            {
                winTxt =
                $"<Band><DisplayText><Text><DisplayText><BreakLine/>{winTextTitle}" +
                $"<Text><DisplayText><LineStart/>- {winTextSubTitle} -</DisplayText><Font>LabelNote</Font></Text>" +
                $"<Text><DisplayText><LineStart/>{versionNo}</DisplayText><Font>LabelSubNote</Font></Text>" +
                "\r\n</DisplayText><Font>LabelTitle</Font></Text></DisplayText><Align>Center</Align></Band>" +
                $"{separator}" +
                $"<Band><DisplayText><Text><DisplayText><BreakLine/>{mainText}</DisplayText><Font>Label</Font></Text></DisplayText><Align>Left</Align></Band>" +
                $"<Band><DisplayText><Text><DisplayText>\r\n{follow}<LineStart/>{follow_items}<LineStart/>{acknowledge}</DisplayText><Font>Label</Font></Text></DisplayText><Align>Left</Align></Band>";
            }

            return winTxt;
        }

        /// <summary>
        /// Opens a Yes/No dialog. Yes closes the dialog and then runs OnQuitToDesktop, and No only
        /// closes it.
        /// </summary>
        private static void OnOpenConfirmQuitWindow(object caller, string linkedActionIdentifier,
            List<SimpleValue> parameters)
        {
            //Yes button default value...

            LinkedAction linkedActionButtonYes = LinkedAction.FromList(new List<LinkedAction>());
            // The close action is first in the Yes list, because only entry [0] receives the
            // window as Caller below. OnQuitToDesktop does not use its caller.
            linkedActionButtonYes.LinkedActionsList.Add(LinkedAction.FromAction(OnCloseFancyWindow));
            linkedActionButtonYes.LinkedActionsList.Add(LinkedAction.FromAction(OnQuitToDesktop));

            //No button default value...

            LinkedAction linkedActionButtonNo = LinkedAction.FromList(new List<LinkedAction>());
            linkedActionButtonNo.LinkedActionsList.Add(LinkedAction.FromAction(OnCloseFancyWindow));

            //..create window
            WindowDialog window;


            string btnYesText = Translator.Translate("tkeys.System.yes__button_text");
            string btnNoText = Translator.Translate("tkeys.System.no__button_text");
            string title = Translator.Translate("tkeys.by_window.msgboxQuitToDesktop.windowTitle");

            // The "smaller" preset supplies the dialog's width and height.
            WindowDialog.GetPreferredSizes("smaller", out int CC_canvasWidth, out int CC_canvasHeight);
            window = WindowDialog
                .CreateWindowOkCancel(CC_canvasWidth, CC_canvasHeight, title, btnYesText, "", linkedActionButtonYes, btnNoText, "", linkedActionButtonNo);


            string lastWorkbench = GetName();
            Activate(window.WorkbenchName);

            int scrollbarWidthForAdjustment = SysConfig.Gui.Scrollbar.ScrollbarWidth;
            int preferredWidth = GetWidth(window.WindowContentContainerID) - scrollbarWidthForAdjustment;

            // This label uses NatureScaleFaceToFit, where the about dialog's label uses Stretched.
            string ctrl = CreateLabel(0, 0, EAnchorType.Top, preferredWidth, -1, EFaceDrawingMethod.NatureScaleFaceToFit);
            string windowText = CreateLargeText(
                Translator.Translate("tkeys.by_window.msgboxQuitToDesktop.windowText"),
                SysConfig.Gui.Label.TextColor, 0, 0, 0, 0, EVerticalAlignment.Top, EHorizontalAlignment.Left,
                SysConfig.Gui.Label.Font);
            Content(ctrl, windowText);
            ToPanel(window.WindowContentContainerID, ctrl);


            // Both lists keep the close action at index 0, so indexing [0] reaches it in each.
            linkedActionButtonYes.LinkedActionsList[0].Caller = window;
            linkedActionButtonNo.LinkedActionsList[0].Caller = window;
            WindowDialog.Show(window, "dialogs");

            // Restores the workbench that was current before this dialog's workbench was
            // activated.
            Activate(lastWorkbench);


        }

        /// <summary>
        /// Forwards to MainMenuMore.Load and ignores its own arguments.
        /// </summary>
        private static void OnOpenMoreOptionsWindow(object caller, string linkedActionIdentifier,
            List<SimpleValue> parameters)
        {
            MainMenuMore.Load();
        }
    }
}
