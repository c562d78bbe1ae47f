using System.Windows.Forms;

namespace N1_Updater
{
    /// <summary>
    /// The updater's own message boxes, for the problems that need more words and other buttons
    /// than a plain MessageBox.
    /// </summary>
    public partial class F_Messages : Form
    {
        public enum eeMessage
        {
            PermissionProblem,
            OfficeBusy
        }

        public F_Messages()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Shows the message modally and returns the button pressed: OK for PermissionProblem,
        /// Retry or Cancel for OfficeBusy.
        /// </summary>
        public DialogResult ShowForm(eeMessage eMessage)
        {
            switch (eMessage)
            {
                case eeMessage.PermissionProblem:
                    lblMessage.Text = "The updater could not write to the Report Writer program folder, so no file was updated." +
                        "\n\nWhen you click OK, a support page explaining how to give your account permission to that folder will open.";
                    btnOK.Visible = true;
                    break;
                case eeMessage.OfficeBusy:
                    lblMessage.Text = "A file that must be replaced is in use." +
                        "\n\nPlease close all MS Excel and MS Word documents, then click Retry. Click Cancel to skip this file.";
                    btnRetry.Visible = true;
                    btnCancel.Visible = true;
                    break;
            }
            return ShowDialog();
        }
    }
}
