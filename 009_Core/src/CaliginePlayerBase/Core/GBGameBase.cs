/*
 * Runs the game loop on the framework's Game class. The constructor sets up the graphics device
 * manager and registers the instance with shared singletons. Initialize sizes the back buffer,
 * rebuilds modules and registers extensions, and base.Initialize calls LoadContent, which builds
 * the sprite batch, the 1920x1080 boxing viewport adapter, the camera, the screen flow manager and
 * the effects. Update, Initialize, LoadContent and exit all hold one static lock; each update
 * advances time, sounds and their linked scripts, then turns mouse or touch input into a GUI mouse
 * state that drives the active screen's input passes. Draw renders the screen, clears the
 * surround, restores the graphics state captured on the last resize and draws the main sprite
 * batch through the camera, while virtual hooks let platform subclasses supply OS queries,
 * fullscreen, screenshots and exit handling.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Engine3DProxy;
using Engine3DProxy.Helpers;
using CaliginePlayerBase.Core.GBGames;
using GameCommons;
using GameData;
using static GameData.Tracer;
using GameScreen.Screens;
using GuiCommons;
using GuiCommons.LinkableAction;
using GuiCommons.Types;
using CaliginePlayerBase.Core.MonoGameExtension;
using CaliginePlayerBase.Core.MonoGameExtension.ViewportAdapters;
using CCHENotifications;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using BrileDex.Diagnostics;
using GameScriptHandler;
using Keys = GuiCommons.Input.Keys;
using Color = Microsoft.Xna.Framework.Color;
using Point = Microsoft.Xna.Framework.Point;
using Rectangle = Microsoft.Xna.Framework.Rectangle;

namespace CaliginePlayerBase.Core
{
    public class GBGameBase : Game, IStandardisedGame
    {
        /// <summary>
        /// Substituted into the {0} placeholder of the developer license text by
        /// SetDeveloperLicensePageText.
        /// </summary>
        private const string RELEASE_NAME = "Caligine 2021.01";
        private const int RELEASE_CORE_INTERNAL = 202101001;

        /// <summary>
        /// Fallback used when the supplied license text fails validation. It is a root element
        /// whose displayText child holds rich-text markup inside CDATA and whose display child is
        /// true. Its only {0} placeholder receives RELEASE_NAME through string.Format.
        /// </summary>
        private const string
            DEVELOPER_LICENSE_TEXT__DEFAULT =
                "<root><displayText><![CDATA[<Text><DisplayText>Game created with <BreakLine/><LineStart/><Text><DisplayText>{0}</DisplayText><Font>DisplaySupraTitle</Font></Text><LineStart/><Text><ForeColor>#0000FF</ForeColor><LineStart/><DisplayText>www.engine-site.example</DisplayText><LinkedAction>modules.csforwarder.forwardSignal(1, \"http:\\\\\\\\www.engine-site.example\")</LinkedAction><TooltipText>Click to open in browser</TooltipText><TooltipFont></TooltipFont><TooltipTextColor>#FFFFFF</TooltipTextColor><HoverColor>#FFEFD5</HoverColor><Font>DisplaySupraTitle</Font></Text><BreakLine/><BreakLine/><BreakLine/><BreakLine/><LineStart/>~ This game uses a Caligine license that is for non-commercial projects only! ~ </DisplayText><ForeColor>#f6e2b9</ForeColor><Font>label</Font></Text>]]></displayText><display>true</display></root>";

        private const bool WINDOW_SMART_SCALING = false;
        private const bool ANDROID_W_WHEEL = false;
        private const bool RASTERIZER_SCISSOR_TEST = true;

        /// <summary>
        /// Read by SetShadowSize: true gives a text shadow of 2, false gives 1.
        /// </summary>
        protected bool _isSmallerWindow;
        private bool _logsEnabled;
        /// <summary>
        /// Size of the initial back buffer and the size restored when leaving borderless mode in
        /// ResetViewportAdapterMatrix; set once, by SetWindosSize in the constructor.
        /// </summary>
        protected Size _DefaultWindowsSize;
        /// <summary>
        /// Created in LoadContent. The input, update and draw paths dereference it, so they rely on
        /// LoadContent having run first.
        /// </summary>
        protected IScreenHandle _activeScreen;
        protected BoxingViewportAdapter _viewportAdapter;
        protected SpriteBatch _spriteBatch;
        protected Camera2D _camera;

        protected readonly GraphicsDeviceManager _graphicsDeviceManager;
        protected UserSettings _settings;
        protected const string _codeLocation = "";
        /// <summary>
        /// Last cumulative wheel reading seen by FromCummulativeScrollWheel. It starts at 0, so the
        /// first reading comes back whole as the delta.
        /// </summary>
        protected int _prevCummulativeScrollWheelValue;
        /// <summary>
        /// Shared by the touch handlers. It keeps the last touch, or the press point of a swipe, so
        /// the cursor stays at that spot while no finger is down.
        /// </summary>
        private TouchLocation _touchDownLocation;
        protected Point _WindowsPosition = new Point(0, 0);
        private readonly FrameCounter _frameCounter = new FrameCounter();

        protected EffectProxy _effectProxy = new EffectProxy();
        /// <summary>
        /// Registered in list order by Initialize; an extension added after Initialize has run is
        /// not registered by this class.
        /// </summary>
        protected List<ICCupExtension> _briledexExtensions = new List<ICCupExtension>();

        private bool _handlesSystemKeys = true;

        public void SyncSettings()
        {
            // The engine reports volumes on a 0 to 100 scale, while settings store 0.0 to 1.0. The
            // 1.0 factor keeps the division floating-point, so 75 becomes 0.75 rather than 0.
            _settings.VolumeMusic = 1.0 * Engine3DProxy.Singleton.Instance.GetMusicVolume() / 100.0;
            _settings.VolumeSound = 1.0 * Engine3DProxy.Singleton.Instance.GetSoundVolume() / 100.0;
            _settings.Mute = Engine3DProxy.Singleton.Instance.IsMuted;
        }

        /// <summary>
        /// Setting this flag in either direction also resets the shared keyboard state.
        /// </summary>
        public bool HandlesSystemKeys
        {
            get => _handlesSystemKeys;
            set
            {
                _handlesSystemKeys = value;

                // Clearing the released and previous key arrays and marking keyboard input as
                // handled means no key transition recorded before the switch is reported to
                // handlers in the current frame.
                GuiCommons.Singleton.Instance.UserInputState.KeyboardState.KeysReleased = new Keys[] { };
                GuiCommons.Singleton.Instance.UserInputState.KeyboardState.PrevKeysPressed = new Keys[] { };
                GuiCommons.Singleton.Instance.UserInputState.KeyboardState.PrevKeysReleased = new Keys[] { };
                GuiCommons.Singleton.Instance.UserInputState.KeyboardInputHandled = true;
            }
        }

        /// <summary>
        ///     Processes keys for application like shutdown computer or immediate close game.
        /// </summary>
        protected virtual bool ProcessKeys()
        {
            return true;
        }

        public virtual string GetLauncherSettings()
        {
            return string.Empty;
        }

        public virtual void SetLauncherSettings(string launcherSettingsData)
        {
        }

        /// <summary>
        /// Reports RELEASE_CORE_INTERNAL.
        /// </summary>
        public int InternalVersion => RELEASE_CORE_INTERNAL;

        public virtual void DoExit()
        {
        }

        public virtual string GetOSName()
        {
            return string.Empty;
        }

        public virtual bool IsMouseOS()
        {
            return true;
        }

        public virtual bool OSHasWindows()
        {
            return true;
        }

        public string GetLicenseHash()
        {
            return Settings.LicenseHash;
        }

        public Camera2D Camera => _camera;

        public ViewportAdapter ViewportAdapter => _viewportAdapter;

        /// <summary>
        /// The setter hands the batch to the engine proxy as well, so engine-side drawing and this
        /// class share one SpriteBatch instance.
        /// </summary>
        public SpriteBatch SpriteBatch
        {
            get => _spriteBatch;
            set
            {
                Engine3DProxy.Singleton.Instance.SpriteBatch = value;
                _spriteBatch = value;
            }
        }

        public Game Game => this;

        public GraphicsDeviceManager GraphicsDeviceManager => _graphicsDeviceManager;

        public IScreenHandle ActiveScene
        {
            get => _activeScreen;
            set => _activeScreen = value;
        }

        /// <summary>
        /// Fullscreen here means a borderless window, the same state ResetViewportAdapterMatrix
        /// checks.
        /// </summary>
        public virtual bool IsFullScreen => Window.IsBorderless;

        protected void SetShadowSize()
        {
            if (_isSmallerWindow)
                TextHelper.SetTextShadowSize(2);
            else TextHelper.SetTextShadowSize(1);
        }

        /// <summary>
        /// Accepts a window only if it fits inside 93.75% of the screen in both directions. For a
        /// 1920x1080 screen the limits are 1800x1012, so a 1920x1080 window fails while 1600x900
        /// passes.
        /// </summary>
        private bool IsSizeOk(int windowWidth, int windowHeight, int screenWidth, int screenHeight)
        {
            var nWidth = (int)(screenWidth * 0.9375f);
            var nHeight = (int)(screenHeight * 0.9375f);
            if (nWidth < windowWidth || nHeight < windowHeight) return false;

            return true;
        }

        /// <summary>
        /// Either branch chooses the 1920x1080 default, leaves the window flagged as not smaller,
        /// and so sets the shadow size to 1.
        /// </summary>
        private void SetWindosSize()
        {
            if (OSHasWindows())
            {
                _isSmallerWindow = false;
                _DefaultWindowsSize = new Size(1920, 1080);
                SetShadowSize();
            }
            else
            {
                _isSmallerWindow = false;
                _DefaultWindowsSize = new Size(1920, 1080);
                SetShadowSize();
            }
        }

        public UserSettings Settings
        {
            get => _settings;
            set => _settings = value;
        }

        public virtual void ToggleFullScreen()
        {
        }

        public virtual void TakeScreenshot()
        {
        }

        public virtual void ToggleDebug()
        {
        }

        public virtual string TakeBase64Screenshot(int width, int height)
        {
            return string.Empty;
        }

        public virtual void OpenUrl(string url)
        {
        }

        public virtual string Translate(string toTranslate)
        {
            return string.Empty;
        }

        public virtual bool CanTranslate(string toTranslate)
        {
            return true;
        }

        public GBGameBase()
        {
            Content.RootDirectory = SysConfig.Main.DataFolder;

            // Must run before Initialize, which reads _DefaultWindowsSize to size the back buffer.
            SetWindosSize();
            // Depth24Stencil8 gives a stencil buffer along with depth; all four orientations let
            // the device rotate freely between landscape and portrait.
            _graphicsDeviceManager = new GraphicsDeviceManager(this)
            {
                PreferredDepthStencilFormat      = DepthFormat.Depth24Stencil8,
                SupportedOrientations            = DisplayOrientation.LandscapeLeft |
                                                   DisplayOrientation.LandscapeRight |
                                                   DisplayOrientation.Portrait |
                                                   DisplayOrientation.PortraitDown
            };
            Content.RootDirectory = SysConfig.Main.DataFolder;
            // Gives the engine proxy this game's service container, so engine content loading can
            // resolve the graphics device service.
            Engine3DProxy.Singleton.Instance.ServiceProvider = Services;
            IsMouseVisible = false;
            Window.AllowUserResizing = true;
            base.Exiting += GBGame_Exiting;
            // Registers this instance with the GUI singleton, which keeps a reference to the
            // running game.
            GuiCommons.Singleton.Instance.Game = this;
            _graphicsDeviceManager.SupportedOrientations = DisplayOrientation.LandscapeLeft |
                                                           DisplayOrientation.LandscapeRight |
                                                           DisplayOrientation.Portrait |
                                                           DisplayOrientation.PortraitDown;
        }

        private void GBGame_Exiting(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Static, so every instance and thread shares it. Monitor locks are re-entrant, so
        /// UpdateForInput can take it again while Update already holds it on the same thread.
        /// </summary>
        protected static readonly object syncRoot = new object();

        protected override void Initialize()
        {
            lock (syncRoot)
            {
                // Passes the graphics device to the stream readers before any content is loaded.
                Engine3DProxy.StreamReaders.Readers.SetGDevice(_graphicsDeviceManager.GraphicsDevice);
                _graphicsDeviceManager.PreferredBackBufferWidth = _DefaultWindowsSize.Width;
                _graphicsDeviceManager.PreferredBackBufferHeight = _DefaultWindowsSize.Height;
                _graphicsDeviceManager.ApplyChanges();
                _graphicsDeviceManager.PreferredBackBufferWidth = _DefaultWindowsSize.Width;
                _graphicsDeviceManager.PreferredBackBufferHeight = _DefaultWindowsSize.Height;
                _graphicsDeviceManager.ApplyChanges();

                IsMouseVisible = false;

                // Macro variables of the current module manager are unregistered before
                // ForceNewInstance replaces it, and the new instance registers modules before its
                // macro variables.
                ModulesMgr.Instance.UnRegisterMacroVariables();
                ModulesMgr.ForceNewInstance();
                ModulesMgr.Instance.RegisterModules();
                ModulesMgr.Instance.RegisterMacroVariables();

                // Extensions must be added through AddBrileDexExtension before this point to take
                // part.
                RegisterBrileDexExtensions();

                // The framework's Initialize calls LoadContent, so after this line the sprite
                // batch, viewport adapter, camera and _activeScreen all exist.
                base.Initialize();

                if (OSHasWindows()) SaveWindowPosition();

                _graphicsDeviceManager.ApplyChanges();

                // _activeScreen was created and initialized inside LoadContent, so this is a
                // second Initialize call on the same screen manager.
                _activeScreen.Initialize();
                Window.AllowUserResizing = true;
                // An empty or missing title in the configuration throws here and aborts startup.
                var title = SysConfig.Main.WindowTitle;
                if (string.IsNullOrEmpty(title))
                    throw new Exception("Invalid window title!");

                Window.Title = title;
                // Resizes and activation both go through Window_ClientSizeChanged, which resizes
                // the back buffer and re-captures the graphics state that Draw restores.
                Window.ClientSizeChanged += Window_ClientSizeChanged;
                Activated += GBGameBase_Activated;
                base.Exiting += GBGameBase_Exiting;

                // A 1x1 white texture that is handed to the engine proxy as its pixel texture.
                var blankTexture = new Texture2D(_graphicsDeviceManager.GraphicsDevice, 1, 1);
                var colorData = new[] { Color.White };
                blankTexture.SetData(colorData);

                Engine3DProxy.Singleton.Instance.SetPixelTexture(blankTexture);
            }
        }

        /// <summary>
        /// Regaining focus runs the resize path again, so the back buffer and the saved graphics
        /// state follow any size change made while inactive.
        /// </summary>
        private void GBGameBase_Activated(object sender, EventArgs e)
        {
            OnWindowClientSizeChanged();
        }

        protected void SaveWindowPosition()
        {
        }

        protected void RestoreWindowPosition()
        {
        }

        protected void ZeroWindowPosition()
        {
        }

        protected void SetWindowBorderless(bool borderless)
        {
        }

        private void RegisterBrileDexExtensions()
        {
            // Calls Register on each added extension in the order they were added.
            for (var i = 0; i < _briledexExtensions.Count; ++i) _briledexExtensions[i].Register();
        }

        public void AddBrileDexExtension(ICCupExtension extension)
        {
            _briledexExtensions.Add(extension);
        }

        /// <summary>
        /// DoExit runs under the lock, so it cannot overlap an Update, LoadContent or Initialize
        /// running on another thread.
        /// </summary>
        private void GBGameBase_Exiting(object sender, EventArgs e)
        {
            lock (syncRoot)
            {
                DoExit();
            }
        }

        /// <summary>
        /// Lets subclasses and activation run the resize handler without a real event.
        /// </summary>
        protected void OnWindowClientSizeChanged()
        {
            Window_ClientSizeChanged(Window, EventArgs.Empty);
        }

        /// <summary>
        /// On windowed systems the back buffer follows the client area, the viewport adapter is
        /// reset for the new size, and the resulting viewport, scissor and depth state are captured
        /// for Draw.
        /// </summary>
        private void Window_ClientSizeChanged(object sender, EventArgs e)
        {
            if (OSHasWindows())
            {
                _graphicsDeviceManager.PreferredBackBufferWidth = Window.ClientBounds.Width;
                _graphicsDeviceManager.PreferredBackBufferHeight = Window.ClientBounds.Height;
                _graphicsDeviceManager.ApplyChanges();
                _graphicsDeviceManager.PreferredBackBufferWidth = Window.ClientBounds.Width;
                _graphicsDeviceManager.PreferredBackBufferHeight = Window.ClientBounds.Height;
                _graphicsDeviceManager.ApplyChanges();

                ResetViewportAdapter();

                LearnGrahpicDeviceSettings();
            }
            else
            {
                // On systems without windows the back buffer is left as it is; only the scissor
                // rectangle is clipped to the client bounds before the state is captured.
                var area = new Rectangle(Window.ClientBounds.Left,
                    Window.ClientBounds.Top,
                    Window.ClientBounds.Width,
                    Window.ClientBounds.Height);

                _graphicsDeviceManager.GraphicsDevice.ScissorRectangle = area;
                LearnGrahpicDeviceSettings();
            }
        }

        /// <summary>
        /// Virtual resolution is 1920x1080, and the adapter scales it into the real back buffer;
        /// subclasses may supply a different adapter.
        /// </summary>
        protected virtual void CreateBoxingViewportAdapter()
        {
            _viewportAdapter = new BoxingViewportAdapter(Window, _graphicsDeviceManager, 1920, 1080);
        }

        protected override void LoadContent()
        {
            lock (syncRoot)
            {
                // Uses the property rather than the field, so the engine proxy receives the batch
                // too.
                SpriteBatch = new SpriteBatch(GraphicsDevice);
                CreateBoxingViewportAdapter();
                // The camera is built on the adapter, so the adapter must exist first.
                _camera = new Camera2D(_viewportAdapter);
                Engine3DProxy.Singleton.Instance.InitContentManagers();

                // The notification handler is initialized before the screen flow manager takes it.
                var notificationHandlerEx = new BrileDexHandlerExtention();
                notificationHandlerEx.Init();
                _activeScreen = new ScreenFlowManager(notificationHandlerEx);
                _activeScreen.Initialize();
                // Textures are reloaded after content managers are set up and before the screen
                // loads its content.
                Engine3DProxy.Singleton.Instance.ReloadTextures();
                _activeScreen.LoadContent();
                ExtensionFor3D.LoadComponent(Content);
                // The effect proxy needs content, camera, device and batch assigned before Load.
                _effectProxy.Content = Content;
                _effectProxy.Camera = _camera;
                _effectProxy.GraphicsDevice = GraphicsDevice;
                _effectProxy.SpriteBatch = SpriteBatch;
                _effectProxy.Load();
                // Sizes the back buffer to the window and captures the viewport, scissor and depth
                // state; until this runs, the saved fields Draw restores hold default values.
                OnWindowClientSizeChanged();
            }
        }

        protected override void UnloadContent()
        {
            lock (syncRoot)
            {
                // Unloading goes entirely through the engine proxy, under the same lock as
                // loading.
                Engine3DProxy.Singleton.Instance.UnloadAll();
            }
        }

        protected override void Update(GameTime gameTime)
        {
            lock (syncRoot)
            {
                CallsStack.Instance.LogThreadStopped("MAIN_THREAD");

                // When a subclass runs a simulation and RunSimulation returns false, the rest of
                // the frame is skipped, including base.Update, sounds and input.
                if (IsRunningSimulation())
                    if (!RunSimulation(gameTime))
                        return;

                UpdateBase(gameTime);

                // Sounds are system-paused while the game window is inactive and resume when it is
                // active again.
                GameData.Singleton.Instance.GameData.SoundsbenchManager.SystemPausedChangedAll(!Game.IsActive);
                GameData.Singleton.Instance.GameData.SoundsbenchManager.UpdateAll();

                List<string> scripts;
                List<LinkedAction> actions;
                // Sound managers can trigger script names and linked actions. Scripts go to the
                // active screen, the null-conditional skips them if no screen manager exists, and
                // actions are evaluated directly.
                GameData.Singleton.Instance.GameData.SoundsbenchManager.GetLinkedActions(out scripts, out actions);
                foreach (var scriptName in scripts)
                    _activeScreen?.ActiveScreen.CallScript(scriptName);

                foreach (var linkedAction in actions) LinkedAction.Evaluate(linkedAction);

                // Input is processed after sounds and scripts, so screens see any state the
                // scripts changed in this frame.
                UpdateForInput();

                ExtensionFor3D.Update(gameTime);
            }
        }

        protected virtual bool IsRunningSimulation()
        {
            // The default runs no simulation, so RunSimulation is never consulted unless a
            // subclass overrides both methods.
            return false;
        }

        protected virtual bool RunSimulation(GameTime gameTime)
        {
            return true;
        }

        protected virtual void UpdateBase(GameTime gameTime)
        {
            // Copies the frame time into the GUI's own GameTime type before base.Update runs the
            // game components, so GUI code reads this frame's timing.
            GuiCommons.Singleton.Instance.UserInputState.GameTime = new GuiCommons.Input.GameTime
            {
                ElapsedGameTime = gameTime.ElapsedGameTime,
                IsRunningSlowly = gameTime.IsRunningSlowly,
                TotalGameTime = gameTime.TotalGameTime
            };
            base.Update(gameTime);
        }

        /// <summary>
        /// Turns the cumulative wheel counter into a per-frame change and remembers the new total.
        /// If the last reading was 240 and the current one is 360, the result is 120 and 360 is
        /// stored; an unchanged reading returns 0.
        /// </summary>
        protected int FromCummulativeScrollWheel(int value)
        {
            var delta = value - _prevCummulativeScrollWheelValue;
            _prevCummulativeScrollWheelValue = value;
            return delta;
        }

        /// <summary>
        /// IsMouseOS defaults to true, so the base class takes the desktop path unless a subclass
        /// overrides it.
        /// </summary>
        protected virtual void UpdateForInput()
        {
            lock (syncRoot)
            {
                if (IsMouseOS())
                {
                    UpdateForInput_Desktop();
                }
                else
                {
                    UpdateForInput_Android();
                }
            }
        }

        /// <summary>
        /// Emulates a click and a horizontal wheel from the first touch. A short tap becomes a left
        /// click on release, a longer swipe becomes a wheel step of plus or minus one, and without
        /// touches the cursor stays at the last touch point.
        /// </summary>
        protected virtual void UpdateForInput_Android__With_Wheel_Emulation()
        {
            var mouseState = Mouse.GetState();
            var cursorPosition = GetCursorPosition(mouseState, GraphicsDevice, _viewportAdapter);
            var deltaWheel = 0;
            GuiCommons.Input.MouseState state;

            var ms_Android = TouchPanel.GetState();
            if (ms_Android.Count > 0)
            {
                // Only the first touch point is used; its screen position is mapped without the
                // viewport offset.
                var touch = ms_Android[0];
                cursorPosition.X = (int)touch.Position.X;
                cursorPosition.Y = (int)touch.Position.Y;
                cursorPosition = GetCursorPosition2(cursorPosition, GraphicsDevice, _viewportAdapter);
                // Default for this frame is all buttons released with no wheel, which is what
                // Invalid and Moved touches produce.
                state = new GuiCommons.Input.MouseState(cursorPosition.X,
                    cursorPosition.Y,
                    0,
                    GuiCommons.Input.EButtonState.Released,
                    GuiCommons.Input.EButtonState.Released,
                    GuiCommons.Input.EButtonState.Released,
                    GuiCommons.Input.EButtonState.Released,
                    GuiCommons.Input.EButtonState.Released);

                switch (touch.State)
                {
                    case TouchLocationState.Invalid:
                        break;
                    //left pressed
                    case TouchLocationState.Moved:
                        break;
                    case TouchLocationState.Pressed:
                        // Remembers the press point so the release can measure the swipe.
                        _touchDownLocation = touch;
                        break;
                    //left released
                    case TouchLocationState.Released:
                        // Offset is measured from the press point. A press at (100,200) released
                        // at (105,203) gives 25+9=34, under 400, so it is a click; released at
                        // (160,205) it gives 3625, so it is a swipe with X>0 and a wheel delta of
                        // 1. A purely vertical swipe has X=0 and gives no wheel step.
                        var offset = touch.Position - _touchDownLocation.Position;
                        _touchDownLocation = touch;
                        //if the swipe length is smaller enough == just a click/release
                        if (offset.LengthSquared() < 20f * 20f)
                        {
                            deltaWheel = 0;
                            state = new GuiCommons.Input.MouseState(cursorPosition.X,
                                cursorPosition.Y,
                                deltaWheel,
                                GuiCommons.Input.EButtonState.Pressed,
                                GuiCommons.Input.EButtonState.Released,
                                GuiCommons.Input.EButtonState.Released,
                                GuiCommons.Input.EButtonState.Released,
                                GuiCommons.Input.EButtonState.Released);
                        }
                        else //over
                        {
                            if (offset.X < 0)
                                deltaWheel = -1;

                            if (offset.X > 0)
                                deltaWheel = 1;

                            state = new GuiCommons.Input.MouseState(cursorPosition.X,
                                cursorPosition.Y,
                                deltaWheel,
                                GuiCommons.Input.EButtonState.Released,
                                GuiCommons.Input.EButtonState.Released,
                                GuiCommons.Input.EButtonState.Released,
                                GuiCommons.Input.EButtonState.Released,
                                GuiCommons.Input.EButtonState.Released);
                        }

                        break;
                }
            }
            else
            {
                // With no touch the wheel delta still comes from the mouse counter, but the state
                // built below passes 0 as its wheel value and forces the left button to released.
                deltaWheel = FromCummulativeScrollWheel(mouseState.ScrollWheelValue);
                cursorPosition.X = (int)_touchDownLocation.Position.X;
                cursorPosition.Y = (int)_touchDownLocation.Position.Y;
                cursorPosition = GetCursorPosition2(cursorPosition, GraphicsDevice, _viewportAdapter);
                state = new GuiCommons.Input.MouseState(cursorPosition.X,
                    cursorPosition.Y,
                    0,
                    ConvertState(ButtonState.Released),
                    ConvertState(mouseState.MiddleButton),
                    ConvertState(mouseState.RightButton),
                    ConvertState(mouseState.XButton1),
                    ConvertState(mouseState.XButton2));
            }

            //update the mouse state
            GuiCommons.Singleton.Instance.UserInputState.MouseState = state;
            if (!IsActive) state.LeftButton = GuiCommons.Input.EButtonState.Released;
            if (!IsActive) state.RightButton = GuiCommons.Input.EButtonState.Released;

            //update the input handled variables
            GuiCommons.Singleton.Instance.UserInputState.MouseInputHandled = false;
            // While the window is inactive, wheel and keyboard input start out marked as handled,
            // so screens ignore them.
            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandled = !IsActive;
            GuiCommons.Singleton.Instance.UserInputState.KeyboardInputHandled = !IsActive;

            //update the active screen
            _activeScreen.UpdateBeforeInput();

            // Reset just before ProcessInput. A control that scrolls sets it to true, which stops
            // the wheel scripts below from also firing.
            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled = !IsActive;
            _activeScreen.ProcessInput();

            //if the mouse wheel was scrolled and is inside the limits
            if (deltaWheel != 0 &&
                !GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled)
            {
                string wheelScript;
                // Here a positive delta, a rightward swipe, evaluates the up alternate action and
                // then calls the script configured as the wheel-down script; a negative delta does
                // the reverse.
                if (deltaWheel > 0)
                {
                    LinkedAction.Evaluate(SysConfig.Scripts.OnMouseWheelUpAlt);
                    wheelScript = SysConfig.Scripts.OnMouseWheelDown;
                }
                else
                {
                    LinkedAction.Evaluate(SysConfig.Scripts.OnMouseWheelDownAlt);
                    wheelScript = SysConfig.Scripts.OnMouseWheelUp;
                }

                if (!string.IsNullOrEmpty(wheelScript)) _activeScreen.ActiveScreen.CallScript(wheelScript);
            }

            // The after-input pass runs whether or not a wheel script was called.
            _activeScreen.UpdateAfterInput();
        }

        /// <summary>
        /// Maps the first touch to the left button only: Pressed or Moved counts as held, while
        /// Released and Invalid count as released. With no touches the last stored touch decides
        /// both position and button.
        /// </summary>
        protected virtual void UpdateForInput_Android()
        {
            var ms_Android = TouchPanel.GetState();
            // Only the first touch point is kept.
            if (ms_Android.Count > 0) _touchDownLocation = ms_Android[0];
            var cursorPosition = new Point(0);
            // A default TouchLocation has Id 0, so before any touch arrives it is replaced by a
            // released touch at the origin with Id -1.
            if (_touchDownLocation.Id == 0)
                _touchDownLocation = new TouchLocation(-1, TouchLocationState.Released, new Vector2(0, 0));

            cursorPosition.X = (int)_touchDownLocation.Position.X;
            cursorPosition.Y = (int)_touchDownLocation.Position.Y;
            // Touch coordinates are mapped without subtracting the viewport offset.
            cursorPosition = GetCursorPosition2(cursorPosition, GraphicsDevice, _viewportAdapter);
            var state = GuiCommons.Input.EButtonState.Released;

            switch (_touchDownLocation.State)
            {
                //left pressed
                case TouchLocationState.Moved:
                    state = GuiCommons.Input.EButtonState.Pressed;
                    break;
                case TouchLocationState.Pressed:
                    state = GuiCommons.Input.EButtonState.Pressed;
                    break;
                case TouchLocationState.Invalid:
                    break;
                case TouchLocationState.Released:
                    break;
            }

            var input = new GuiCommons.Input.MouseState(cursorPosition.X,
                cursorPosition.Y,
                0,
                state,
                GuiCommons.Input.EButtonState.Released,
                GuiCommons.Input.EButtonState.Released,
                GuiCommons.Input.EButtonState.Released,
                GuiCommons.Input.EButtonState.Released);

            //update the mouse state
            GuiCommons.Singleton.Instance.UserInputState.MouseState = input;
            if (!IsActive) input.LeftButton = GuiCommons.Input.EButtonState.Released;
            if (!IsActive) input.RightButton = GuiCommons.Input.EButtonState.Released;

            //update the input handled variables
            GuiCommons.Singleton.Instance.UserInputState.MouseInputHandled = false;
            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandled = !IsActive;
            GuiCommons.Singleton.Instance.UserInputState.KeyboardInputHandled = !IsActive;

            // A released button clears the name of the control that took the press, before screens
            // process this frame.
            if (state == GuiCommons.Input.EButtonState.Released)
                GuiCommons.Singleton.Instance.UserInputState.MousePressControl = "";

            //update the active screen
            _activeScreen.UpdateBeforeInput();

            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled = !IsActive;
            _activeScreen.ProcessInput();

            _activeScreen.UpdateAfterInput();
        }

        /// <summary>
        /// Same flow as the desktop path, but the cursor is mapped without the viewport offset, and
        /// the pressed control is cleared only after the after-input pass.
        /// </summary>
        protected virtual void UpdateForInput_MouseAttached()
        {
            var mouseState = Mouse.GetState();
            var cursorPosition = new Point(0);
            cursorPosition.X = mouseState.Position.X;
            cursorPosition.Y = mouseState.Position.Y;
            cursorPosition = GetCursorPosition2(cursorPosition, GraphicsDevice, _viewportAdapter);

            // The wheel delta is per frame, so screens see 0 in frames where the wheel did not
            // move.
            var deltaWheel = FromCummulativeScrollWheel(mouseState.ScrollWheelValue);
            var input = new GuiCommons.Input.MouseState(cursorPosition.X,
                cursorPosition.Y,
                deltaWheel,
                ConvertState(mouseState.LeftButton),
                ConvertState(mouseState.MiddleButton),
                ConvertState(mouseState.RightButton),
                ConvertState(mouseState.XButton1),
                ConvertState(mouseState.XButton2));

            //update the mouse state
            GuiCommons.Singleton.Instance.UserInputState.MouseState = input;
            if (!IsActive) input.LeftButton = GuiCommons.Input.EButtonState.Released;
            if (!IsActive) input.RightButton = GuiCommons.Input.EButtonState.Released;

            //update the input handled variables
            GuiCommons.Singleton.Instance.UserInputState.MouseInputHandled = false;
            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandled = !IsActive;
            GuiCommons.Singleton.Instance.UserInputState.KeyboardInputHandled = !IsActive;

            //update the active screen
            _activeScreen.UpdateBeforeInput();

            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled = !IsActive;
            _activeScreen.ProcessInput();

            //if the mouse wheel was scrolled and is inside the limits
            if (deltaWheel != 0 &&
                !GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled)
            {
                string wheelScript;
                if (deltaWheel > 0)
                {
                    LinkedAction.Evaluate(SysConfig.Scripts.OnMouseWheelUpAlt);
                    wheelScript = SysConfig.Scripts.OnMouseWheelUp;
                }
                else
                {
                    LinkedAction.Evaluate(SysConfig.Scripts.OnMouseWheelDownAlt);
                    wheelScript = SysConfig.Scripts.OnMouseWheelDown;
                }

                if (!string.IsNullOrEmpty(wheelScript)) _activeScreen.ActiveScreen.CallScript(wheelScript);
            }

            _activeScreen.UpdateAfterInput();

            // Clearing happens after UpdateAfterInput, so screens still see the pressed control in
            // the frame where the button is let go.
            if (mouseState.LeftButton == ButtonState.Released)
                GuiCommons.Singleton.Instance.UserInputState.MousePressControl = "";
        }

        /// <summary>
        /// Builds the GUI mouse state from the real mouse, mapped through the viewport offset and
        /// inverse scale. It then runs the screen passes and fires the wheel scripts when no
        /// control took the scroll.
        /// </summary>
        protected virtual void UpdateForInput_Desktop()
        {
            var mouseState = Mouse.GetState();
            // Includes the viewport offset, so clicks in the letterbox bars map outside the 0 to
            // 1920 and 0 to 1080 virtual range.
            var cursorPosition = GetCursorPosition(mouseState, GraphicsDevice, _viewportAdapter);
            var deltaWheel = FromCummulativeScrollWheel(mouseState.ScrollWheelValue);

            var input = new GuiCommons.Input.MouseState(cursorPosition.X,
                cursorPosition.Y,
                deltaWheel,
                ConvertState(mouseState.LeftButton),
                ConvertState(mouseState.MiddleButton),
                ConvertState(mouseState.RightButton),
                ConvertState(mouseState.XButton1),
                ConvertState(mouseState.XButton2));

            //update the mouse state
            GuiCommons.Singleton.Instance.UserInputState.MouseState = input;
            if (!IsActive) input.LeftButton = GuiCommons.Input.EButtonState.Released;
            if (!IsActive) input.RightButton = GuiCommons.Input.EButtonState.Released;

            // Here the pressed control is cleared before the screens run, unlike the
            // mouse-attached path.
            if (mouseState.LeftButton == ButtonState.Released)
                GuiCommons.Singleton.Instance.UserInputState.MousePressControl = "";

            //update the input handled variables
            GuiCommons.Singleton.Instance.UserInputState.MouseInputHandled = false;
            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandled = !IsActive;
            GuiCommons.Singleton.Instance.UserInputState.KeyboardInputHandled = !IsActive;

            //update the active screen
            _activeScreen.UpdateBeforeInput();

            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled = !IsActive;
            _activeScreen.ProcessInput();

            //if the mouse wheel was scrolled and is inside the limits
            if (deltaWheel != 0 &&
                !GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled)
            {
                string wheelScript;
                // A positive delta evaluates the up alternate action and calls the wheel-up
                // script; a negative one uses the down pair. An empty script name skips the screen
                // call but not the alternate action.
                if (deltaWheel > 0)
                {
                    LinkedAction.Evaluate(SysConfig.Scripts.OnMouseWheelUpAlt);
                    wheelScript = SysConfig.Scripts.OnMouseWheelUp;
                }
                else
                {
                    LinkedAction.Evaluate(SysConfig.Scripts.OnMouseWheelDownAlt);
                    wheelScript = SysConfig.Scripts.OnMouseWheelDown;
                }

                if (!string.IsNullOrEmpty(wheelScript)) _activeScreen.ActiveScreen.CallScript(wheelScript);
            }

            _activeScreen.UpdateAfterInput();
        }

        /// <summary>
        /// Touch-to-left-button mapping like UpdateForInput_Android, with no wheel. The touch
        /// handling also sets _logsEnabled.
        /// </summary>
        protected virtual void UpdateForInput_Android_OKISH2()
        {
            var mouseState = Mouse.GetState();
            var cursorPosition = GetCursorPosition(mouseState, GraphicsDevice, _viewportAdapter);
            GuiCommons.Input.MouseState state;
            var ms_Android = TouchPanel.GetState();
            var stateVal = GuiCommons.Input.EButtonState.Released;
            if (ms_Android.Count > 0)
            {
                // Any touch in this frame sets _logsEnabled to true; nothing in this class sets it
                // back.
                _logsEnabled = true;
                var touch = ms_Android[0];
                _touchDownLocation = touch;
                switch (touch.State)
                {
                    case TouchLocationState.Invalid:
                        break;
                    //left released
                    case TouchLocationState.Released:
                        break;
                    //left pressed
                    case TouchLocationState.Moved: stateVal = GuiCommons.Input.EButtonState.Pressed; break;
                    case TouchLocationState.Pressed: stateVal = GuiCommons.Input.EButtonState.Pressed; break;
                }
            }

            // With no touch in this frame the cursor stays at the last stored touch, and the left
            // button stays released.
            cursorPosition.X = (int)_touchDownLocation.Position.X;
            cursorPosition.Y = (int)_touchDownLocation.Position.Y;
            cursorPosition = GetCursorPosition2(cursorPosition, GraphicsDevice, _viewportAdapter);
            state = new GuiCommons.Input.MouseState(cursorPosition.X,
                cursorPosition.Y,
                0,
                stateVal,
                GuiCommons.Input.EButtonState.Released,
                GuiCommons.Input.EButtonState.Released,
                GuiCommons.Input.EButtonState.Released,
                GuiCommons.Input.EButtonState.Released);

            //update the mouse state
            GuiCommons.Singleton.Instance.UserInputState.MouseState = state;
            if (!IsActive) state.LeftButton = GuiCommons.Input.EButtonState.Released;
            if (!IsActive) state.RightButton = GuiCommons.Input.EButtonState.Released;

            // The pressed control is cleared based on the mouse button, not the touch state.
            if (mouseState.LeftButton == ButtonState.Released)
                GuiCommons.Singleton.Instance.UserInputState.MousePressControl = "";

            //update the input handled variables
            GuiCommons.Singleton.Instance.UserInputState.MouseInputHandled = false;
            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandled = !IsActive;
            GuiCommons.Singleton.Instance.UserInputState.KeyboardInputHandled = !IsActive;

            //update the active screen
            _activeScreen.UpdateBeforeInput();

            GuiCommons.Singleton.Instance.UserInputState.MouseWheelHandledAndScrollScrolled = !IsActive;
            _activeScreen.ProcessInput();

            _activeScreen.UpdateAfterInput();
        }

        /// <summary>
        /// A direct cast, so it holds only while ButtonState and EButtonState share the same
        /// numeric values.
        /// </summary>
        protected static GuiCommons.Input.EButtonState ConvertState(ButtonState state)
        {
            return (GuiCommons.Input.EButtonState)state;
        }

        protected static Point GetCursorPosition(MouseState mouseState,
            GraphicsDevice graphicsDevice,
            ViewportAdapter viewportAdapter)
        {
            return GetCursorPosition(mouseState.Position, graphicsDevice, viewportAdapter);
        }

        /// <summary>
        /// Subtracts the viewport's top-left offset, then applies the inverse of the adapter's
        /// scale matrix to get virtual coordinates. With a viewport at (0,60) and a scale of 0.5, a
        /// click at (100,110) becomes (100,50) and then (200,100).
        /// </summary>
        protected static Point GetCursorPosition(Point cursorPosition,
            GraphicsDevice graphicsDevice,
            ViewportAdapter viewportAdapter)
        {
            var view = graphicsDevice.Viewport;
            var matrix = Matrix.Invert(viewportAdapter.GetScaleMatrix());

            var capturedPosition = new Point(cursorPosition.X - view.X, cursorPosition.Y - view.Y);

            var res = Vector2.Transform(capturedPosition.ToVector2(), matrix).ToPoint();
            return res;
        }

        /// <summary>
        /// Like GetCursorPosition but without subtracting the viewport offset; with a 0.5 scale,
        /// (100,110) maps straight to (200,220).
        /// </summary>
        protected static Point GetCursorPosition2(Point cursorPosition,
            GraphicsDevice graphicsDevice,
            ViewportAdapter viewportAdapter)
        {
            var view = graphicsDevice.Viewport;
            var matrix = Matrix.Invert(viewportAdapter.GetScaleMatrix());

            var capturedPosition = new Point(cursorPosition.X - 0 - 0, cursorPosition.Y - 0 - 0);

            var res = Vector2.Transform(capturedPosition.ToVector2(), matrix).ToPoint();
            return res;
        }

        /// <summary>
        /// Captures the state that Draw restores every frame after the surround is cleared. It is
        /// refreshed on each resize or activation.
        /// </summary>
        protected void LearnGrahpicDeviceSettings()
        {
            _svViewport = _graphicsDeviceManager.GraphicsDevice.Viewport;
            _svScissoringRect = _graphicsDeviceManager.GraphicsDevice.ScissorRectangle;
            _svDepthStencilState = _graphicsDeviceManager.GraphicsDevice.DepthStencilState;
        }

        private Viewport _svViewport;
        private Rectangle _svScissoringRect;
        private DepthStencilState _svDepthStencilState;

        /// <summary>
        /// Points the viewport and scissor at the display mode's title-safe area and clears it with
        /// the given color, which fills the regions outside the boxed game view. Draw then restores
        /// the saved viewport and scissor.
        /// </summary>
        protected void RestorePillarsBackgorund(Color color)
        {
            _graphicsDeviceManager.GraphicsDevice.Viewport = new Viewport(_graphicsDeviceManager.GraphicsDevice.DisplayMode.TitleSafeArea.Left,
                _graphicsDeviceManager.GraphicsDevice.DisplayMode.TitleSafeArea.Top,
                _graphicsDeviceManager.GraphicsDevice.DisplayMode.TitleSafeArea.Width,
                _graphicsDeviceManager.GraphicsDevice.DisplayMode.TitleSafeArea.Height);
            _graphicsDeviceManager.GraphicsDevice.ScissorRectangle = new Rectangle(
                _graphicsDeviceManager.GraphicsDevice.DisplayMode.TitleSafeArea.Left,
                _graphicsDeviceManager.GraphicsDevice.DisplayMode.TitleSafeArea.Top,
                _graphicsDeviceManager.GraphicsDevice.DisplayMode.TitleSafeArea.Width,
                _graphicsDeviceManager.GraphicsDevice.DisplayMode.TitleSafeArea.Height);
            // Restores the depth-stencil state captured by LearnGrahpicDeviceSettings.
            _graphicsDeviceManager.GraphicsDevice.DepthStencilState = _svDepthStencilState;
            GraphicsDevice.Clear(color);
        }

        /// <summary>
        /// Rasterizer state with scissor testing, passed to the 3D extension's texture drawing.
        /// </summary>
        protected RasterizerState _rasterizerState = new RasterizerState
        {
            ScissorTestEnable = true
        };

        protected override void Draw(GameTime gameTime)
        {
            // No frame is drawn until the engine proxy reports that it is ready.
            if (!Engine3DProxy.Singleton.Instance.IsReady) return;

            // Frame time in seconds feeds the frame counter, whose average FPS and the
            // slow-running flag are published to the tracer.
            var dt = (float)gameTime.ElapsedGameTime.TotalSeconds;
            _frameCounter.Update(dt);
            var devState = GameData.Singleton.Instance.GameData.Tracer;
            devState.IsRunningSlowly = gameTime.IsRunningSlowly;
            devState.FPS = _frameCounter.AverageFramesPerSecond;

            // The screen first renders to its texture, and the 3D extension draws it using the
            // shared batch and rasterizer state.
            _activeScreen.DrawToTexture();
            ExtensionFor3D.DrawTexture(gameTime, GraphicsDevice, _graphicsDeviceManager, Window, SpriteBatch,
                _activeScreen, _rasterizerState);

            // After the full-area clear, the viewport, scissor and depth state saved on the last
            // resize are put back, so later drawing is confined to the boxed view.
            RestorePillarsBackgorund(Color.Black);
            _graphicsDeviceManager.GraphicsDevice.Viewport = _svViewport;
            _graphicsDeviceManager.GraphicsDevice.ScissorRectangle = _svScissoringRect;
            _graphicsDeviceManager.GraphicsDevice.DepthStencilState = _svDepthStencilState;
            // The camera's view matrix transforms every sprite in the main batch below.
            var matrix = _camera.GetViewMatrix();
            // The effect proxy's references are refreshed every frame before it draws.
            _effectProxy.Content = Content;
            _effectProxy.Camera = _camera;
            _effectProxy.GraphicsDevice = GraphicsDevice;
            _effectProxy.SpriteBatch = SpriteBatch;
            _effectProxy.Draw(gameTime);

            // Color is blended by source alpha; alpha uses One and InverseSourceAlpha, so
            // destination alpha builds up instead of being replaced.
            var blendState = new BlendState
            {
                ColorSourceBlend = Blend.SourceAlpha,
                ColorDestinationBlend = Blend.InverseSourceAlpha,
                AlphaSourceBlend = Blend.One,
                AlphaDestinationBlend = Blend.InverseSourceAlpha
            };

            var rastState = new RasterizerState
            {
                ScissorTestEnable = true
            };
            // Immediate mode sends each sprite as it is drawn, so device state changes made by the
            // screen between draws take effect at once; scissor testing clips to the restored
            // rectangle.
            SpriteBatch.Begin(SpriteSortMode.Immediate, blendState, samplerState: null, depthStencilState: null,
                rasterizerState: rastState, effect: null, transformMatrix: matrix);
            _activeScreen.DrawInMainBatch();
            SpriteBatch.End();
            // 3D models are drawn after the sprite batch ends, so they render over the 2D screen.
            ExtensionFor3D.DrawModel();
            base.Draw(gameTime);
        }

        public void ResetViewportAdapter()
        {
            // Makes the adapter recompute its boxing for the current back buffer size.
            _viewportAdapter.Reset();
        }

        /// <summary>
        /// On windowed systems the branch depends on the current borderless flag. A non-borderless
        /// window is set to the default 1920x1080 with FullScreen false, while a borderless one is
        /// sized to the display mode with FullScreen true. Other systems always take the
        /// display-mode size.
        /// </summary>
        public void ResetViewportAdapterMatrix()
        {
            if (OSHasWindows())
            {
                if (!Window.IsBorderless)
                {
                    RestoreWindowPosition();
                    SetWindowBorderless(false);
                    _graphicsDeviceManager.PreferredBackBufferWidth = _DefaultWindowsSize.Width;
                    _graphicsDeviceManager.PreferredBackBufferHeight = _DefaultWindowsSize.Height;
                    _graphicsDeviceManager.ApplyChanges();
                    _settings.FullScreen = false;
                }
                else
                {
                    // Window position is saved and zeroed before the borderless switch.
                    SaveWindowPosition();
                    ZeroWindowPosition();
                    SetWindowBorderless(true);
                    _graphicsDeviceManager.PreferredBackBufferWidth =
                        _graphicsDeviceManager.GraphicsDevice.DisplayMode.Width;
                    _graphicsDeviceManager.PreferredBackBufferHeight =
                        _graphicsDeviceManager.GraphicsDevice.DisplayMode.Height;
                    _graphicsDeviceManager.ApplyChanges();
                    _settings.FullScreen = true;
                }

                ResetViewportAdapter();
            }
            else
            {
                // Systems without windows always use the full display mode size and count as
                // fullscreen.
                _graphicsDeviceManager.PreferredBackBufferWidth =
                    _graphicsDeviceManager.GraphicsDevice.DisplayMode.Width;
                _graphicsDeviceManager.PreferredBackBufferHeight =
                    _graphicsDeviceManager.GraphicsDevice.DisplayMode.Height;
                _graphicsDeviceManager.ApplyChanges();
                _settings.FullScreen = true;
                ResetViewportAdapter();
            }
        }

        protected void TraceLine(string line, EMessageType messageType = EMessageType.Diag)
        {
            // Forwards to the shared tracer; the default message type is Diag.
            GameData.Singleton.Instance.GameData.Tracer.Trace(line, messageType);
        }

        public void ClearTrace()
        {
            GameData.Singleton.Instance.GameData.Tracer.ClearTrace();
        }

        public virtual bool IsControlledByApp()
        {
            return false;
        }

        public virtual void NotifyApp(string notificationCode)
        {
        }

        public string GetAppSetting(string settingName)
        {
            // Always empty, whatever setting name is given.
            return string.Empty;
        }

        /// <summary>
        /// Publishes the developer license page text and its visibility to the shared game data.
        /// Invalid text is replaced by the built-in default, and {0} is then filled with the
        /// release name.
        /// </summary>
        public static void SetDeveloperLicensePageText(string developerLicensePageText)
        {
            string msg;
            if (!TextValidator.ValidateText(developerLicensePageText, out msg))
                msg = DEVELOPER_LICENSE_TEXT__DEFAULT;

            // Formatting runs on the chosen text, so any other brace pair in it must also be a
            // valid format item or string.Format throws.
            msg = string.Format(msg, RELEASE_NAME);

            var doc = new XmlDocument();
            doc.LoadXml(msg);
            // The text must contain /root/displayText with a first child and /root/display. The
            // first child's value is the raw markup, such as the CDATA section in the default.
            var lines = doc.SelectSingleNode("/root/displayText").FirstChild.Value;
            // Visibility is off only when the display text equals false in any letter case; true,
            // an empty value or any other word keeps it shown.
            var display = !string.Equals("false", doc.SelectSingleNode("/root/display").InnerText,
                StringComparison.InvariantCultureIgnoreCase);

            GameData.Singleton.Instance.GameData.Developer.TextLines = lines;
            GameData.Singleton.Instance.GameData.Developer.Display = display;
        }

        /// <summary>
        /// Explicit interface implementation, so calls through IStandardisedGame reach the
        /// framework's Game.Exit.
        /// </summary>
        void IStandardisedGame.Exit()
        {
            Exit();
        }
    }
}
