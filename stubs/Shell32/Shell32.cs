// Stand-in for the Windows shell (Shell32 COM interop), used for start-menu links. Folders are
// directories; a link is a small ".lnk" file holding its arguments. The common start-menu folder
// comes from ShellClass.CommonStartMenu, which the host sets.
using System;
using System.Collections.Generic;
using System.IO;

namespace Shell32
{
    public enum ShellSpecialFolderConstants { ssfCOMMONSTARTMENU = 22 }

    public interface Shell
    {
        Folder NameSpace(object dir);
    }

    public class ShellClass : Shell
    {
        /// <summary>The directory that stands for the all-users start menu.</summary>
        public static string CommonStartMenu { get; set; }

        /// <summary>The folder for a special folder constant or a path; null if it does not exist.</summary>
        public Folder NameSpace(object dir)
        {
            string path = dir is ShellSpecialFolderConstants ? CommonStartMenu : ((string)dir).Replace('\\', Path.DirectorySeparatorChar);
            return Directory.Exists(path) ? new Folder2(path) : null;
        }
    }

    public class Folder
    {
        internal Folder(string path)
        {
            Self = new FolderItem(path);
        }

        public FolderItem Self { get; private set; }

        public IEnumerable<FolderItem> Items()
        {
            foreach (string p in Directory.GetFileSystemEntries(Self.Path))
            {
                yield return new FolderItem(p);
            }
        }
    }

    public class Folder2 : Folder
    {
        internal Folder2(string path) : base(path)
        {
        }
    }

    public class FolderItem
    {
        internal FolderItem(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }

        public bool IsLink
        {
            get { return System.IO.Path.GetExtension(Path).Equals(".lnk", StringComparison.OrdinalIgnoreCase); }
        }

        /// <summary>The shell shows a link's name without its extension.</summary>
        public string Name
        {
            get { return IsLink ? System.IO.Path.GetFileNameWithoutExtension(Path) : System.IO.Path.GetFileName(Path); }
        }

        public object GetLink
        {
            get { return new ShellLinkObject { Arguments = File.ReadAllText(Path) }; }
        }
    }

    public class ShellLinkObject
    {
        public string Arguments { get; set; }

        public void Save(object path)
        {
            File.WriteAllText((string)path, Arguments);
        }
    }
}
