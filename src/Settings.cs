/*
 * Keeps a list of named settings, each tied to a form control and label, and syncs it with a
 * settings.ini file in the user's documents folder. Settings must be registered through AddSetting
 * before LoadFromFile, which fills only registered names from "name:value" lines. Callers mark
 * edits with SetSettingsNeedSaved. SaveToFile then reads every value back from its control, stops
 * at the first invalid setting that has a control, and otherwise rewrites the whole file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace LANLauncher
{
    public class Settings
    {
        public List<Setting> settings = new List<Setting>();
        /// <summary>
        /// Dirty flag: SaveToFile does nothing until this is set, and clears it only after a full
        /// write.
        /// </summary>
        private Boolean SettingsNeedSaved = false;

        public void AddSetting(String _name, String _value, Control _combobox, Label _label)
        {
            //prevent double adding of whatever reason
            foreach (Setting s in this.settings)
            {
                if (s.Name == _name)
                    return;
            }
            // Because of the check above, the first registration of a name keeps its value and
            // control.
            this.settings.Add(new Setting(_name,_value,_combobox,_label));
        }

        public Setting GetSetting(String _id)
        {
            foreach (Setting s in this.settings)
            {
                if (_id == s.Name)
                    return s;
            }
            // Unknown names give null, so callers must check the result.
            return null;
        }

        public void SetSettingsNeedSaved()
        {
            this.SettingsNeedSaved = true;
        }

        public void LoadFromFile()
        {
            //locate file
            String documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            String iniPath = documentsPath + (@"\Rockstar Games\L.A. Noire\settings.ini");

            //load existing file
            if (File.Exists(iniPath))
            {
                StreamReader r = new StreamReader(iniPath);
                String inifile = r.ReadToEnd();
                r.Close();

                // Splitting on "\r" alone leaves "\n" at the start of later lines, and the Trim
                // below removes it. The "[LANSettings]" header has no colon, so it never sets a
                // value.
                String[] filtered = inifile.Split((System.String[])(new System.String[] { "\r" }), StringSplitOptions.None);

                foreach (String line in filtered)
                {

                    // A value is cut at its next colon, so "Port:80:1" loads as "80".
                    String[] bits = line.Split((System.Char[])(new System.Char[] { ':' }));
                    bits[0] = bits[0].Trim();

                    foreach (Setting s in this.settings)
                    {
                        if (s.Name == bits[0])
                        {
                            if (bits.GetLength(0) > 1)
                            {
                                // Sets both the stored value and the working value from the file.
                                s.WorkingValue = s.Value = bits[1].Trim();
                                break;
                            }
                        }
                    }
                }
            }
        }

        //update values from combo boxes and verify them
        public void SaveToFile()
        {
            //avoid continuously writing out settings if this hasn't changed
            if (!this.SettingsNeedSaved)
                return;

            //verify
            foreach (Setting s in this.settings)
            {
                // UpdateValue runs first, so validity reflects what the control holds now.
                s.UpdateValue();
                if (!s.IsValid)
                {
                    if (s.AttachedControl != null)
                    {
                        System.Windows.Forms.MessageBox.Show(StringLocaliser.LocaliseString("SETTINGNOTVALID",false));
                        // Returns with the flag still set, so a later call tries again.
                        return;
                    }
                }
            }

            //write out
            String documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            String iniDirPath = documentsPath + (@"\Rockstar Games\L.A. Noire") ;
            if (!Directory.Exists(iniDirPath))
                Directory.CreateDirectory(iniDirPath);

            // Overwrites the file, so keys that no registered setting names are dropped.
            StreamWriter w = new StreamWriter(iniDirPath + (@"\settings.ini"));
            // CRLF on every system, as LoadFromFile splits lines on "\r".
            w.NewLine = "\r\n";
            w.WriteLine("[LANSettings]");
            foreach (Setting s in this.settings)
            {
                w.WriteLine(s.Name + ":" +s.Value);
            }

            w.Close();
            this.SettingsNeedSaved = false;
        }

		public void LocaliseSettings()
		{
			foreach (Setting s in this.settings)
			{
				s.LocaliseValues();
			}
		}
    }
}
