/*
 * Borderless topmost dialog whose constructor localises the Close button's label; clicking that
 * button closes the form.
 */
using System;
using System.Windows.Forms;

namespace LANLauncher
{
    public partial class IdentifierForm : Form
    {
        public IdentifierForm()
        {
            InitializeComponent();
            closeButton.Text = StringLocaliser.LocaliseString("Close", false);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
