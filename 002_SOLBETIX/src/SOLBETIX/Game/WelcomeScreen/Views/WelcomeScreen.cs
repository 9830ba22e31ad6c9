/*
 * Runs the welcome splash as a chain of sprite tweens driven by one Animate handler; each tween's
 * completion action calls Animate again with the name of the next stage. Begin creates the
 * stretched full-screen sprite, queues its first tween and also queues Preloader.Controller.Clear.
 * ShowComnplete applies the first tween's values negated, Stay queues a long tween with all-zero
 * changes, and Terminate queues HomeScreen.Controller.LoadFirstTime. Clear removes the sprite.
 */
using System.Collections.Generic;
using GuiCommons.LinkableAction;
using GameScriptHandler.Modules;
using GameScriptHandler.Modules.Workbench;


namespace SOLBETIX.Game.WelcomeScreen.Views
{
    static class WelcomeScreen
    {
        const string SPRITEID_WELCOME_SCREEN = "WELCOME_SCREEN";

        const int WELCOME_SCREEN_DURATION_SECONDS = 5;


        public static void SetScene()
        {
            ////////////////////////////////////////////////////////////
            // Use this to start some animation process
            //
            Animate(null, "Begin", null);
        }
			 
			 
			 public static void Animate(object caller, string linkedActionIdentifier, List<SimpleValue> parameters)
		  {
				  // Stage names are compared exactly, so each name passed to a tween callback,
				  // including ShowComnplete, must match its branch here character for character.
				  if (linkedActionIdentifier == "Begin")
				  {
				    	Sprites.FromStretchedImage(SPRITEID_WELCOME_SCREEN, SysConfig.Main.MainCM, "specialfolder://images-root/misc/welcome_screen.jpg", 1920, 1080, 0, 0);
					
					    LinkedAction logocomplete = LinkedAction.FromAction(Preloader.Controller.Clear);
					    LinkedAction stage2Call = LinkedAction.FromList(new List<LinkedAction>());
					    stage2Call.LinkedActionsList.Add(logocomplete);
					
					    Sprites.QueueTween(SPRITEID_WELCOME_SCREEN, "", 30, 
					    		-100, -67, 0.125f, 0.125f, 0, 0.0f,
					            LinkedAction.FromAction(Animate, null, "ShowComnplete"));
						   Sprites.SetZIndex(SPRITEID_WELCOME_SCREEN, 99990);
				    	Sprites.Layer(SPRITEID_WELCOME_SCREEN, "background_sprites");

					    Scripts.QueueSyncCall(stage2Call);
				  }
				  else if (linkedActionIdentifier == "ShowComnplete")
				  {
					    Sprites.QueueTween(SPRITEID_WELCOME_SCREEN, "", 45, 
					    		100, 67, -0.125f, -0.125f, 0, 0.0f,
					            LinkedAction.FromAction(Animate, null, "Stay"));
				  }
				  else if (linkedActionIdentifier == "Stay")
				  {
					    Sprites.QueueTween(SPRITEID_WELCOME_SCREEN, "", 300, 
					    		0, 0, 0f, 0f, 0, 0.0f,
					            LinkedAction.FromAction(Animate, null, "Terminate"));
				  }
				  else if (linkedActionIdentifier == "Terminate")
				  {
					    Scripts.QueueSyncCall(LinkedAction.FromAction(HomeScreen.Controller.LoadFirstTime));
				  }
		  }
			 
		  public static void Clear()
		  {
				  Sprites.Remove(SPRITEID_WELCOME_SCREEN);
        }


   }
}
