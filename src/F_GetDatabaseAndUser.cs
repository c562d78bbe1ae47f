using System;
using System.Linq;
using System.Windows.Forms;

namespace N1_Updater
{
    /// <summary>
    /// Lets the user pick one of the saved connections and confirm its username and password.
    /// </summary>
    public partial class F_GetDatabaseAndUser : Form
    {
        C_DbSetup _dbSetup;

        public F_GetDatabaseAndUser()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Opens on the selected connection (the first saved one when none is selected). OK on a
        /// connection stores the typed username and password into it and returns true; with
        /// bTemporary the main window's label then shows them. Nothing is saved to AppSettings.xml.
        /// </summary>
        public bool ShowForm(C_DbSetup dbSetup, bool bTemporary)
        {
            _dbSetup = dbSetup;
            ddlConnection.Items.Clear();
            ddlConnection.Items.AddRange(dbSetup.UserConnections.ToArray());
            int iSelected = dbSetup.SelectedConnection == null ? -1
                : dbSetup.UserConnections.FindIndex(c => c.ConnectionName == dbSetup.SelectedConnection.ConnectionName);
            if (ddlConnection.Items.Count > 0)
                ddlConnection.SelectedIndex = Math.Max(iSelected, 0);

            if (ShowDialog() != DialogResult.OK || dbSetup.SelectedConnection == null)
                return false;

            dbSetup.SelectedConnection.Username = txtUsername.Text;
            dbSetup.SelectedConnection.Password = txtPassword.Text;
            if (bTemporary)
            {
                foreach (F_N1Updater main in Application.OpenForms.OfType<F_N1Updater>())
                {
                    main.CurrentConnectionLabelText = String.Format("Connection = '{0}' Username = '{1}'",
                        dbSetup.SelectedConnection.ConnectionName, dbSetup.SelectedConnection.Username);
                }
            }
            return true;
        }

        private void ddlConnection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the list on a second ShowForm selects nothing for a moment.
            if (ddlConnection.SelectedItem == null)
                return;
            _dbSetup.SelectedConnection = (UserConnection)ddlConnection.SelectedItem;
            txtUsername.Text = _dbSetup.SelectedConnection.Username;
            txtPassword.Text = _dbSetup.SelectedConnection.Password;
        }
    }
}
