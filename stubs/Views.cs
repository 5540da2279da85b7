// Stand-in for the Tizen platform (no registry here serves it): the NUI views, their properties and
// layout settings, kept as set; no layout is computed and nothing is rendered.
using System;
using System.Collections.Generic;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public enum ResizePolicyType
    {
        FillToParent
    }

    public enum HorizontalAlignment
    {
        Begin
    }

    public enum VerticalAlignment
    {
        Center
    }

    public enum DisposeTypes
    {
        Explicit,
        Implicit
    }

    public class Color
    {
        private readonly float[] rgba;

        public Color(float r, float g, float b, float a)
        {
            rgba = new[] { r, g, b, a };
        }

        public static Color Transparent => new Color(0, 0, 0, 0);
    }

    public class Extents
    {
        private readonly ushort[] startEndTopBottom;

        public Extents(ushort start, ushort end, ushort top, ushort bottom)
        {
            startEndTopBottom = new[] { start, end, top, bottom };
        }
    }

    public class PropertyValue
    {
        private readonly string value;

        public PropertyValue(string value)
        {
            this.value = value;
        }
    }

    public class PropertyMap
    {
        private readonly Dictionary<string, PropertyValue> values = new Dictionary<string, PropertyValue>();

        public PropertyMap Add(string key, PropertyValue value)
        {
            values[key] = value;
            return this;
        }
    }

    public class LayoutItem
    {
        public Extents Padding { get; set; }
    }

    public class RelativeLayout : LayoutItem
    {
        public enum Alignment
        {
            Start,
            Center
        }

        public static void SetLeftTarget(View view, View target) => view.LayoutParameters["LeftTarget"] = target;

        public static void SetRightTarget(View view, View target) => view.LayoutParameters["RightTarget"] = target;

        public static void SetLeftRelativeOffset(View view, float offset) => view.LayoutParameters["LeftRelativeOffset"] = offset;

        public static void SetRightRelativeOffset(View view, float offset) => view.LayoutParameters["RightRelativeOffset"] = offset;

        public static void SetHorizontalAlignment(View view, Alignment alignment) => view.LayoutParameters["HorizontalAlignment"] = alignment;

        public static void SetVerticalAlignment(View view, Alignment alignment) => view.LayoutParameters["VerticalAlignment"] = alignment;

        public static void SetFillHorizontal(View view, bool fill) => view.LayoutParameters["FillHorizontal"] = fill;
    }
}

namespace Tizen.NUI.BaseComponents
{
    public class View : IDisposable
    {
        internal readonly List<View> Children = new List<View>();
        internal readonly Dictionary<string, object> LayoutParameters = new Dictionary<string, object>();

        public View()
        {
        }

        /// <summary>
        /// Only the style name is kept here. NUI's View(string style) also applies that style from
        /// the current theme to the view's properties.
        /// </summary>
        public View(string style)
        {
            StyleName = style;
        }

        public string Name { get; set; }

        public string StyleName { get; }

        public Color BackgroundColor { get; set; }

        public bool ThemeChangeSensitive { get; set; }

        public ResizePolicyType WidthResizePolicy { get; set; }

        public ResizePolicyType HeightResizePolicy { get; set; }

        public float SizeHeight { get; set; }

        public float PositionX { get; set; }

        public float PositionY { get; set; }

        public Extents Margin { get; set; }

        public LayoutItem Layout { get; set; }

        public event EventHandlerWithReturnType<object, TouchEventArgs, bool> TouchEvent;

        protected bool Disposed { get; private set; }

        internal bool IsShown { get; private set; } = true;

        internal bool HandlesTouch => TouchEvent != null;

        internal virtual string Label => Name ?? StyleName;

        /// <summary>
        /// The child is appended even when it is already in this view's or another view's list. NUI
        /// first moves a child that has a parent out of that parent.
        /// </summary>
        public void Add(View child)
        {
            Children.Add(child);
        }

        public void Remove(View child)
        {
            Children.Remove(child);
        }

        public void Show()
        {
            IsShown = true;
        }

        public void Hide()
        {
            IsShown = false;
        }

        internal bool Touch(PointStateType state)
        {
            return TouchEvent?.Invoke(this, new TouchEventArgs(new Tizen.NUI.Touch(state))) ?? false;
        }

        public void Dispose()
        {
            Dispose(DisposeTypes.Explicit);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(DisposeTypes type)
        {
            Disposed = true;
        }

        public class TouchEventArgs : EventArgs
        {
            internal TouchEventArgs(Tizen.NUI.Touch touch)
            {
                Touch = touch;
            }

            public Tizen.NUI.Touch Touch { get; }
        }
    }

    public class TextLabel : View
    {
        public TextLabel()
        {
        }

        public TextLabel(string style) : base(style)
        {
        }

        public string Text { get; set; }

        public float PixelSize { get; set; }

        public string FontFamily { get; set; }

        public PropertyMap FontStyle { get; set; }

        public HorizontalAlignment HorizontalAlignment { get; set; }

        public VerticalAlignment VerticalAlignment { get; set; }

        public bool Ellipsis { get; set; }

        internal override string Label => Text ?? base.Label;
    }
}

namespace Tizen.NUI.Components
{
    public class ClickedEventArgs : EventArgs
    {
    }

    public class Button : View
    {
        private string text;

        public Button()
        {
        }

        /// <summary>
        /// Keeps the style name; the current theme's style of that name gives the Text that is not
        /// set.
        /// </summary>
        public Button(string style) : base(style)
        {
        }

        public string Text
        {
            get => text ?? ThemeManager.CurrentTheme?.StyleText(StyleName);
            set => text = value;
        }

        public TextLabel TextLabel { get; } = new TextLabel();

        public event EventHandler<ClickedEventArgs> Clicked;

        internal override string Label => Text ?? base.Label;

        internal void Click()
        {
            Clicked?.Invoke(this, new ClickedEventArgs());
        }
    }

    /// <summary>
    /// Its title, content and actions are its children.
    /// </summary>
    public class AlertDialog : View
    {
        /// <summary>
        /// Each set of TitleContent or Content adds one more child here, whereas NUI's AlertDialog
        /// removes the view set before.
        /// </summary>
        public View TitleContent
        {
            set => Add(value);
        }

        public View Content
        {
            set => Add(value);
        }

        public IEnumerable<View> Actions
        {
            set
            {
                foreach (View action in value)
                {
                    Add(action);
                }
            }
        }
    }
}
