/*
 * Shows readable lines for the prerequisite codes it receives; the designer gives its buttons OK
 * and Cancel results, which the installer reads from ShowDialog.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DorneRix.Aikin.AikinInstaller.Properties;

namespace DorneRix.Aikin.AikinInstaller
{
    public partial class PreInstallDialog : Form
    {
         public PreInstallDialog(List<string> prereqList)
        {
            this.InitializeComponent();

            // Only SQL, V4 and N4 add lines, in that order; other codes are ignored.
            if (prereqList.Contains("SQL"))
            { rtbItems.Text = "- SQL Server Express \n"; }
            if (prereqList.Contains("V4"))
            { rtbItems.Text += "- VSTO 4.0 Runtime \n"; }
            if (prereqList.Contains("N4"))
            { rtbItems.Text += "- Net 4.0 Framework"; }
        }

        private void btnInstall_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void PreInstallDialog_Load(object sender, EventArgs e)
        {
            this.Refresh();
        }
    }
}
