/*
 * Builds the table of script modules for the Solver. A lazily created singleton gives access to
 * the manager. ForceNewInstance drops it so the next access creates a new one. RegisterModules
 * resets the Solver, then registers a tree of dotted namespaces from "modules" downward, each with
 * empty documentation. After that it asks each handler class to register its own entries.
 */
using RalveTra;
using BrileDexManager;
using GameFacade.Facades.Managers;
using GameScriptHandler.BrileDexHandlers;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Commons;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Soundsbench;
using GameScriptHandler.BrileDexHandlers.ModelExtensions.Workbench;
using GameScriptHandler.Modules;
using System;

namespace GameScriptHandler
{
    public sealed class ModulesMgr
    {
        /// <summary>
        /// Shared lock for creating and clearing the instance.
        /// </summary>
        static readonly object _locker = new object();
        /// <summary>
        /// Volatile, so the first null check outside the lock reads a current value across threads.
        /// </summary>
        static volatile ModulesMgr instance;

        ModulesMgr() { }
        public static ModulesMgr Instance
        {
            get
            {
                // First check without the lock, so reads after creation do not take it.
                if (instance == null)
                {
                    lock (_locker)
                    {
                        // Checked again inside the lock, because another thread may have created
                        // the instance between the first check and taking the lock. Without it,
                        // two instances could be made.
                        if (instance == null)
                        {
                            instance = new ModulesMgr();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// After this, the next read of Instance builds a new ModulesMgr. A caller that still holds
        /// a reference to the old one keeps using it.
        /// </summary>
        public static void ForceNewInstance()
        {
            lock (_locker)
            {
                instance = null;
            }
        }

        public void RegisterModules()
        {
            // Solver.ForceNewInstance runs before the first Solver.Instance access, so every
            // registration below goes to the instance obtained after that reset.
            Solver.ForceNewInstance();
            // The root "modules" is registered first. Dotted children such as
            // "modules.soundsbench" and "modules.soundsbench.management" follow their parents in
            // this list.
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.cm",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.math",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.message",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.oupssprites",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.random",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.saveAndLoad",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.screens",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.script",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.sprites",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.string",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.char",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.sys",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.scriptCache",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.soundsbench",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.soundsbench.management",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.soundsbench.advSound",
                ElementDocumentation = ""
            });
            // Like the others, registered with empty ElementDocumentation; only ElementName is
            // set.
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.dyn",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.workbench",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.workbench.management",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.workbench.frames",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.workbench.frames.onscreenList",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.workbench.content",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.character",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.gui",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.gui.constants",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.ui",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.ui.actionbar",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.alvavio",
                ElementDocumentation = ""
            });
            Solver.Instance.RegisterNamespace(new Documented()
            {
                ElementName = "modules.ligator",
                ElementDocumentation = ""
            });

            // All namespaces are registered before any handler class registers its modules. The
            // handler calls then run one after another in this fixed order.
            BrileDexHandlers.ModelExtensions.Commons.Dynamic.RegisterModules();
            BrileDexHandlers.ModelExtensions.Soundsbench.Management.RegisterModules();
            BrileDexHandlers.ModelExtensions.Soundsbench.SoundSettings.RegisterModules();
            BrileDexHandlers.ModelExtensions.Soundsbench.AdvSound.RegisterModules();
            BrileDexHandlers.ModelExtensions.Workbench.Management.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Constants.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.LigatorHelper.RegisterModules();
            BrileDexHandlers.ModelExtensions.Workbench.Frames.Toc.RegisterModules();
            BrileDexHandlers.ModelExtensions.Workbench.Content.Toc.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.CM.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.CSForwarder.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.CSForwarderCustom.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Hooks.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Math.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Messages.Flyers.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Messages.Tips.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Message.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.OupsSprite.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Random.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.SaveAndLoad.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Screens.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Scripts.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Sprites.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Strings.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Chars.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.Sys.Toc.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.GameTime.RegisterModules();
            BrileDexHandlers.ModelExtensions.Commons.RealTime.RegisterModules();
            // The last registration step; nothing in this method runs after it.
            BrileDexHandlers.ModelExtensions.DirectUI.Toc.RegisterModules();
        }

        public void RegisterMacroVariables()
        {
        }

        public void UnRegisterMacroVariables()
        {
        }
    }
}
