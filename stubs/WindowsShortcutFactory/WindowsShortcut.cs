// Stand-in for the WindowsShortcutFactory package, which the registry here does not serve: only the
// members the installer's Windows branch calls. Save writes a plain text file naming the target and
// its working directory, not a binary .lnk shortcut.
using System.IO;

namespace WindowsShortcutFactory;

public class WindowsShortcut
{
    public string? Path { get; set; }
    public string? WorkingDirectory { get; set; }

    public void Save(string path) => File.WriteAllText(path, $"Path={Path}\nWorkingDirectory={WorkingDirectory}\n");
}
