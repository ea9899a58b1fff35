/*
 * Builds and runs a settings dialog for graphics options. The constructor registers each named
 * option in the shared Settings object with a default value, a combo box and a label, then loads
 * saved values. It then rebuilds every option's list of choices. Adapter, resolution and
 * anisotropic choices come from DXFuncs when the DirectX for Managed Code folder exists; otherwise
 * they are fixed to one value each. When the form is shown, control texts and tooltips are
 * localised. OK, Cancel and Default each walk settings.settings and act only on settings whose
 * control sits inside this form.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;



namespace LANLauncher
{
    public class Options : Form
    {
        #region CONTROLS
        private IContainer components;
        private TextBox commandlineTextbox;
        private Button okButton;
        private Button cancelButton;
        private Label afLabel;
        private Label aaLabel;
        private Label resolutionLabel;
        private ComboBox lightingComboBox;
        private ComboBox shadowComboBox;
        private ComboBox textureComboBox;
        private ComboBox afComboBox;
        private ComboBox aaComboBox;
        private ComboBox resolutionComboBox;
        private Label lightingLabel;
        private Label shadowLabel;
        private Label textureLabel;
        private Label ssaoLabel;
        private Label noteLabel;
        private ComboBox adapterComboBox;
        private Label adapterLabel;
        private ComboBox ssaoComboBox;
        private Button defaultButton;
        private Button identifyAdaptorButton;
        private ToolTip toolTip;
        private Label LODLabel;
        private Label envMapLabel;
        private ComboBox envMapComboBox;
        private ComboBox LODComboBox;
        private Label graphicsSettingsLabel;
        private Label commandlineLabel;
        private ComboBox facialQualityComboBox;
        private Label facialQualityLabel;
        private Label threadingLabel;
        private Label directXLabel;
        private ComboBox threadingComboBox;
        private ComboBox directXComboBox;
        #endregion

        /// <summary>
        /// Shared store passed in by the caller. The form reads choices from it and writes them
        /// back; it does not save to disk itself.
        /// </summary>
        private Settings settings;
        /// <summary>
        /// Stays null when the DirectX folder is missing. Every use in the constructor checks for
        /// null. AdapterControl_SelectedValueChanged is attached only when this field is set.
        /// </summary>
        private DXFuncs dxFuncs;

        /// <summary>
        /// Disposing components also releases the tooltip, because the tooltip was created inside
        /// that container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Combo boxes start empty; the constructor fills them through Settings. Label texts such
        /// as "RESOLUTION" are only placeholders: LocaliseControl replaces them using the control's
        /// Name, not its Text.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Options));
            this.LODComboBox = new ComboBox();
            this.envMapLabel = new Label();
            this.envMapComboBox = new ComboBox();
            this.LODLabel = new Label();
            this.identifyAdaptorButton = new Button();
            this.ssaoComboBox = new ComboBox();
            this.adapterComboBox = new ComboBox();
            this.adapterLabel = new Label();
            this.noteLabel = new Label();
            this.lightingComboBox = new ComboBox();
            this.shadowComboBox = new ComboBox();
            this.textureComboBox = new ComboBox();
            this.afComboBox = new ComboBox();
            this.aaComboBox = new ComboBox();
            this.resolutionComboBox = new ComboBox();
            this.lightingLabel = new Label();
            this.shadowLabel = new Label();
            this.textureLabel = new Label();
            this.ssaoLabel = new Label();
            this.afLabel = new Label();
            this.aaLabel = new Label();
            this.resolutionLabel = new Label();
            this.commandlineTextbox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            this.defaultButton = new Button();
            this.toolTip = new ToolTip(this.components);
            this.graphicsSettingsLabel = new Label();
            this.commandlineLabel = new Label();
            this.facialQualityComboBox = new ComboBox();
            this.facialQualityLabel = new Label();
            this.threadingLabel = new Label();
            this.directXLabel = new Label();
            this.threadingComboBox = new ComboBox();
            this.directXComboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // LODComboBox
            // 
            this.LODComboBox.BackColor = Color.DimGray;
            this.LODComboBox.FlatStyle = FlatStyle.Flat;
            this.LODComboBox.FormattingEnabled = true;
            this.LODComboBox.Location = new Point(190, 405);
            this.LODComboBox.Name = "LODComboBox";
            this.LODComboBox.Size = new Size(224, 21);
            this.LODComboBox.TabIndex = 26;
            // 
            // envMapLabel
            // 
            this.envMapLabel.AutoSize = true;
            this.envMapLabel.ForeColor = Color.White;
            this.envMapLabel.Location = new Point(19, 375);
            this.envMapLabel.Name = "envMapLabel";
            this.envMapLabel.Size = new Size(90, 13);
            this.envMapLabel.TabIndex = 25;
            this.envMapLabel.Text = "ENVMAPDETAIL";
            // 
            // envMapComboBox
            // 
            this.envMapComboBox.BackColor = Color.DimGray;
            this.envMapComboBox.FlatStyle = FlatStyle.Flat;
            this.envMapComboBox.FormattingEnabled = true;
            this.envMapComboBox.Location = new Point(190, 372);
            this.envMapComboBox.Name = "envMapComboBox";
            this.envMapComboBox.Size = new Size(224, 21);
            this.envMapComboBox.TabIndex = 24;
            // 
            // LODLabel
            // 
            this.LODLabel.AutoSize = true;
            this.LODLabel.ForeColor = Color.White;
            this.LODLabel.Location = new Point(19, 408);
            this.LODLabel.Name = "LODLabel";
            this.LODLabel.Size = new Size(62, 13);
            this.LODLabel.TabIndex = 22;
            this.LODLabel.Text = "LODLEVEL";
            // 
            // identifyAdaptorButton
            // 
            this.identifyAdaptorButton.BackgroundImage = LANLauncher.Properties.Resources.Button;
            this.identifyAdaptorButton.Cursor = Cursors.Help;
            this.identifyAdaptorButton.FlatAppearance.BorderColor = Color.Black;
            this.identifyAdaptorButton.FlatStyle = FlatStyle.Flat;
            this.identifyAdaptorButton.ForeColor = Color.White;
            this.identifyAdaptorButton.Location = new Point(161, 73);
            this.identifyAdaptorButton.Name = "identifyAdaptorButton";
            this.identifyAdaptorButton.Size = new Size(23, 23);
            this.identifyAdaptorButton.TabIndex = 20;
            this.identifyAdaptorButton.Text = "?";
            this.identifyAdaptorButton.UseVisualStyleBackColor = true;
            this.identifyAdaptorButton.Click += new EventHandler(this.identifyAdaptorButton_Click);
            // 
            // ssaoComboBox
            // 
            this.ssaoComboBox.BackColor = Color.DimGray;
            this.ssaoComboBox.FlatStyle = FlatStyle.Flat;
            this.ssaoComboBox.FormattingEnabled = true;
            this.ssaoComboBox.Location = new Point(190, 207);
            this.ssaoComboBox.Name = "ssaoComboBox";
            this.ssaoComboBox.Size = new Size(225, 21);
            this.ssaoComboBox.TabIndex = 17;
            // 
            // adapterComboBox
            // 
            this.adapterComboBox.BackColor = Color.DimGray;
            this.adapterComboBox.FlatStyle = FlatStyle.Flat;
            this.adapterComboBox.FormattingEnabled = true;
            this.adapterComboBox.Location = new Point(190, 75);
            this.adapterComboBox.Name = "adapterComboBox";
            this.adapterComboBox.Size = new Size(225, 21);
            this.adapterComboBox.TabIndex = 16;
            // 
            // adapterLabel
            // 
            this.adapterLabel.AutoSize = true;
            this.adapterLabel.ForeColor = Color.White;
            this.adapterLabel.Location = new Point(19, 78);
            this.adapterLabel.Name = "adapterLabel";
            this.adapterLabel.Size = new Size(58, 13);
            this.adapterLabel.TabIndex = 15;
            this.adapterLabel.Text = "ADAPTER";
            // 
            // noteLabel
            // 
            this.noteLabel.AutoSize = true;
            this.noteLabel.ForeColor = Color.White;
            this.noteLabel.Location = new Point(19, 42);
            this.noteLabel.Name = "noteLabel";
            this.noteLabel.Size = new Size(43, 13);
            this.noteLabel.TabIndex = 14;
            this.noteLabel.Text = "NOTE1";
            // 
            // lightingComboBox
            // 
            this.lightingComboBox.BackColor = Color.DimGray;
            this.lightingComboBox.FlatStyle = FlatStyle.Flat;
            this.lightingComboBox.FormattingEnabled = true;
            this.lightingComboBox.Location = new Point(190, 339);
            this.lightingComboBox.Name = "lightingComboBox";
            this.lightingComboBox.Size = new Size(225, 21);
            this.lightingComboBox.TabIndex = 13;
            // 
            // shadowComboBox
            // 
            this.shadowComboBox.BackColor = Color.DimGray;
            this.shadowComboBox.FlatStyle = FlatStyle.Flat;
            this.shadowComboBox.FormattingEnabled = true;
            this.shadowComboBox.Location = new Point(190, 306);
            this.shadowComboBox.Name = "shadowComboBox";
            this.shadowComboBox.Size = new Size(225, 21);
            this.shadowComboBox.TabIndex = 12;
            // 
            // textureComboBox
            // 
            this.textureComboBox.BackColor = Color.DimGray;
            this.textureComboBox.FlatStyle = FlatStyle.Flat;
            this.textureComboBox.FormattingEnabled = true;
            this.textureComboBox.Location = new Point(190, 273);
            this.textureComboBox.Name = "textureComboBox";
            this.textureComboBox.Size = new Size(225, 21);
            this.textureComboBox.TabIndex = 10;
            // 
            // afComboBox
            // 
            this.afComboBox.BackColor = Color.DimGray;
            this.afComboBox.FlatStyle = FlatStyle.Flat;
            this.afComboBox.FormattingEnabled = true;
            this.afComboBox.Location = new Point(190, 174);
            this.afComboBox.Name = "afComboBox";
            this.afComboBox.Size = new Size(225, 21);
            this.afComboBox.TabIndex = 9;
            // 
            // aaComboBox
            // 
            this.aaComboBox.BackColor = Color.DimGray;
            this.aaComboBox.FlatStyle = FlatStyle.Flat;
            this.aaComboBox.FormattingEnabled = true;
            this.aaComboBox.Location = new Point(190, 141);
            this.aaComboBox.Name = "aaComboBox";
            this.aaComboBox.Size = new Size(225, 21);
            this.aaComboBox.TabIndex = 8;
            // 
            // resolutionComboBox
            // 
            this.resolutionComboBox.BackColor = Color.DimGray;
            this.resolutionComboBox.FlatStyle = FlatStyle.Flat;
            this.resolutionComboBox.FormattingEnabled = true;
            this.resolutionComboBox.Location = new Point(190, 108);
            this.resolutionComboBox.Name = "resolutionComboBox";
            this.resolutionComboBox.Size = new Size(225, 21);
            this.resolutionComboBox.TabIndex = 7;
            // 
            // lightingLabel
            // 
            this.lightingLabel.AutoSize = true;
            this.lightingLabel.ForeColor = Color.White;
            this.lightingLabel.Location = new Point(19, 342);
            this.lightingLabel.Name = "lightingLabel";
            this.lightingLabel.Size = new Size(96, 13);
            this.lightingLabel.TabIndex = 6;
            this.lightingLabel.Text = "LIGHTINGDETAIL";
            // 
            // shadowLabel
            // 
            this.shadowLabel.AutoSize = true;
            this.shadowLabel.ForeColor = Color.White;
            this.shadowLabel.Location = new Point(19, 309);
            this.shadowLabel.Name = "shadowLabel";
            this.shadowLabel.Size = new Size(94, 13);
            this.shadowLabel.TabIndex = 5;
            this.shadowLabel.Text = "SHADOWDETAIL";
            // 
            // textureLabel
            // 
            this.textureLabel.AutoSize = true;
            this.textureLabel.ForeColor = Color.White;
            this.textureLabel.Location = new Point(19, 276);
            this.textureLabel.Name = "textureLabel";
            this.textureLabel.Size = new Size(96, 13);
            this.textureLabel.TabIndex = 4;
            this.textureLabel.Text = "TEXTUREDETAIL";
            // 
            // ssaoLabel
            // 
            this.ssaoLabel.AutoSize = true;
            this.ssaoLabel.ForeColor = Color.White;
            this.ssaoLabel.Location = new Point(19, 210);
            this.ssaoLabel.Name = "ssaoLabel";
            this.ssaoLabel.Size = new Size(117, 13);
            this.ssaoLabel.TabIndex = 3;
            this.ssaoLabel.Text = "AMBIENTOCCLUSION";
            // 
            // afLabel
            // 
            this.afLabel.AutoSize = true;
            this.afLabel.ForeColor = Color.White;
            this.afLabel.Location = new Point(19, 177);
            this.afLabel.Name = "afLabel";
            this.afLabel.Size = new Size(80, 13);
            this.afLabel.TabIndex = 2;
            this.afLabel.Text = "ANISOTROPIC";
            // 
            // aaLabel
            // 
            this.aaLabel.AutoSize = true;
            this.aaLabel.ForeColor = Color.White;
            this.aaLabel.Location = new Point(19, 144);
            this.aaLabel.Name = "aaLabel";
            this.aaLabel.Size = new Size(81, 13);
            this.aaLabel.TabIndex = 1;
            this.aaLabel.Text = "ANTIALIASING";
            // 
            // resolutionLabel
            // 
            this.resolutionLabel.AutoSize = true;
            this.resolutionLabel.ForeColor = Color.White;
            this.resolutionLabel.Location = new Point(19, 111);
            this.resolutionLabel.Name = "resolutionLabel";
            this.resolutionLabel.Size = new Size(77, 13);
            this.resolutionLabel.TabIndex = 0;
            this.resolutionLabel.Text = "RESOLUTION";
            // 
            // commandlineTextbox
            // 
            this.commandlineTextbox.BackColor = Color.DimGray;
            this.commandlineTextbox.BorderStyle = BorderStyle.None;
            this.commandlineTextbox.Location = new Point(17, 530);
            this.commandlineTextbox.Name = "commandlineTextbox";
            this.commandlineTextbox.Size = new Size(394, 13);
            this.commandlineTextbox.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.BackgroundImage = (Image)resources.GetObject("okButton.BackgroundImage");
            this.okButton.FlatAppearance.BorderColor = Color.Black;
            this.okButton.FlatStyle = FlatStyle.Flat;
            this.okButton.ForeColor = Color.White;
            this.okButton.Location = new Point(48, 561);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(98, 23);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.BackgroundImage = (Image)resources.GetObject("cancelButton.BackgroundImage");
            this.cancelButton.FlatAppearance.BorderColor = Color.Black;
            this.cancelButton.FlatStyle = FlatStyle.Flat;
            this.cancelButton.ForeColor = Color.White;
            this.cancelButton.Location = new Point(161, 561);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(98, 23);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "CANCEL";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            // 
            // defaultButton
            // 
            this.defaultButton.BackgroundImage = (Image)resources.GetObject("defaultButton.BackgroundImage");
            this.defaultButton.FlatAppearance.BorderColor = Color.Black;
            this.defaultButton.FlatStyle = FlatStyle.Flat;
            this.defaultButton.ForeColor = Color.White;
            this.defaultButton.Location = new Point(274, 561);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.Size = new Size(98, 23);
            this.defaultButton.TabIndex = 4;
            this.defaultButton.Text = "DEFAULT";
            this.defaultButton.UseVisualStyleBackColor = true;
            this.defaultButton.Click += new EventHandler(this.defaultButton_Click);
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.Popup += new PopupEventHandler(this.toolTip_Popup);
            // 
            // graphicsSettingsLabel
            // 
            this.graphicsSettingsLabel.AutoSize = true;
            this.graphicsSettingsLabel.ForeColor = Color.White;
            this.graphicsSettingsLabel.Location = new Point(19, 13);
            this.graphicsSettingsLabel.Name = "graphicsSettingsLabel";
            this.graphicsSettingsLabel.Size = new Size(116, 13);
            this.graphicsSettingsLabel.TabIndex = 27;
            this.graphicsSettingsLabel.Text = "GRAPHICSSETTINGS";
            // 
            // commandlineLabel
            // 
            this.commandlineLabel.AutoSize = true;
            this.commandlineLabel.ForeColor = Color.White;
            this.commandlineLabel.Location = new Point(14, 510);
            this.commandlineLabel.Name = "commandlineLabel";
            this.commandlineLabel.Size = new Size(87, 13);
            this.commandlineLabel.TabIndex = 28;
            this.commandlineLabel.Text = "COMMANDLINE";
            // 
            // facialQualityComboBox
            // 
            this.facialQualityComboBox.BackColor = Color.DimGray;
            this.facialQualityComboBox.FlatStyle = FlatStyle.Flat;
            this.facialQualityComboBox.FormattingEnabled = true;
            this.facialQualityComboBox.Location = new Point(190, 240);
            this.facialQualityComboBox.Name = "facialQualityComboBox";
            this.facialQualityComboBox.Size = new Size(225, 21);
            this.facialQualityComboBox.TabIndex = 29;
            // 
            // facialQualityLabel
            // 
            this.facialQualityLabel.AutoSize = true;
            this.facialQualityLabel.BackColor = Color.Black;
            this.facialQualityLabel.ForeColor = Color.White;
            this.facialQualityLabel.Location = new Point(19, 243);
            this.facialQualityLabel.Name = "facialQualityLabel";
            this.facialQualityLabel.Size = new Size(89, 13);
            this.facialQualityLabel.TabIndex = 30;
            this.facialQualityLabel.Text = "FACIALQUALITY";
            // 
            // threadingLabel
            // 
            this.threadingLabel.AutoSize = true;
            this.threadingLabel.ForeColor = Color.White;
            this.threadingLabel.Location = new Point(19, 441);
            this.threadingLabel.Name = "threadingLabel";
            this.threadingLabel.Size = new Size(71, 13);
            this.threadingLabel.TabIndex = 31;
            this.threadingLabel.Text = "THREADING";
            // 
            // directXLabel
            // 
            this.directXLabel.AutoSize = true;
            this.directXLabel.ForeColor = Color.White;
            this.directXLabel.Location = new Point(19, 474);
            this.directXLabel.Name = "directXLabel";
            this.directXLabel.Size = new Size(54, 13);
            this.directXLabel.TabIndex = 32;
            this.directXLabel.Text = "DIRECTX";
            // 
            // threadingComboBox
            // 
            this.threadingComboBox.BackColor = Color.DimGray;
            this.threadingComboBox.FlatStyle = FlatStyle.Flat;
            this.threadingComboBox.FormattingEnabled = true;
            this.threadingComboBox.Location = new Point(190, 438);
            this.threadingComboBox.Name = "threadingComboBox";
            this.threadingComboBox.Size = new Size(225, 21);
            this.threadingComboBox.TabIndex = 33;
            // 
            // directXComboBox
            // 
            this.directXComboBox.BackColor = Color.DimGray;
            this.directXComboBox.FlatStyle = FlatStyle.Flat;
            this.directXComboBox.FormattingEnabled = true;
            this.directXComboBox.Location = new Point(190, 471);
            this.directXComboBox.Name = "directXComboBox";
            this.directXComboBox.Size = new Size(225, 21);
            this.directXComboBox.TabIndex = 34;
            // 
            // Options
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Black;
            this.ClientSize = new Size(431, 596);
            this.ControlBox = false;
            this.Controls.Add(this.directXComboBox);
            this.Controls.Add(this.threadingComboBox);
            this.Controls.Add(this.directXLabel);
            this.Controls.Add(this.threadingLabel);
            this.Controls.Add(this.facialQualityLabel);
            this.Controls.Add(this.facialQualityComboBox);
            this.Controls.Add(this.commandlineLabel);
            this.Controls.Add(this.commandlineTextbox);
            this.Controls.Add(this.graphicsSettingsLabel);
            this.Controls.Add(this.LODComboBox);
            this.Controls.Add(this.defaultButton);
            this.Controls.Add(this.envMapLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.envMapComboBox);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.LODLabel);
            this.Controls.Add(this.identifyAdaptorButton);
            this.Controls.Add(this.adapterComboBox);
            this.Controls.Add(this.resolutionLabel);
            this.Controls.Add(this.ssaoComboBox);
            this.Controls.Add(this.aaLabel);
            this.Controls.Add(this.afLabel);
            this.Controls.Add(this.adapterLabel);
            this.Controls.Add(this.ssaoLabel);
            this.Controls.Add(this.noteLabel);
            this.Controls.Add(this.textureLabel);
            this.Controls.Add(this.lightingComboBox);
            this.Controls.Add(this.shadowLabel);
            this.Controls.Add(this.shadowComboBox);
            this.Controls.Add(this.lightingLabel);
            this.Controls.Add(this.textureComboBox);
            this.Controls.Add(this.resolutionComboBox);
            this.Controls.Add(this.afComboBox);
            this.Controls.Add(this.aaComboBox);
            this.FormBorderStyle = FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Options";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        public Options(Settings _settings)
        {
            settings = _settings;
            InitializeComponent();
            // Localisation waits for Shown so that it runs after the constructor has filled the
            // combo boxes. LocaliseControl disables any combo box with fewer than two items, so it
            // needs the final lists.
            Shown += new EventHandler(Options_Shown);

            // Each call passes a name, a default, an attached control and a label. Fullscreen and
            // Interface Size get no control, so FindControl never matches them and the OK, Cancel
            // and Default buttons leave them untouched.
            settings.AddSetting("Adapter", "Default", adapterComboBox, adapterLabel);
            settings.AddSetting("Fullscreen", "YES", null, null);
            settings.AddSetting("Resolution", "1280x720x60", resolutionComboBox, resolutionLabel);
            settings.AddSetting("Antialiasing", "0", aaComboBox, aaLabel);
            settings.AddSetting("Anisotropic Filtering", "0", afComboBox, afLabel);
            settings.AddSetting("SSAO", "YES", ssaoComboBox, ssaoLabel);
            settings.AddSetting("Facial Quality", "Quality", facialQualityComboBox, facialQualityLabel);
            settings.AddSetting("Texture Detail", "Quality", textureComboBox, textureLabel);
            settings.AddSetting("Shadow Detail", "Balanced", shadowComboBox, shadowLabel);
            settings.AddSetting("Lighting Detail", "Quality", lightingComboBox, lightingLabel);
            settings.AddSetting("Environment Map Detail", "Balanced", envMapComboBox, envMapLabel);
            settings.AddSetting("LOD Quality", "Balanced", LODComboBox, LODLabel);
            settings.AddSetting("Interface Size", "Normal", null, null);
            settings.AddSetting("Threading", "Multi", threadingComboBox, threadingLabel);
            settings.AddSetting("Renderer", "DirectX 9", directXComboBox, directXLabel);
            settings.AddSetting("Command Line", "", commandlineTextbox, null);
            // Saved values are read only after every name has been registered; the value lists
            // below are rebuilt after this load.
            settings.LoadFromFile();

            // The folder lies under the Windows folder, so "C:\Windows" gives
            // "C:\Windows\Microsoft.NET\DirectX for Managed Code".
            string directXLocation = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows) + @"\Microsoft.NET\DirectX for Managed Code";
            // Without the folder, a localised message is shown. Adapter, Resolution and
            // Anisotropic Filtering are each cut to one fixed value and their controls are
            // disabled, and dxFuncs stays null.
            if (!Directory.Exists(directXLocation))
            {
                //show message box informing user that DirectX isn't up to date (required for launcher)
                MessageBox.Show(StringLocaliser.LocaliseString("UPDATEDX", false));

                //disable the DirectX dependent controls
                Setting adapterSetting = _settings.GetSetting("Adapter");
                adapterSetting.Clear();
                adapterSetting.AddValue("Default");
                adapterSetting.DefaultValue = "Default";
                adapterSetting.AttachedControl.Enabled = false;

                Setting resolutionSetting = _settings.GetSetting("Resolution");
                resolutionSetting.Clear();
                resolutionSetting.AddValue("1280x720x60");
                resolutionSetting.DefaultValue = "1280x720x60";
                resolutionSetting.AttachedControl.Enabled = false;

                Setting anisotropicSetting = _settings.GetSetting("Anisotropic Filtering");
                anisotropicSetting.Clear();
                anisotropicSetting.AddValue("0");
                anisotropicSetting.DefaultValue = "0";
                anisotropicSetting.AttachedControl.Enabled = false;

                // Do not set up a dxfuncs object
            }
            else
            {
                // If directx exists, set up a dxfuncs object
                dxFuncs = new DXFuncs();
            }

            //adapters
            if (dxFuncs != null)
            {

                // The list always starts with "Default", whatever hardware is found.
                Setting adapterSetting = settings.GetSetting("Adapter");
                adapterSetting.Clear();
                adapterSetting.AddValue("Default");
                bool adapterSelected = false;

                // With two or more adapters, AddAdapters appends them and reports whether one was
                // selected. With one adapter there is nothing to choose, so the identify button is
                // hidden and the combo box is disabled.
                if (dxFuncs.GetNumAdapters() > 1)
                {
                    adapterSelected = dxFuncs.AddAdapters(settings);
                }
                else
                {
                    identifyAdaptorButton.Visible = false;
                    adapterSetting.AttachedControl.Enabled = false;
                }

                //connect the event up
                ComboBox adapterCombobox = (ComboBox)adapterSetting.AttachedControl;
                // Resolution refreshes on adapter change are wired only in this branch, so the
                // handler can always call dxFuncs.
                adapterCombobox.SelectedValueChanged += new EventHandler(AdapterControl_SelectedValueChanged);

                // When no adapter entry was reported as selected, resolutions are built for
                // adapter index 0. This is the same index the handler uses when "Default" is
                // picked.
                if (!adapterSelected)
                {
                    dxFuncs.RefreshResolutionList(settings, 0);
                }

                adapterSetting.DefaultValue = "Default";
            }


            //fullscreen
            Setting fullscreenSetting = settings.GetSetting("Fullscreen");
            // The same pattern repeats for each option: clear the list, add each allowed value,
            // and OR together what AddValue returns. If none of the calls returns true, the
            // default item is selected explicitly. Fullscreen has no control, but it still gets a
            // value list.
            fullscreenSetting.Clear();
            bool fullscreenSelected = false;
            fullscreenSelected |= fullscreenSetting.AddValue("YES");
            fullscreenSelected |= fullscreenSetting.AddValue("NO");
            if (!fullscreenSelected)
                fullscreenSetting.SetSelectedItem("YES");
            fullscreenSetting.SetDefaultValue("YES");


            //antialiasing
            Setting aaSetting = settings.GetSetting("Antialiasing");
            aaSetting.Clear();
            bool aaSelected = false;

            // Four antialiasing levels, "0" to "3", with "0" as the fallback selection and the
            // default.
            aaSelected |= aaSetting.AddValue("0");
            aaSelected |= aaSetting.AddValue("1");
            aaSelected |= aaSetting.AddValue("2");
            aaSelected |= aaSetting.AddValue("3");
            if (!aaSelected)
                aaSetting.SetSelectedItem("0");
            aaSetting.SetDefaultValue("0");
            // With dxFuncs present, anisotropic values come from it. Otherwise the single "0" set
            // in the missing-DirectX branch remains.
            if (dxFuncs != null)
            {
                //anisotropic
                dxFuncs.GetAnisotropicValues(settings);
            }


            //ambient occlusion
            Setting ssaoSetting = settings.GetSetting("SSAO");
            ssaoSetting.Clear();
            bool ssaoSelected = false;

            ssaoSelected |= ssaoSetting.AddValue("YES");
            ssaoSelected |= ssaoSetting.AddValue("NO");
            if (!ssaoSelected)
                ssaoSetting.SetSelectedItem("YES");
            ssaoSetting.SetDefaultValue("YES");


            //facial quality
            Setting facialQualitySetting = settings.GetSetting("Facial Quality");
            facialQualitySetting.Clear();
            bool facialQualitySelected = false;

            facialQualitySelected |= facialQualitySetting.AddValue("Performance");
            facialQualitySelected |= facialQualitySetting.AddValue("Quality");
            if (!facialQualitySelected)
                facialQualitySetting.SetSelectedItem("Quality");
            facialQualitySetting.SetDefaultValue("Quality");


            //textures
            Setting textureSetting = settings.GetSetting("Texture Detail");
            textureSetting.Clear();
            bool textureSelected = false;

            textureSelected |= textureSetting.AddValue("Performance");
            textureSelected |= textureSetting.AddValue("Quality");
            if (!textureSelected)
                textureSetting.SetSelectedItem("Quality");
            textureSetting.SetDefaultValue("Quality");


            //shadows
            Setting shadowSetting = settings.GetSetting("Shadow Detail");
            shadowSetting.Clear();
            bool shadowSelected = false;

            shadowSelected |= shadowSetting.AddValue("Performance");
            shadowSelected |= shadowSetting.AddValue("Balanced");
            shadowSelected |= shadowSetting.AddValue("Quality");
            if (!shadowSelected)
                shadowSetting.SetSelectedItem("Balanced");
            shadowSetting.SetDefaultValue("Balanced");


            //lighting
            Setting lightingSetting = settings.GetSetting("Lighting Detail");
            lightingSetting.Clear();
            bool lightingSelected = false;

            lightingSelected |= lightingSetting.AddValue("Performance");
            lightingSelected |= lightingSetting.AddValue("Balanced");
            lightingSelected |= lightingSetting.AddValue("Quality");
            if (!lightingSelected)
                lightingSetting.SetSelectedItem("Quality");
            lightingSetting.SetDefaultValue("Quality");


            //environment map detail
            Setting envmapSetting = settings.GetSetting("Environment Map Detail");
            envmapSetting.Clear();
            bool envmapSelected = false;

            envmapSelected |= envmapSetting.AddValue("Performance");
            envmapSelected |= envmapSetting.AddValue("Balanced");
            envmapSelected |= envmapSetting.AddValue("Quality");
            if (!envmapSelected)
                envmapSetting.SetSelectedItem("Balanced");
            envmapSetting.SetDefaultValue("Balanced");


            //LOD quality
            Setting lodSetting = settings.GetSetting("LOD Quality");
            lodSetting.Clear();
            bool lodSelected = false;

            lodSelected |= lodSetting.AddValue("Performance");
            lodSelected |= lodSetting.AddValue("Balanced");
            lodSelected |= lodSetting.AddValue("Quality");
            if (!lodSelected)
                lodSetting.SetSelectedItem("Balanced");
            lodSetting.SetDefaultValue("Balanced");


            //threading
            Setting threadingSetting = settings.GetSetting("Threading");
            threadingSetting.Clear();
            bool threadingSelected = false;

            threadingSelected |= threadingSetting.AddValue("Single");
            threadingSelected |= threadingSetting.AddValue("Multi");
            if (!threadingSelected)
                threadingSetting.SetSelectedItem("Multi");
            threadingSetting.SetDefaultValue("Multi");


            //renderer
            Setting renderingSetting = settings.GetSetting("Renderer");
            renderingSetting.Clear();
            bool renderingSelected = false;

            // "DirectX 9" is always offered. "DirectX 11" is added only when dxFuncs exists and
            // SupportsDirectX11 returns true, so without DirectX the combo box has one item and is
            // later disabled.
            renderingSelected |= renderingSetting.AddValue("DirectX 9");
            if (dxFuncs != null && dxFuncs.SupportsDirectX11())
            {
                renderingSelected |= renderingSetting.AddValue("DirectX 11");
            }
            if (!renderingSelected)
                renderingSetting.SetSelectedItem("DirectX 9");
            renderingSetting.SetDefaultValue("DirectX 9");

            //commandline
            Setting commandlineSetting = settings.GetSetting("Command Line");
            // The text box is filled once from the stored value. After this, GetCommandLine reads
            // the text box directly, not the setting.
            commandlineTextbox.Text = commandlineSetting.Value;
        }

        /// <summary>
        /// The whole control tree is localised first, starting from the form itself, and then the
        /// settings themselves.
        /// </summary>
        private void Options_Shown(object sender, System.EventArgs e)
        {
            //This is the place where we need to update all the windows based on settings
            Form optionsForm = (Form)sender;

            LocaliseControl(optionsForm);
            settings.LocaliseSettings();
        }

        /// <summary>
        /// Depth-first search that returns true when _control is _parent or any descendant of it. A
        /// null _control never matches, because every parent reached here is a real control.
        /// </summary>
        bool FindControl(Control _parent, Control _control)
        {
            if (_parent == _control)
            {
                return true;
            }

            foreach (Control control in _parent.Controls)
            {
                if (FindControl(control, _control))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Searches only the form's child controls, not the form object itself.
        /// </summary>
        bool FindControl(Control _control)
        {
            foreach (Control control in this.Controls)
            {
                if (FindControl(control, _control))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tooltips are looked up under the control's Name plus "_TT" for every control reached,
        /// including text boxes and combo boxes. Other controls then get their Text from their Name
        /// and recurse into their children. For example, resolutionLabel gets its text from key
        /// "resolutionLabel" and its tooltip from "resolutionLabel_TT".
        /// </summary>
        void LocaliseControl(Control _control)
        {
            // "xx" means the table has no tooltip for this control.
            string tooltip = StringLocaliser.LocaliseString(_control.Name + "_TT", false);
            toolTip.SetToolTip(_control, tooltip == "xx" ? null : tooltip);

            //check for textbox			
            if (_control is TextBox)
            {
                // A text box holds user input, so its text is never replaced.
                return; //return if its a text box
            }

            if (_control is ComboBox)
            {
                ComboBox combo = (ComboBox)_control;

                //if only one item, disable
                if (combo.Items.Count < 2)
                {
                    // A list with only one choice, such as an adapter list holding just "Default",
                    // cannot offer a choice and is disabled.
                    combo.Enabled = false;
                }

                return; //if its a combo box all we do is count items!!
            }

            //do text itself
            _control.Text = StringLocaliser.LocaliseString(_control.Name, false);

            //do the sub tree
            foreach (Control control in _control.Controls)
            {
                LocaliseControl(control);
            }
        }

        /// <summary>
        /// Rebuilds the resolution list for the newly picked adapter. A sender that is not a
        /// ComboBox makes the cast throw, and the handler returns with no change.
        /// </summary>
        private void AdapterControl_SelectedValueChanged(object sender, System.EventArgs e)
        {
            ComboBox cb = null;
            try
            {
                cb = (ComboBox)sender;
            }
            catch
            {
                return;
            }

            String value = cb.SelectedItem.ToString();
            // "Default" maps to adapter index 0. Any other entry is passed to the overload that
            // takes the adapter's name as a string.
            if (value == "Default")
            {
                dxFuncs.RefreshResolutionList(settings, 0);
                return;
            }
            dxFuncs.RefreshResolutionList(settings, value);
        }

        #region DIALOG ACTIONS
        /// <summary>
        /// Each setting with a control on this form gets RevertValue before the dialog closes, so
        /// choices made in the dialog are dropped.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            foreach (Setting setting in settings.settings)
            {
                if (FindControl(setting.AttachedControl))
                {
                    setting.RevertValue();
                }
            }
            this.Close();
        }

        /// <summary>
        /// Each matched setting gets UpdateValue, and then the store is flagged for saving. The
        /// write itself happens outside this form.
        /// </summary>
        private void okButton_Click(object sender, System.EventArgs e)
        {
            //apply all the settings
            foreach (Setting setting in settings.settings)
            {
                if (FindControl(setting.AttachedControl))
                {
                    setting.UpdateValue();
                }
            }
            settings.SetSettingsNeedSaved();
            this.Close();
        }

        private void defaultButton_Click(object sender, System.EventArgs e)
        {
            // Answering No leaves every setting unchanged. After a reset, the dialog stays open so
            // the user can still press OK or Cancel.
            DialogResult result = MessageBox.Show(StringLocaliser.LocaliseString("AREYOUSURE", false), StringLocaliser.LocaliseString("RESETTODEFAULT", false), MessageBoxButtons.YesNo);
            if (result == DialogResult.No)
                return;

            //make all the settings revert
            foreach (Setting setting in settings.settings)
            {
                // Settings with no control on the form, like Fullscreen, are skipped, so their
                // values are not reset here.
                if (FindControl(setting.AttachedControl))
                {
                    setting.ResetToDefault();
                }
            }
        }
        #endregion
        #region PUBLIC ACCESSOR FUNCTIONS
        /// <summary>
        /// Returns the live text, including edits that have not been confirmed with OK.
        /// </summary>
        public string GetCommandLine()
        {
            return commandlineTextbox.Text;
        }
        #endregion

        /// <summary>
        /// Shows an identifier form on the screen that matches the current working adapter. A
        /// screen matches if the adapter value contains the screen's device name, or if the value
        /// is "Default" and the screen is primary. If several screens match, the forms appear one
        /// after another, each modal.
        /// </summary>
        private void identifyAdaptorButton_Click(object sender, System.EventArgs e)
        {
            //display ID form on the monitor
            Screen[] screens = Screen.AllScreens;
            Setting adapterSetting = settings.GetSetting("Adapter");
            foreach (Screen screen in screens)
            {
                if (adapterSetting.WorkingValue.IndexOf(screen.DeviceName) > -1 || (adapterSetting.WorkingValue == "Default" && screen.Primary == true))
                {
                    IdentifierForm idr = new IdentifierForm();
                    idr.FormBorderStyle = FormBorderStyle.FixedSingle;
                    idr.idTextBox.Text = StringLocaliser.LocaliseString(adapterSetting.WorkingValue, true);
                    idr.StartPosition = FormStartPosition.Manual;
                    idr.Location = screen.Bounds.Location;

                    // Centres the form on the matched screen. For a screen at (1920,0) sized
                    // 1920x1080 and a form of 300x200: X = 1920 + 960 - 150 = 2730, Y = 0 + 540 -
                    // 100 = 440.
                    idr.Location = new Point(screen.Bounds.Location.X + screen.Bounds.Width / 2 - idr.Width / 2,
                                                screen.Bounds.Location.Y + screen.Bounds.Height / 2 - idr.Height / 2);

                    idr.ShowDialog();
                    // A form shown with ShowDialog is not disposed when it closes, so it is
                    // disposed explicitly here.
                    idr.Dispose();
                }
            }
        }

        private void toolTip_Popup(object sender, PopupEventArgs e)
        {
        }
    }
}
