using System.Windows.Forms;

namespace DorneRix.Aikin.AikinInstaller
{
    /// <summary>
    /// Offers to uninstall each installed part. A part that is not installed cannot be checked.
    /// </summary>
    public partial class UninstallationDialog : Form
    {
        public UninstallationDialog(bool aikinInstalled, bool outlookAddinInstalled)
        {
            this.InitializeComponent();
            chkAikin.Enabled = chkAikin.Checked = aikinInstalled;
            chkAddin.Enabled = chkAddin.Checked = outlookAddinInstalled;
        }

        public bool AikinChecked
        {
            get { return chkAikin.Checked; }
        }

        public bool AddinChecked
        {
            get { return chkAddin.Checked; }
        }
    }
}
