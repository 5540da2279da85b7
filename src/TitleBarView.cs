/*
 * Shows a title bar that slides in from above the screen when the user taps, and hides it on a
 * second tap or after a timeout. Each tap release flips between ShowTitleBar and HideTitleBar
 * unless an animation is still running. Both share one Animation that moves the bar's PositionY,
 * and one Timer started on show that calls HideTitleBar. The bar is only hidden for real in
 * OnAnimationFinished, once the slide-out has ended. The back button exits the application.
 */
using System;
using Tizen.NUI;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace ScreenMirrorSink
{
    internal class TitleBarView : View
    {
        /// <summary>
        /// Auto-hide delay in milliseconds, counted from the start of the show animation. So the
        /// bar stays fully in view for about 2700 ms of it.
        /// </summary>
        private const int Interval = 3000;
        private const int AnimationTime = 300;
        private const int ShowAnimationPosition = 0;
        /// <summary>
        /// Equal to minus the bar's 120 height, which puts the bar fully above the top edge. The
        /// bar starts there, so the first show slides it down from off screen.
        /// </summary>
        private const int HideAnimationPosition = -120;
        private View titleBar;
        private Button backButton;
        private TextLabel titleLabel;
        private Timer autoHideTimer;
        private Animation showHideAnimation;
        private bool isAnimating;
        private bool isTitleBarVisible;

        public TitleBarView()
        {
            Name = "TitleBarView";
            BackgroundColor = Color.Transparent;
            ThemeChangeSensitive = true;
            WidthResizePolicy = ResizePolicyType.FillToParent;
            HeightResizePolicy = ResizePolicyType.FillToParent;

            titleBar = new View
            {
                BackgroundColor = Color.Transparent,
                WidthResizePolicy = ResizePolicyType.FillToParent,
                SizeHeight = 120,
                Layout = new RelativeLayout
                {
                    Padding = new Extents(64, 64, 0, 0)
                },
                PositionX = ShowAnimationPosition,
                PositionY = HideAnimationPosition
            };
            Add(titleBar);

            backButton = new Button("BackButton")
            {
                ThemeChangeSensitive = true
            };
            backButton.Clicked += (sender, e) =>
            {
                Tizen.Applications.Application.Current.Exit();
            };
            titleBar.Add(backButton);

            // Starts hidden so the first tap shows it, in line with isTitleBarVisible being false.
            titleBar.Hide();
            this.isTitleBarVisible = false;

            //titleBar's layout
            RelativeLayout.SetLeftRelativeOffset(backButton, 0.0f);
            RelativeLayout.SetRightRelativeOffset(backButton, 0.0f);
            RelativeLayout.SetHorizontalAlignment(backButton, RelativeLayout.Alignment.Start);
            RelativeLayout.SetVerticalAlignment(backButton, RelativeLayout.Alignment.Center);

            titleLabel = new TextLabel("LabelText")
            {
                Text = "Screen Mirroring",
                PixelSize = 40,
                FontFamily = "BreezeSans",
                HorizontalAlignment = HorizontalAlignment.Begin,
                VerticalAlignment = VerticalAlignment.Center,
                Ellipsis = true,
                FontStyle = UIConstants.NormalLight,
                Margin = new Extents(24, 0, 0, 0)
            };
            titleBar.Add(titleLabel);
            // A relative offset of 1.0 on the button's left target puts the label's left edge at
            // the button's right edge. A relative offset of 1.0 on the bar's right target runs the
            // label to the bar's right edge, so the label fills the space between them.
            RelativeLayout.SetLeftTarget(titleLabel, backButton);
            RelativeLayout.SetLeftRelativeOffset(titleLabel, 1.0f);
            RelativeLayout.SetRightTarget(titleLabel, titleBar);
            RelativeLayout.SetRightRelativeOffset(titleLabel, 1.0f);
            RelativeLayout.SetFillHorizontal(titleLabel, true);
            RelativeLayout.SetVerticalAlignment(titleLabel, RelativeLayout.Alignment.Center);

            showHideAnimation = new Animation(AnimationTime);
            showHideAnimation.DefaultAlphaFunction = new AlphaFunction(AlphaFunction.BuiltinFunctions.Linear);
            showHideAnimation.Finished += OnAnimationFinished;
            isAnimating = false;

            autoHideTimer = new Timer(Interval);
            autoHideTimer.Tick += OnAutoHide;

            this.TouchEvent += OnTitleBarViewTouch;
        }

        /// <summary>
        /// Returns false so the touch is not consumed. Taps that land during the 300 ms slide are
        /// dropped rather than queued.
        /// </summary>
        private bool OnTitleBarViewTouch(object source, TouchEventArgs e)
        {
            PointStateType pointState = e.Touch.GetState(0);
            if (pointState == PointStateType.Up)
            {
                if (isAnimating)
                {
                    return false;
                }
                if (isTitleBarVisible)
                {
                    HideTitleBar();
                }
                else
                {
                    ShowTitleBar();
                }
            }

            return false;
        }

        /// <summary>
        /// The bar is hidden only here, after the slide-out ends, so the upward motion stays
        /// visible. A show that ran last leaves the flag true, so a finished show animation never
        /// hides the bar.
        /// </summary>
        private void OnAnimationFinished(object sender, EventArgs e)
        {
            isAnimating = false;
            if (!isTitleBarVisible)
            {
                titleBar.Hide();
            }
        }

        /// <summary>
        /// The bar must be shown before it animates, because it may still be hidden from an earlier
        /// slide-out.
        /// </summary>
        public void ShowTitleBar()
        {
            titleBar.Show();
            isTitleBarVisible = true;
            AnimateTitleBar(true);
            autoHideTimer.Start();
        }

        public void HideTitleBar()
        {
            // Stopping the timer first keeps a pending auto-hide from firing again after a manual
            // hide.
            autoHideTimer.Stop();
            isTitleBarVisible = false;
            AnimateTitleBar(false);
        }

        /// <summary>
        /// Returning false stops the timer after this single tick, so each ShowTitleBar call
        /// schedules exactly one auto-hide.
        /// </summary>
        private bool OnAutoHide(object source, Timer.TickEventArgs e)
        {
            HideTitleBar();
            return false;
        }

        private void AnimateTitleBar(bool show)
        {
            int targetPosition = show ? ShowAnimationPosition : HideAnimationPosition;
            // Clear drops the target from any earlier slide before the new AnimateTo is added, so
            // the two moves do not act on PositionY together.
            showHideAnimation.Clear();
            showHideAnimation.AnimateTo(titleBar, "PositionY", targetPosition);
            showHideAnimation.Play();
            isAnimating = true;
        }

        protected override void Dispose(DisposeTypes type)
        {
            if (Disposed)
            {
                return;
            }
            // Only an explicit dispose tears down the children. Each child is detached from its
            // parent before it is disposed, and the timer and animation are released along with
            // the handlers.
            if (type == DisposeTypes.Explicit)
            {
                titleBar.Remove(titleLabel);
                titleBar.Remove(backButton);
                titleLabel.Dispose();
                titleLabel = null;
                backButton.Dispose();
                backButton = null;
                Remove(titleBar);
                titleBar.Dispose();
                titleBar = null;
                autoHideTimer.Dispose();
                autoHideTimer = null;
                showHideAnimation.Finished -= OnAnimationFinished;
                showHideAnimation.Dispose();
                showHideAnimation = null;
                this.TouchEvent -= OnTitleBarViewTouch;
            }
            base.Dispose(type);
        }
    }
}
