/*
 * Holds the Multimedia.Display built from a NUI window, which MirroringManager passes to the
 * sink's Prepare as its render target.
 */
using Tizen.NUI;
using Multimedia = Tizen.Multimedia;

namespace ScreenMirrorSink
{
    class MirroringDisplay
    {
        private Multimedia.Display display;

        public MirroringDisplay(Window window)
        {
            Display = new Multimedia.Display(window);
        }

        public Multimedia.Display Display { get => display; private set => display = value; }
    }
}
