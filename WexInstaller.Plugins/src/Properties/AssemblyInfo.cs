using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("WexInstaller.Plugins.Tests")]
