using System.Windows.Forms;

namespace N1_Updater
{
    /// <summary>
    /// Asks for the first connection on a profile that has none saved. C_DbSetup fills the text
    /// boxes before ShowDialog and reads all four fields afterwards.
    /// </summary>
    public partial class F_EnterCredentials : Form
    {
        public F_EnterCredentials()
        {
            InitializeComponent();
            ddlEnvironment.SelectedIndex = 0;
        }
    }
}
