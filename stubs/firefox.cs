// Stand-in for the browser's Windows installer and for firefox.exe, which only run on Windows.
// stubs/release-server.sh builds it with Mono's mcs into each release's "Firefox Setup NAME.exe".
// As the installer, given /INI=<file> whose [Install] section sets InstallDirectoryPath=<folder>,
// it puts itself as firefox.exe and its release name (from its file name) into that folder.
// As firefox.exe, it appends its release name and its first argument to firefox-runs.log beside the
// install folder, and exits.
using System;
using System.IO;
using System.Linq;
using System.Reflection;

static class FirefoxStandIn
{
    static int Main(string[] args)
    {
        var self = Assembly.GetExecutingAssembly().Location;
        var folder = Path.GetDirectoryName(self);
        if (Path.GetFileName(self) == "firefox.exe")
        {
            var release = File.ReadAllText(Path.Combine(folder, "release.txt"));
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(folder), "firefox-runs.log"),
                release + " " + args.FirstOrDefault() + Environment.NewLine);
            return 0;
        }

        var ini = args.Single(x => x.StartsWith("/INI=")).Substring("/INI=".Length).Trim('"');
        var target = File.ReadAllLines(ini).Single(x => x.StartsWith("InstallDirectoryPath=")).Substring("InstallDirectoryPath=".Length);
        Directory.CreateDirectory(target);
        File.Copy(self, Path.Combine(target, "firefox.exe"), true);
        File.WriteAllText(Path.Combine(target, "release.txt"), Path.GetFileNameWithoutExtension(self).Substring("Firefox Setup ".Length));
        return 0;
    }
}
