using System.Windows.Forms;

namespace DorneRix.Aikin.CommonOperationsAndControls
{
    /// <summary>
    /// Shows the outcome modally from the constructor, with a warning icon when it failed.
    /// </summary>
    public class FinishedDialog
    {
        public FinishedDialog(string title, string message, bool success)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, success ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        }
    }
}
