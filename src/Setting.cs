/*
 * Ties one launcher option to a single WinForms control (combo box, text box or track bar) and
 * keeps two copies of its value. Value is the saved copy, and WorkingValue follows the user's
 * edits through the control's events. UpdateValue commits the edits and RevertValue pushes the
 * saved copy back into the control. For combo boxes the list shows localised texts, and
 * PossibleValues maps each raw key to its shown text so edits can be turned back into keys.
 * StringLocaliser supplies those texts from an embedded resource table picked by its static
 * language field, then from manualLocalisations.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;

namespace LANLauncher
{
    /// <summary>
    /// representation de l'option utilisable pour lanl iv
    /// </summary>
    public class Setting
    {
        public string Name;
        /// <summary>
        /// Saved value; only the constructor, UpdateValue and SetSelectedItem change it.
        /// </summary>
        public string Value;
        /// <summary>
        /// Value being edited; the control's event handlers write it, and UpdateValue copies it
        /// into Value.
        /// </summary>
        public string WorkingValue;
        /// <summary>
        /// Set only through SetDefaultValue and read only by ResetToDefault.
        /// </summary>
        public string DefaultValue;

        /// <summary>
        /// Raw key to displayed text; AddValue fills it, LocaliseValues rebuilds it and Clear
        /// empties it.
        /// </summary>
        public Dictionary<string, string> PossibleValues;
        public Control AttachedControl;
        public Label AttachedLabel;
        /// <summary>
        /// Turns false only when a combo box loses its selection, and true again once an item is
        /// picked.
        /// </summary>
        public bool IsValid;

        /// <summary>
        /// The control parameter may be any of the three supported types, and the matching change
        /// handler is subscribed here, so edits start updating WorkingValue at once.
        /// </summary>
        public Setting(string _id, string _value, Control _comboBox, System.Windows.Forms.Label _label )
        {
            Name = _id;
            Value = _value;
            WorkingValue = _value;
            AttachedControl = _comboBox;
            AttachedLabel = _label;
            IsValid = true;
            if (AttachedControl != null)
            {
                if (AttachedControl is ComboBox)
                {
                    ComboBox tempcontrol = (ComboBox)AttachedControl;
                    tempcontrol.SelectedIndexChanged += AttachedControl_SelectedIndexChanged;
                    // Starts with no selection; AddValue later selects the item whose key equals
                    // Value.
                    tempcontrol.SelectedIndex = -1;
                }
                else if (AttachedControl is TextBox)
                {
                    TextBox tempcontrol = (TextBox)AttachedControl;
                    tempcontrol.TextChanged += tb_TextChanged;

                }
                else if (AttachedControl is TrackBar)
                {
                    TrackBar tempcontrol = (TrackBar)AttachedControl;
                    Single divider = 1.0f;
                    // A track bar stores tenths: "1.5" gives position 15. If parsing fails,
                    // TryParse sets divider to 0, so the bar goes to 0.
                    Single.TryParse(_value, out divider);
                    int result = (int)(divider * 10.0f);
                    tempcontrol.Value = result;
                    tempcontrol.ValueChanged += trb_ValueChanged;

                }
                else
                {
                    MessageBox.Show("");
                }
            }
            PossibleValues = new Dictionary<string, string>();
        }

        public void UpdateValue()
        {
            Value = WorkingValue;
        }

        public void RevertValue()
        {
            // Discards unsaved edits; each control is reset to show the saved value.
            WorkingValue = Value;
            if (AttachedControl != null)
            {
                if (AttachedControl is ComboBox)
                {
                    ComboBox tempcontrol = (ComboBox)AttachedControl;
                    // The box lists the localised texts, as in ResetToDefault.
                    tempcontrol.SelectedItem = StringLocaliser.LocaliseString(WorkingValue, true);
                }
                else if (AttachedControl is TextBox)
                {
                    TextBox tempcontrol = (TextBox)AttachedControl;
                    tempcontrol.Text = WorkingValue;

                }
                else if (AttachedControl is TrackBar)
                {
                    TrackBar tempcontrol = (TrackBar)AttachedControl;
                    Single divider = 1.0f;
                    Single.TryParse(WorkingValue, out divider);
                    int result = (int)(divider * 10.0f);
                    tempcontrol.Value = result;

                }
                else
                {
                    MessageBox.Show("");
                }
            }
        }

        private void tb_TextChanged(object sender, EventArgs e)
        {
            TextBox s = (TextBox)sender;
            // Copied on every text change with no checking, so WorkingValue always equals the box
            // text.
            WorkingValue = s.Text;
        }

        private void trb_ValueChanged(object sender, EventArgs e)
        {
            TrackBar s = (TrackBar)sender;
            // Reverses the tenths scale: position 15 gives 1.5. ToString and the TryParse calls
            // both use the current culture, so the decimal separator round-trips.
            Single newval = s.Value * 0.1f;
            WorkingValue = newval.ToString();

        }


        public void SetSelectedItem(string _item)
        {
            // Changes the saved Value, not WorkingValue. WorkingValue only changes if the
            // selection below fires the selection handler and the item matches a shown text.
            Value = _item;
            if (AttachedControl is ComboBox)
            {
                ComboBox tempcontrol = (ComboBox)AttachedControl;
                tempcontrol.SelectedItem = _item;
            }
        }

        private void AttachedControl_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ComboBox s = (ComboBox)sender;
            if (s.SelectedItem != null)
            {
                // Maps the shown text back to its key by scanning in enumeration order, and the
                // first match wins. If no text matches, WorkingValue keeps its old value.
                foreach (var setting in PossibleValues)
                {
                    if (s.SelectedItem.ToString() == setting.Value)
                    {
                        WorkingValue = setting.Key;
                        break;
                    }
                }
                if (AttachedLabel != null)
                {
                    AttachedLabel.ForeColor = System.Drawing.Color.White;
                }
                IsValid = true;
            }
            else
            {
                // An empty selection turns the label red and marks the setting invalid until an
                // item is picked again. The saved Value is kept for RevertValue and AddValue.
                WorkingValue = "";
                if (AttachedLabel != null)
                {
                    AttachedLabel.ForeColor = System.Drawing.Color.Red;
                }
                IsValid = false;
            }
        }

        /// <summary>
        /// Redisplays the choices in the current language: the keys are kept, each text is
        /// localised again, and the selection goes back to the entry of WorkingValue.
        /// </summary>
        public void LocaliseValues()
        {
            if (AttachedControl is ComboBox)
            {
                ComboBox tempcontrol = (ComboBox)AttachedControl;
                tempcontrol.Items.Clear();
                int index = 0;
                Dictionary<string, string> newPossibleValues = new Dictionary<string, string>();
                foreach (var possval in PossibleValues)
                {

                    newPossibleValues[possval.Key] = StringLocaliser.LocaliseString(possval.Key, true);
                    // Two keys that localise to the same text share one list item.
                    if (tempcontrol.Items.IndexOf(newPossibleValues[possval.Key]) < 0)
                    {
                        tempcontrol.Items.Add(newPossibleValues[possval.Key]);
                    }
                    if (possval.Key == WorkingValue)
                        tempcontrol.SelectedIndex = index;
                    index++;
                }
                // Replaced after the loop, because a dictionary cannot be changed while it is
                // being enumerated.
                PossibleValues = newPossibleValues;
            }
            else if (AttachedControl is TrackBar)
            {
                TrackBar tempcontrol = (TrackBar)AttachedControl;
                Single tempval = 1.0f;
                Single.TryParse(WorkingValue, out tempval);
                int result = (int)(tempval * 10.0f);
                tempcontrol.Value = result;
            }
        }

        /// <summary>
        /// Reverse lookup from displayed text to key; returns "unknown" when no text matches.
        /// </summary>
        public string DelocaliseValue(string _value)
        {
            foreach (var posval in PossibleValues)
            {
                if (_value == posval.Value)
                    return posval.Key;
            }
            return "unknown";
        }

        public bool AddValue(string _value)
        {
            // Unlocalised keys are allowed, so a key missing from every table is shown as it is.
            string localizedString = StringLocaliser.LocaliseString(_value, true);
            return AddValue(_value, localizedString);
        }

        public bool AddValue(string _value, string _localisedValue)
        {
            if (AttachedControl is ComboBox)
            {
                ComboBox tempcontrol = (ComboBox)AttachedControl;
                // An item is added only if its text is not listed yet, so a second key with the
                // same text gets no PossibleValues entry. Dictionary.Add throws if the key is
                // already present with a different text.
                int added = tempcontrol.Items.IndexOf(_localisedValue);
                if (added < 0)
                {
                    added = tempcontrol.Items.Add(_localisedValue);
                    PossibleValues.Add(_value, _localisedValue);
                }
                // Returns true only for a combo box whose key equals the saved Value; the
                // selection then raises the handler, which sets WorkingValue from that key.
                if (_value == Value)
                {
                    tempcontrol.SelectedIndex = added;
                    return true;
                }
            }
            else if (AttachedControl is TrackBar)
            {
                TrackBar tempcontrol = (TrackBar)AttachedControl;
                Single divider = 1.0f;
                Single.TryParse(_value, out divider);
                int result = (int)(divider * 10.0f);
                // For a track bar the value just moves the slider (tenths scale), and the method
                // returns false.
                tempcontrol.Value = result;

            }
            return false;
        }

        public void SetDefaultValue(string _value)
        {
            DefaultValue = _value;
        }
        public void ResetToDefault()
        {

            if (AttachedControl != null)
            {
                if (AttachedControl is ComboBox)
                {
                    ComboBox tempcontrol = (ComboBox)AttachedControl;
                    // Only the selection and WorkingValue move, as for the other controls. Value
                    // keeps the saved choice until UpdateValue, so RevertValue can restore it.
                    WorkingValue = DefaultValue;
                    tempcontrol.SelectedItem = StringLocaliser.LocaliseString(WorkingValue,true);
                }
                else if (AttachedControl is TextBox)
                {
                    TextBox tempcontrol = (TextBox)AttachedControl;
                    // A text box is emptied rather than set to DefaultValue; its TextChanged
                    // handler then makes WorkingValue empty.
                    tempcontrol.Text = "";
                }
                else if (AttachedControl is TrackBar)
                {
                    TrackBar tempcontrol = (TrackBar)AttachedControl;
                    Single divider = 1.0f;
                    // Same tenths scale as the constructor: a default of "0.5" gives position 5,
                    // and an unparsable default gives 0.
                    Single.TryParse(DefaultValue, out divider);
                    int result = (int)(divider * 10.0f);
                    tempcontrol.Value = result;

                }
            }
        }
        public void Clear()
        {
            // Drops the choices only; Value and WorkingValue are kept.
            PossibleValues.Clear();
            if (AttachedControl is ComboBox)
            {
                ComboBox tempcontrol = (ComboBox)AttachedControl;
                tempcontrol.Items.Clear();
            }
        }

    }
    /// <summary>
    /// classe utile pour traduire les options
    /// </summary>
    public class StringLocaliser
    {
        /// <summary>
        /// Part of the resource name: "ENG" selects LANLauncher.StringsENG.resources. A language
        /// with no table falls back to the ENG table.
        /// </summary>
        public static string language = "ENG";
        /// <summary>
        /// Checked only after the resource table misses, and only when some resource table was
        /// found.
        /// </summary>
        public static Dictionary<string, string> manualLocalisations = new Dictionary<string, string>(); 

        /// <summary>
        /// Same text as Setting.AddValue puts into a combo box: a key found nowhere comes back as it is.
        /// </summary>
        public static string LocaliseString(string _str)
        {
            return LocaliseString(_str, true);
        }

        /// <summary>
        /// Lookup order is the table for the language, then the ENG table, then
        /// manualLocalisations. The flag chooses between returning the key unchanged and returning
        /// a marker.
        /// </summary>
        public static string LocaliseString(string _str, bool _allowUnlocalised)
        {
            // An empty key returns at once, with no resource lookup.
            if (_str.Length == 0)
            {
                return "";
            }
            string filename = "LANLauncher.Strings" + language + ".resources";
            Stream stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(filename);
            if (stream == null)
            {
                stream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("LANLauncher.StringsENG.resources");
                if (stream == null)
                {
                    if (_allowUnlocalised)
                    {
                        return _str;
                    }
                    else
                    {
                        // Marker used when no resource table exists at all; a key missing from an
                        // existing table gives "xx" instead.
                        return "????";
                    }
                }
            }
            // Every call reopens and scans the whole table in order, and the first matching key
            // wins. Disposing the reader closes the stream, on the early return too.
            using (var resourceReader = new System.Resources.ResourceReader(stream))
            {
                foreach (System.Collections.DictionaryEntry dictionaryEntry in resourceReader)
                {
                    if (_str == dictionaryEntry.Key.ToString())
                    {
                        return dictionaryEntry.Value.ToString();
                    }
                }
            }
            // A linear scan; since dictionary keys are unique, at most one entry can match.
            foreach (var item in LANLauncher.StringLocaliser.manualLocalisations)
            {
                if (item.Key == _str)
                {
                    return item.Value;
                }
            }

            if (_allowUnlocalised)
            {
                return _str;
            }
            return "xx";
        }
    }
}
