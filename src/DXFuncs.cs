/*
 * Queries Direct3D through Managed DirectX to fill launcher settings with display adapters, screen
 * resolutions and anisotropic filtering levels, and checks whether the OS can run Direct3D 11.
 * AddAdapters names each adapter and rebuilds the "Resolution" setting for each adapter it adds.
 * The public RefreshResolutionList overloads turn a name or an index into an adapter and pass it
 * to one private overload. That overload clears and refills the list, then sets the working and
 * default values through the setting's attached combo box. All state lives in the Settings object
 * passed in.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace LANLauncher
{
    public class DXFuncs
    {
        /// <summary>
        /// Get the number of display adapters on the system
        /// </summary>
        /// <returns></returns>
        public int GetNumAdapters()
        {
            return Microsoft.DirectX.Direct3D.Manager.Adapters.Count;
        }

        public bool AddAdapters(Settings _settings)
        {
            Setting adapt = _settings.GetSetting("Adapter");

            bool adaptChanged = false;

            for (int i = 0; i < Microsoft.DirectX.Direct3D.Manager.Adapters.Count; i++)
            {
                var adapter = Microsoft.DirectX.Direct3D.Manager.Adapters[i];
                var adaptInfo = adapter.Information;
                // The name joins description and device name with no separator; the string
                // overload of RefreshResolutionList builds it the same way, so both must stay in
                // step.
                string adaptName = adaptInfo.Description + adaptInfo.DeviceName;

                // A true return from AddValue counts as a change. Each refresh clears the
                // resolution list, so when several adapters are added, the last one refreshed
                // decides its contents.
                if (adapt.AddValue(adaptName))
                {
                    RefreshResolutionList(_settings, adapter);
                    adaptChanged = true;
                }
            }

            return adaptChanged;
        }

        public void RefreshResolutionList(Settings _settings, string _adapterString)
        {
            for (int i = 0; i < Microsoft.DirectX.Direct3D.Manager.Adapters.Count; i++)
            {
                Microsoft.DirectX.Direct3D.AdapterInformation adapter = Microsoft.DirectX.Direct3D.Manager.Adapters[i];
                var adaptInfo = adapter.Information;
                string adaptName = adaptInfo.Description + adaptInfo.DeviceName;
                // Exact, case-sensitive match; if no adapter matches, the resolution setting is
                // left untouched.
                if (adaptName == _adapterString)
                {
                    RefreshResolutionList(_settings, adapter);
                    return;
                }
            }
        }

        public void RefreshResolutionList(Settings _settings, int _adapterIndex)
        {
            // The index is not range-checked here; it goes straight to the Adapters indexer.
            RefreshResolutionList(_settings, Microsoft.DirectX.Direct3D.Manager.Adapters[_adapterIndex]);
        }

        /// <summary>
        /// Tolerance on width/height ratios; for example 1366x768 gives about 1.7786, within 0.01
        /// of 1.7777778, so it passes as 16:9.
        /// </summary>
        private const float epsilon = 0.01f;

        // Resolutions are based on the Widescreen Gaming Forum - http://widescreengamingforum.com/wiki/Display_Resolution
        private bool IsSupportedResolution(float _width, float _height)
        {
            // Callers drop heights below 600 first, so the divisor is never zero.
            float ratio = _width / _height;
            
            if (Math.Abs(1.5f - ratio) < epsilon)               // 3:2 96 PPI
                return true;
            if (Math.Abs(1.3333334f - ratio) < epsilon)         // 4:3 96 PPI
                return true;
            if (Math.Abs(1.25f - ratio) < epsilon)              // 5:4 96 PPI
                return true;
            if (Math.Abs(1.6666666f - ratio) < epsilon)         // 5:3 96 PPI
                return true;
            if (Math.Abs(1.7777778f - ratio) < epsilon)         // 16:9 96 PPI
                return true;
            if (Math.Abs(1.6f - ratio) < epsilon)               // 16:10 96 PPI
                return true;
            if (Math.Abs(1.8888888f - ratio) < epsilon)         // 17:9 96 PPI
                return true;

            return false;
        }

        private void RefreshResolutionList(Settings _settings, Microsoft.DirectX.Direct3D.AdapterInformation _info)
        {
            Setting resolution = _settings.GetSetting("Resolution");

            resolution.Clear();
            bool valueAdded = false;
            foreach (Microsoft.DirectX.Direct3D.DisplayMode mode in _info.SupportedDisplayModes)
            {
                // Only X8R8G8B8 modes are listed; modes in other formats are skipped.
                if (mode.Format == Microsoft.DirectX.Direct3D.Format.X8R8G8B8)
                {
                    if (mode.Width < 800 || mode.Height < 600)
                        continue;

                    if (!IsSupportedResolution(mode.Width, mode.Height))
                        continue;

                    // Entries take the form width x height x refresh rate, e.g. "1920x1080x60".
                    valueAdded |= resolution.AddValue(mode.Width + "x" + mode.Height + "x" + mode.RefreshRate);
                }
            }

            ComboBox cb = null;
            // If the attached control is not a ComboBox, the cast throws and the refilled list
            // keeps no new selection or default.
            try
            {
                cb = (ComboBox)resolution.AttachedControl;        
            }
            catch
            {
                return;
            }

            // Preferred default is 1280x720 at 60 Hz, then 800x600 at 60 Hz, otherwise the first
            // item.
            int selectedIndex = cb.Items.IndexOf("1280x720x60");
            if (selectedIndex < 0)
                selectedIndex = cb.Items.IndexOf("800x600x60");
            if (selectedIndex < 0)
                selectedIndex = 0;

            // When no AddValue returned true, the combo is forced to the preferred entry and both
            // values take it. Otherwise the working value follows the combo's current selection
            // and only the default moves.
            if (!valueAdded)
            {
                cb.SelectedIndex = selectedIndex;
                resolution.WorkingValue = resolution.DefaultValue = cb.Items[selectedIndex].ToString();
            }
            else
            {
                resolution.WorkingValue = cb.SelectedItem.ToString();
                resolution.DefaultValue = cb.Items[selectedIndex].ToString();
            }
        }

        public void GetAnisotropicValues(Settings _settings)
        {
            Setting aniso = _settings.GetSetting("Anisotropic Filtering");
            aniso.Clear();

            // Caps come from adapter 0's hardware device, whichever adapter is selected.
            var caps = Microsoft.DirectX.Direct3D.Manager.GetDeviceCaps(0, Microsoft.DirectX.Direct3D.DeviceType.Hardware);
            int maxAnisotropy = caps.MaxAnisotropy;

            // Display level i is offered when MaxAnisotropy is at least anisotropyValues[i];
            // levels "3" and "4" both need 16. selectedIndex ends on the last level that
            // qualified.
            int[] anisotropyValues = { 4, 8, 16, 16 };
            string[] displayValues = { "1", "2", "3", "4" };

            bool valueAdded = false;
            int selectedIndex = 0;
            for (int i = 0; i < anisotropyValues.Length; i++)
            {
                if (maxAnisotropy >= anisotropyValues[i])
                {
                    valueAdded |= aniso.AddValue(displayValues[i]);
                    selectedIndex = i;
                }
            }

            // With MaxAnisotropy 16 all four levels qualify and selectedIndex is 3, so the default
            // is capped at "2". With 8, "1" and "2" qualify and the default is "2".
            if (selectedIndex > 2)
            {
                if (!valueAdded)
                    aniso.SetSelectedItem("2");
                aniso.SetDefaultValue("2");
            }
            else
            {
                // Show what options are available but select maximum from those available
                if (!valueAdded)
                    aniso.SetSelectedItem(displayValues[selectedIndex]);
                aniso.SetDefaultValue(displayValues[selectedIndex]);
            }
        }

        // Minimum DirectX: Windows Vista SP2, Platform update for Windows Vista, Windows 7 and Windows Server 2008 R2
        public bool SupportsDirectX11()
        {
            // Windows XP or below
            if (Environment.OSVersion.Version.Major < 6)
                return false;

            // Note: As of April 2013 a D3D11.1 DLL was released for windows 7
            // Windows 7 and above
            if (Environment.OSVersion.Version.Major > 6 || Environment.OSVersion.Version.Minor >= 1)
                return true;

            // If we're running on Windows Vista check for the platform update
            string system32Path = Environment.GetFolderPath(System.Environment.SpecialFolder.System);
            // On version 6.0, a d3d11.dll in the system folder is taken as sign of the platform
            // update.
            if (System.IO.File.Exists(system32Path + @"\d3d11.dll"))
                return true;

            return false;
        }
    }
}
