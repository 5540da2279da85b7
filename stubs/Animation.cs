// Stand-in for the Tizen platform (no registry here serves it): NUI's animation and timer, run on
// the main loop. An animation sets its targets at its end rather than frame by frame.
using System;
using System.Collections.Generic;
using System.Reflection;
using Tizen.NUI.BaseComponents;

namespace Tizen.NUI
{
    public class AlphaFunction
    {
        public AlphaFunction(BuiltinFunctions function)
        {
        }

        public enum BuiltinFunctions
        {
            Linear
        }
    }

    public class Animation : IDisposable
    {
        private readonly int duration;
        private readonly List<(View Target, string Property, object Value)> targets = new List<(View, string, object)>();

        public Animation(int durationMilliSeconds)
        {
            duration = durationMilliSeconds;
        }

        public AlphaFunction DefaultAlphaFunction { get; set; }

        public event EventHandler Finished;

        /// <summary>
        /// Calls are kept in order until Clear; each Play sets all of them.
        /// </summary>
        public void AnimateTo(View target, string property, object destinationValue)
        {
            targets.Add((target, property, destinationValue));
        }

        public void Clear()
        {
            targets.Clear();
        }

        public void Play()
        {
            Console.WriteLine("animation: " + targets.Count + " animator(s) play");
            Tizen.Applications.Application.Post(() =>
            {
                foreach ((View target, string property, object value) in targets)
                {
                    PropertyInfo info = target.GetType().GetProperty(property);
                    info.SetValue(target, Convert.ChangeType(value, info.PropertyType));
                }
                Finished?.Invoke(this, EventArgs.Empty);
            }, duration);
        }

        public void Dispose()
        {
        }
    }

    public class Timer : IDisposable
    {
        private readonly uint interval;
        private int run;

        public Timer(uint milliSecond)
        {
            interval = milliSecond;
        }

        public event EventHandlerWithReturnType<object, TickEventArgs, bool> Tick;

        /// <summary>
        /// Tick comes after each interval until Stop or a handler that returns false.
        /// </summary>
        public void Start()
        {
            Stop();
            Schedule(run);
        }

        public void Stop()
        {
            run++;
        }

        public void Dispose()
        {
            Stop();
        }

        private void Schedule(int started)
        {
            Tizen.Applications.Application.Post(() =>
            {
                if (started == run && Tick?.Invoke(this, new TickEventArgs()) == true)
                {
                    Schedule(started);
                }
            }, (int)interval);
        }

        public class TickEventArgs : EventArgs
        {
        }
    }
}
