// Stand-in for Sunisoft.IrisSkin, a commercial WinForms skin engine that no registry serves.
// It keeps the members the screens' designers set and applies no skin.
using System.ComponentModel;

namespace Sunisoft.IrisSkin
{
    public class SkinEngine : Component
    {
        public SkinEngine(Component component)
        {
        }

        public string SerialNumber { get; set; }

        public string SkinFile { get; set; }
    }
}
