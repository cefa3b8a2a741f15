using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Win32;

namespace App.Controls
{
    internal static class PackageInstaller
    {
        private const int DownloadShare = PercentBar.MaxValue - 100;
        private static readonly string[] ByteUnits = new[] { " B", " KB", " MB", " GB", " TB" };

        public static ManifestDocument FetchPackage(Func<bool> isCancelRequested)
        {
            return ManifestParser.Parse(Downloader.DownloadText(AppInfo.GetBaseDownloadUrl(), 30000, isCancelRequested));
        }

        public static bool HasEnoughDiskSpace(ManifestDocument manifest, string installRoot, out long availableBytes, out long requiredBytes)
        {
            return HasEnoughDiskSpace(manifest.AllEntries, AppInfo.ResolveInstallPath(installRoot), out availableBytes, out requiredBytes);
        }

        public static string FormatByteSize(long bytes)
        {
            double value = bytes;
            int unit = 0;
            while (value >= 1024 && unit < ByteUnits.Length - 1)
            {
                value /= 1024;
                unit++;
            }

            return value.ToString(unit == 0 ? StringTable.GetString289() : StringTable.GetString291()) + ByteUnits[unit];
        }

        public static long EnsureMinimumOne(long value)
        {
            return Math.Max(1L, value);
        }

        public static string InstallPackage(ManifestDocument manifest, string path, Action<InstallProgress> onProgress, Func<bool> isCancelRequested, bool includeProduct1, bool includeProduct2)
        {
            string root = AppInfo.ResolveInstallPath(path);
            onProgress(new InstallProgress(0, StringTable.GetString183(), 0L, 0L));

            List<ManifestEntry> entries = new List<ManifestEntry>();
            long totalBytes = 0;
            foreach (ManifestSection section in manifest.Sections)
            {
                if ((includeProduct1 && string.Equals(section.Name, StringTable.GetString192(), StringComparison.OrdinalIgnoreCase)) ||
                    (includeProduct2 && string.Equals(section.Name, StringTable.GetString311(), StringComparison.OrdinalIgnoreCase)))
                {
                    entries.AddRange(section.Entries);
                    totalBytes += section.TotalSize;
                }
            }

            long availableBytes;
            long requiredBytes;
            if (!HasEnoughDiskSpace(entries, root, out availableBytes, out requiredBytes))
            {
                throw new InvalidDataException(StringTable.GetString216() + ":" + availableBytes.ToString(CultureInfo.InvariantCulture) + ":" + requiredBytes.ToString(CultureInfo.InvariantCulture));
            }

            Directory.CreateDirectory(root);
            long doneBytes = 0;
            foreach (ManifestEntry entry in entries)
            {
                long before = doneBytes;
                Downloader.DownloadFileVerified(entry.Url, Path.Combine(root, entry.Name), entry.Size, entry.Sha256, delegate(long processed, long total, bool verifying)
                {
                    long done = before + Math.Min(processed, entry.Size);
                    int percent = (int)(done * DownloadShare / EnsureMinimumOne(totalBytes));
                    onProgress(new InstallProgress(percent, verifying ? StringTable.GetString184() : StringTable.GetString185(), done, totalBytes));
                }, isCancelRequested);
                doneBytes += entry.Size;
            }

            onProgress(new InstallProgress(DownloadShare, StringTable.GetString195(), totalBytes, totalBytes));
            UninstallHelper.CopyUninstaller(root);
            WriteUninstallEntry(root);
            CreateShortcuts(root);
            onProgress(new InstallProgress(PercentBar.MaxValue, StringTable.GetString186(), totalBytes, totalBytes));
            return root;
        }

        private static bool HasEnoughDiskSpace(IEnumerable<ManifestEntry> entries, string root, out long availableBytes, out long requiredBytes)
        {
            requiredBytes = 0;
            foreach (ManifestEntry entry in entries)
            {
                FileInfo existing = new FileInfo(Path.Combine(root, entry.Name));
                requiredBytes += Math.Max(0L, entry.Size - (existing.Exists ? existing.Length : 0L));
            }

            availableBytes = new DriveInfo(Path.GetPathRoot(root)).AvailableFreeSpace;
            return availableBytes >= requiredBytes;
        }

        private static void WriteUninstallEntry(string root)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(StringTable.GetString221()))
            {
                key.SetValue("DisplayName", StringTable.GetString13());
                key.SetValue("DisplayVersion", AppInfo.Version);
                key.SetValue("Publisher", StringTable.GetString2());
                key.SetValue("URLInfoAbout", StringTable.GetString227());
                key.SetValue("DisplayIcon", Path.Combine(root, StringTable.GetString202()));
                key.SetValue("UninstallString", StringTable.GetString233() + Path.Combine(root, StringTable.GetString206()) + StringTable.GetString233());
                key.SetValue(StringTable.GetString228(), root);
            }
        }

        private static void CreateShortcuts(string root)
        {
            Type shellType;
            try
            {
                shellType = Type.GetTypeFromProgID("WScript.Shell");
            }
            catch (NotImplementedException)
            {
                return;
            }

            if (shellType == null) return;
            object shell = Activator.CreateInstance(shellType);
            string startMenuDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms), StringTable.GetString2());
            Directory.CreateDirectory(startMenuDir);
            foreach (string folder in new[] { Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory), startMenuDir })
            {
                object link = shellType.InvokeMember("CreateShortcut", BindingFlags.InvokeMethod, null, shell, new object[] { Path.Combine(folder, StringTable.GetString237()) });
                Type linkType = link.GetType();
                linkType.InvokeMember("TargetPath", BindingFlags.SetProperty, null, link, new object[] { Path.Combine(root, StringTable.GetString202()) });
                linkType.InvokeMember("WorkingDirectory", BindingFlags.SetProperty, null, link, new object[] { root });
                linkType.InvokeMember("Save", BindingFlags.InvokeMethod, null, link, null);
            }
        }
    }
}
