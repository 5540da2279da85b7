/*
 * Hosts the NUI application. On create it makes the window transparent, applies a light or dark
 * theme that matches the platform theme and follows later platform theme changes, adds a title
 * bar, and creates the MirroringManager. Pause, resume and terminate are passed on to that
 * manager, and a Back or Escape key press exits the app.
 */
using System;
using Tizen;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Xaml;

namespace ScreenMirrorSink
{
    class Application : NUIApplication
    {
        /// <summary>
        /// Null until Initialize runs; the lifecycle overrides use ?. and skip the call while it is
        /// null.
        /// </summary>
        private MirroringManager manager;

        public Application() : base(ThemeOptions.PlatformThemeEnabled)
        {
        }

        protected override void OnCreate()
        {
            base.OnCreate();
            Initialize();
        }

        protected override void OnPause()
        {
            base.OnPause();
            manager?.Pause();
        }

        protected override void OnResume()
        {
            base.OnResume();
            manager?.Resume();
        }

        protected override void OnTerminate()
        {
            base.OnTerminate();
            manager?.Terminate();
        }

        private void Initialize()
        {
            Window.Instance.BackgroundColor = Color.Transparent;
            Window.Instance.KeyEvent += OnKeyEvent;

            // The current theme is applied before subscribing, so later platform changes go
            // through the same UpdateTheme mapping.
            UpdateTheme(ThemeManager.PlatformThemeId);
            RegisterThemeChanges();

            TitleBarView titleBar = new TitleBarView();
            Window.Instance.GetDefaultLayer().Add(titleBar);

            manager = new MirroringManager();
        }

        public void OnKeyEvent(object sender, Window.KeyEventArgs e)
        {
            // Only the key-down event is acted on, so one press of Back or Escape calls Exit once
            // rather than again on release.
            if (e.Key.State == Key.StateType.Down && (e.Key.KeyPressedName == "XF86Back" || e.Key.KeyPressedName == "Escape"))
            {
                Exit();
            }
        }
        private void RegisterThemeChanges()
        {
            ThemeManager.ThemeChanged += (sender, e) =>
            {
                // Only platform theme changes are handled; any other theme change raised here is
                // ignored.
                if (e.IsPlatformThemeChanged)
                {
                    Log.Error(AppConstants.LogTag, "Theme Changed: " + e.ThemeId);
                    UpdateTheme(e.PlatformThemeId);
                }
            };
        }

        private void SetTheme(string path)
        {
            // A missing file, read failure or bad XAML is logged and swallowed, so UpdateTheme and
            // the theme handler return normally.
            try
            {
                Theme theme = new Theme(path);
                ThemeManager.ApplyTheme(theme);
            }
            catch (ArgumentNullException e)
            {
                Log.Error(AppConstants.LogTag, "ArgumentNullException: " + e.ParamName);
            }
            catch (System.IO.IOException e)
            {
                Log.Error(AppConstants.LogTag, "IOException: " + e.Message);
            }
            catch (XamlParseException e)
            {
                Log.Error(AppConstants.LogTag, "XamlParseException: " + e.Message);
                // XmlInfo can be null, so line and position are logged only when it is present.
                if (e.XmlInfo != null)
                {
                    Log.Error(AppConstants.LogTag, "XamlParseException, LineNo." + e.XmlInfo.LineNumber +
                        " Pos: " + e.XmlInfo.LinePosition + " HasInfo: " + e.XmlInfo.HasLineInfo());
                }
            }
        }

        private void UpdateTheme(string platformThemeId)
        {
            if (platformThemeId == null)
            {
                Log.Error(AppConstants.LogTag, "Platform theme id is null");
                return;
            }

            // Ids are compared exactly; for the light id the file is the resource directory +
            // "themes/" + "light.xaml", and any id other than the two known ones leaves the theme
            // unchanged.
            if (platformThemeId.Equals(AppConstants.LightPlatformThemeId))
            {
                SetTheme(Resources.GetThemePath() + "light.xaml");
            }
            else if (platformThemeId.Equals(AppConstants.DarkPlatformThemeId))
            {
                SetTheme(Resources.GetThemePath() + "dark.xaml");
            }
        }

        static void Main(string[] args)
        {
            Application app = new Application();
            app.Run(args);
        }
    }
}
