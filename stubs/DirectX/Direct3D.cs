// Stand-in for Managed DirectX 1.1 (Microsoft.DirectX.Direct3D), which no registry serves and
// which needs a graphics device. It holds only what DXFuncs calls, and stands for the real
// display: one adapter per screen, with the display modes that fit that screen.
using System.Collections.Generic;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
    public enum Format { R5G6B5 = 23, X8R8G8B8 = 22 }

    public enum DeviceType { Hardware = 1 }

    public struct DisplayMode
    {
        public int Width;
        public int Height;
        public int RefreshRate;
        public Format Format;
    }

    public struct AdapterDetails
    {
        public string Description;
        public string DeviceName;
    }

    public struct Caps
    {
        public int MaxAnisotropy;
    }

    public class AdapterInformation
    {
        // Sizes a display commonly offers; those larger than the screen are left out.
        static readonly int[,] sizes = { { 640, 480 }, { 800, 600 }, { 1024, 768 }, { 1152, 864 }, { 1280, 720 },
            { 1280, 800 }, { 1280, 1024 }, { 1366, 768 }, { 1440, 900 }, { 1600, 900 }, { 1600, 1200 },
            { 1680, 1050 }, { 1920, 1080 }, { 1920, 1200 }, { 2560, 1440 } };
        readonly Screen screen;

        internal AdapterInformation(Screen _screen)
        {
            screen = _screen;
        }

        public AdapterDetails Information
        {
            get { return new AdapterDetails { Description = "Display adapter on ", DeviceName = screen.DeviceName }; }
        }

        public IEnumerable<DisplayMode> SupportedDisplayModes
        {
            get
            {
                foreach (Format format in new[] { Format.R5G6B5, Format.X8R8G8B8 })
                    for (int i = 0; i < sizes.GetLength(0); i++)
                        if (sizes[i, 0] <= screen.Bounds.Width && sizes[i, 1] <= screen.Bounds.Height)
                            foreach (int rate in new[] { 60, 75 })
                                yield return new DisplayMode { Width = sizes[i, 0], Height = sizes[i, 1], RefreshRate = rate, Format = format };
            }
        }
    }

    public class AdapterListCollection
    {
        public int Count
        {
            get { return Screen.AllScreens.Length; }
        }

        public AdapterInformation this[int index]
        {
            get { return new AdapterInformation(Screen.AllScreens[index]); }
        }
    }

    public static class Manager
    {
        public static readonly AdapterListCollection Adapters = new AdapterListCollection();

        // The maximum anisotropy that the device reports: 16, unless a test stands for a lesser card.
        public static int MaxAnisotropy = 16;

        public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
        {
            return new Caps { MaxAnisotropy = MaxAnisotropy };
        }
    }
}
