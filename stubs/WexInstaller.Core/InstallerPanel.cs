// Stand-in for the installer host's wizard page base (WexInstaller.Core): a page the host shows in
// its configuration wizard.
using System.Windows.Forms;

namespace WexInstaller.Core
{
    public class InstallerPanel : UserControl
    {
    }
}
