/*
 * Builds and shows a screen-mirroring permission dialog that asks whether the named device may
 * mirror onto this one. The constructor creates the title, message and two buttons, wraps them in
 * an AlertDialog and adds it to the main window, so the dialog is visible as soon as the object
 * exists. Each button raises PermissionRequest with Allow or Deny, but the popup never closes
 * itself. The subscriber must call Dispose to take the dialog off the window and release it.
 */
using System;
using System.Collections.Generic;
using Tizen.NUI;
using Tizen.NUI.Components;
using Tizen.NUI.BaseComponents;

namespace ScreenMirrorSink
{
    internal class PermissionPopup : IDisposable
    {
        private AlertDialog alertDialog;              //display the screen mirroring popup
        private TextLabel titleLabel;
        private TextLabel contentLabel;
        public event EventHandler<PermissionEventHandlerArgs> PermissionRequest;
        private Button cancelButton;
        private Button allowButton;



        public PermissionPopup(string name)
        {
            titleLabel = new TextLabel("LabelText")
            {
                ThemeChangeSensitive = true,
                PixelSize = 40,
                FontFamily = "BreezeSans",
                FontStyle = UIConstants.AllNormal,
                Text = "Screen Mirroring",
            };

            // The fixed 144-pixel height holds the message, which sits 40 pixels below the
            // container's top.
            var container = new View
            {
                SizeHeight = 144,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                BackgroundColor = Color.Transparent,
            };

            contentLabel = new TextLabel("LabelText")
            {
                ThemeChangeSensitive = true,
                PixelSize = 32,
                FontFamily = "BreezeSans",
                FontStyle = UIConstants.NormalLight,
                Text = "Allow [" + name + "] to mirror on this device",
                WidthResizePolicy = ResizePolicyType.FillToParent,
                HorizontalAlignment = HorizontalAlignment.Begin,
                PositionY = 40,
            };

            container.Add(contentLabel);

            cancelButton = new Button("CancelButton")
            {
                ThemeChangeSensitive = true,
            };
            cancelButton.TextLabel.FontStyle = UIConstants.AllNormal;
            cancelButton.Clicked += OnCancelClicked;

            allowButton = new Button()
            {
                Text = "Allow",
            };
            allowButton.Clicked += OnAllowClicked;

            alertDialog = new AlertDialog()
            {
                TitleContent = titleLabel,
                Content = container,
                Actions = new List<View>() { cancelButton, allowButton },
            };
            // There is no separate show step; adding to the window here makes the dialog appear at
            // construction.
            Window.Instance.Add(alertDialog);
        }

        /// <summary>
        /// This is a event handler for allow button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAllowClicked(object sender, Tizen.NUI.Components.ClickedEventArgs e)
        {
            // With no subscriber the click does nothing and the dialog stays on screen until
            // Dispose.
            PermissionRequest?.Invoke(this, new PermissionEventHandlerArgs(RequestPermission.Allow));
        }
        /// <summary>
        /// This is the event handler for cancel button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnCancelClicked(object sender, Tizen.NUI.Components.ClickedEventArgs e)
        {
            PermissionRequest?.Invoke(this, new PermissionEventHandlerArgs(RequestPermission.Deny));
        }

        /// <summary>
        /// This runs only from Dispose(true), and the disposedValue guard makes that happen at most
        /// once, so the dialog is detached from the window before its native handle is released.
        /// </summary>
        private void RemoveAlertDialog()
        {
            Window.Instance.Remove(alertDialog);
            alertDialog.Dispose();
            alertDialog = null;
        }
        #region IDisposable

        /// <summary>
        /// Becomes true after the first Dispose call of either kind, so later calls do nothing.
        /// </summary>
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Only an explicit Dispose removes the dialog, never the finalizer thread.
                    RemoveAlertDialog();
                }
                disposedValue = true;
            }
        }

        ~PermissionPopup()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method
            Dispose(disposing: true);
            // The dialog has already been removed, so the finalizer would add no further cleanup.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
