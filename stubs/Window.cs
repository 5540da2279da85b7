// Stand-in for the Tizen platform (no registry here serves it): the NUI window, with what the
// console does on it (a key, a tap, a click, printing what it shows). Nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using Tizen.NUI.BaseComponents;
using Tizen.NUI.Components;

namespace Tizen.NUI
{
    public delegate R EventHandlerWithReturnType<T, U, R>(T source, U e);

    public class Layer
    {
        internal readonly List<View> Children = new List<View>();

        public void Add(View view)
        {
            Children.Add(view);
        }
    }

    public class Window
    {
        private readonly Layer defaultLayer = new Layer();

        public static Window Instance { get; } = new Window();

        public Color BackgroundColor { get; set; }

        public event EventHandler<KeyEventArgs> KeyEvent;

        public Layer GetDefaultLayer() => defaultLayer;

        public void Add(View view)
        {
            defaultLayer.Add(view);
        }

        public void Remove(View view)
        {
            defaultLayer.Children.Remove(view);
        }

        internal void PressKey(string name)
        {
            KeyEvent?.Invoke(this, new KeyEventArgs(new Key(name, Key.StateType.Down)));
            KeyEvent?.Invoke(this, new KeyEventArgs(new Key(name, Key.StateType.Up)));
        }

        /// <summary>
        /// Point down, then up, each to the shown views that handle touches, topmost first, until
        /// one returns true.
        /// </summary>
        internal bool Tap()
        {
            List<View> views = Shown(defaultLayer.Children).Where(view => view.HandlesTouch).Reverse().ToList();
            views.FirstOrDefault(view => view.Touch(PointStateType.Down));
            views.FirstOrDefault(view => view.Touch(PointStateType.Up));
            return views.Count > 0;
        }

        /// <summary>
        /// Clicks the topmost button whose Text or style name is name and that is shown with all
        /// its parents.
        /// </summary>
        internal bool Click(string name)
        {
            Button button = Shown(defaultLayer.Children).OfType<Button>().LastOrDefault(b => b.Text == name || b.StyleName == name);
            button?.Click();
            return button != null;
        }

        internal void Print()
        {
            Console.WriteLine("theme: " + ThemeManager.CurrentTheme?.Id);
            Print(defaultLayer.Children, "  ");
        }

        private static void Print(List<View> views, string indent)
        {
            foreach (View view in views)
            {
                Console.WriteLine(indent + view.GetType().Name + " \"" + view.Label + "\" y=" + view.PositionY + (view.IsShown ? "" : " hidden"));
                Print(view.Children, indent + "  ");
            }
        }

        private static IEnumerable<View> Shown(IEnumerable<View> views)
        {
            return views.Where(view => view.IsShown).SelectMany(view => Shown(view.Children).Prepend(view));
        }

        public class KeyEventArgs : EventArgs
        {
            internal KeyEventArgs(Key key)
            {
                Key = key;
            }

            public Key Key { get; }
        }
    }

    public class Key
    {
        internal Key(string name, StateType state)
        {
            KeyPressedName = name;
            State = state;
        }

        public enum StateType
        {
            Down,
            Up
        }

        public string KeyPressedName { get; }

        public StateType State { get; }
    }

    public enum PointStateType
    {
        Down,
        Up
    }

    public class Touch
    {
        private readonly PointStateType state;

        internal Touch(PointStateType state)
        {
            this.state = state;
        }

        public PointStateType GetState(uint point) => state;
    }
}
