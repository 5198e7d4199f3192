using System.Windows.Forms;

namespace DorneRix.Aikin.CommonOperationsAndControls
{
    /// <summary>
    /// Modeless notice shown while a long operation runs. The loading image is left blank.
    /// </summary>
    public partial class BusyWithOperationForm : Form
    {
        public BusyWithOperationForm(string caption, string message)
        {
            this.InitializeComponent();
            this.Text = caption;
            lblMessage.Text = message;
        }
    }
}
