// Stand-in for the installer host's directory security helper (WexInstaller.Core): grants an
// account rights on a directory through its access control list.
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace WexInstaller.Core
{
    public static class DirectoryServicesWrapper
    {
        public static void GrantUserPermissionToDirectory(string directory, string user, FileSystemRights rights, AccessControlType type)
        {
            DirectoryInfo info = new DirectoryInfo(directory);
            DirectorySecurity security = info.GetAccessControl();
            security.AddAccessRule(new FileSystemAccessRule(new NTAccount(user), rights,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, type));
            info.SetAccessControl(security);
        }
    }
}
