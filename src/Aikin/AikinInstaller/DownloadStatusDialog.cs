using System;
using System.ComponentModel;
using System.Configuration;
using System.Net;
using System.Windows.Forms;

namespace DorneRix.Aikin.AikinInstaller
{
    /// <summary>
    /// Downloads the installer of one prerequisite each time it is shown. A finished download
    /// closes it with ReturnValue 0 and OK; Cancel or the close box leave ReturnValue nonzero
    /// with Cancel; a failed download leaves it nonzero with Abort and sets downloadError.
    /// </summary>
    public partial class DownloadStatusDialog : Form
    {
        WebClient webClient;

        public DownloadStatusDialog()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The prerequisite to download: "SQL" or "V4". Form's own ProductName is read-only.
        /// </summary>
        public new string ProductName { get; set; }

        public int ReturnValue { get; private set; }

        public string VSTO40Url
        {
            get { return ConfigurationManager.AppSettings["VSTO40Url"]; }
        }

        public string downloadError;

        private void DownloadStatusDialog_VisibleChanged(object sender, EventArgs e)
        {
            if (!this.Visible)
                return;

            ReturnValue = -1;
            downloadError = null;
            progressBar.Value = 0;
            lblStatus.Text = "Downloading " + (ProductName == "SQL" ? "SQL Server Express" : "VSTO 4.0 Runtime") + "...";
            string url = ProductName == "SQL" ? ConfigurationManager.AppSettings["SQLExpressUrl"] : VSTO40Url;

            webClient = new WebClient();
            webClient.DownloadProgressChanged += webClient_DownloadProgressChanged;
            webClient.DownloadFileCompleted += webClient_DownloadFileCompleted;
            webClient.DownloadFileAsync(new Uri(url), SetupManager.GetInstallerPath(ProductName));
        }

        private void webClient_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            progressBar.Value = e.ProgressPercentage;
        }

        private void webClient_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            ((WebClient)sender).Dispose();
            if (e.Cancelled)
                return;

            if (e.Error != null)
            {
                downloadError = e.Error.Message;
                this.DialogResult = DialogResult.Abort;
            }
            else
            {
                ReturnValue = 0;
                this.DialogResult = DialogResult.OK;
            }
        }

        private void DownloadStatusDialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (webClient.IsBusy)
                webClient.CancelAsync();
        }
    }
}
