using System;
using System.Drawing;
using System.Windows.Forms;

namespace DorneRix.Aikin.CommonOperationsAndControls
{
    /// <summary>
    /// Shows a message and closes itself once the timeout, in milliseconds, has passed. The timer
    /// only ticks while a message loop runs, such as the one of ShowDialog.
    /// </summary>
    public partial class InstallationInfoForm : Form
    {
        public InstallationInfoForm(string title, string message, int timeout, Size size, bool showOkButton, bool showControlBox)
        {
            this.InitializeComponent();
            this.Text = title;
            this.Size = size;
            this.ControlBox = showControlBox;
            lblMessage.Text = message;
            btnOK.Visible = showOkButton;
            closeTimer.Interval = timeout;
            closeTimer.Start();
        }

        private void closeTimer_Tick(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InstallationInfoForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            closeTimer.Stop();
        }
    }
}
