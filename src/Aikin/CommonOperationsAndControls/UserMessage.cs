using System.Windows.Forms;

namespace DorneRix.Aikin.CommonOperationsAndControls
{
    /// <summary>
    /// Shows the message modally from the constructor; the caller goes on once it is closed.
    /// </summary>
    public class UserMessage
    {
        public UserMessage(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK);
        }
    }
}
