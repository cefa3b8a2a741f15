/*
 * Holds the dark theme's shared colors, sizes and drawing helpers, plus the uninstall flow for the
 * installed app. UninstallHelper decides from the command line or from the executable's own file
 * name whether to uninstall. RunUninstall then finds the install directory and relaunches a temp
 * copy when it runs from inside that directory. It refuses while listed processes run from there,
 * asks for confirmation, and removes the shortcuts, the files and a machine-wide registry key.
 * Most literal strings come from StringTable, and user messages go through Localizer.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
namespace App.Controls
{
    internal static class ThemeHelper
    {
        public static readonly Color WindowBack = Color.FromArgb(0x14, 0x14, 0x16);
        public static readonly Color PanelBack = Color.FromArgb(0x20, 0x20, 0x23);
        public static readonly Color ControlBack = Color.FromArgb(0x28, 0x28, 0x2c);
        public static readonly Color BorderColor = Color.FromArgb(0x3a, 0x3a, 0x40);

        public static readonly Color NeonBright = Color.FromArgb(57, 255, 20);
        public static readonly Color NeonHover = Color.FromArgb(90, 255, 70);
        public static readonly Color AccentColor = Color.FromArgb(40, 200, 15);
        public static readonly Color AccentDim = Color.FromArgb(36, 120, 28);

        public static readonly Color DeepBlack = Color.FromArgb(12, 12, 12);
        public static readonly Color TextPrimary = Color.FromArgb(0xf5, 0xf5, 0xf5);
        public static readonly Color TextMuted = Color.FromArgb(0xa0, 0xa0, 0xa8);
        public static readonly Color ErrorColor = Color.FromArgb(0xff, 0x6e, 0x5a);
        public static readonly Color WarningColor = Color.FromArgb(255, 140, 0);

        /// <summary>
        /// DefaultBack is the same color as WindowBack.
        /// </summary>
        public static readonly Color DefaultBack = WindowBack;

        public const int ItemHeight = 36;
        public const int SmallSpacing = 12;
        public const int CornerRadius = 8;
        public const int ButtonWidth = 72;

        public const int ButtonHeight = 56;

        public static GraphicsPath RoundedRectanglePath(Rectangle bounds, int radius)
        {
            // The arc diameter is capped by the shorter side of the bounds, so corners never
            // overlap. For example, radius 8 on 10x40 bounds gives min(16, 10) = 10.
            int diameter = Math.Min(radius * 2, Math.Min(bounds.Width, bounds.Height));
            // Below 2 pixels the arcs degenerate, so a plain rectangle path is returned instead.
            // Either way the caller owns the returned path and must dispose it.
            if (diameter < 2)
            {
                var rectPath = new GraphicsPath();
                rectPath.AddRectangle(bounds);
                return rectPath;
            }

            var path = new GraphicsPath();
            // The four arcs run clockwise from the top-left corner, starting at 180 degrees and
            // sweeping 90 each. CloseFigure joins them with straight edges.
            path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
            path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
            path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }

        public static Font CreateFont(float size, FontStyle style = FontStyle.Regular)
        {
            // The font family name comes from StringTable, and the size is in points. The caller
            // disposes the font.
            return new Font(StringTable.GetString329(), size, style, GraphicsUnit.Point);
        }

        /// <summary>
        /// These settings affect only drawing done after the call, so apply them before painting.
        /// </summary>
        public static void ApplyQualitySettings(Graphics graphics)
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;
            graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
        }

        /// <summary>
        /// Walks from the control up through its parents. A RoundedPanel answers with its
        /// FillColor, since its painted fill is what shows behind children. Otherwise the first
        /// fully opaque BackColor wins, and transparent or semi-transparent ancestors are skipped.
        /// If none qualifies, WindowBack is returned.
        /// </summary>
        public static Color ResolveBackColor(Control control)
        {
            for (Control current = control; current != null; current = current.Parent)
            {
                if (current is RoundedPanel panel) return panel.FillColor;
                if (current.BackColor.A == 255) return current.BackColor;
            }
            return WindowBack;
        }
    }

    internal static class UninstallHelper
    {

        public const string UninstallArgument = "--uninstall";

        public const string UninstallerFileName = "Uninstall.exe";

        internal const string UninstallRunArgument = "--uninstall-run";

        /// <summary>
        /// These are the names passed to GetProcessesByName when FindRunningProcesses checks for
        /// programs still running from the install directory.
        /// </summary>
        private static readonly string[] ProcessNames = new[]
        {
            StringTable.GetString248(),
            StringTable.GetString249(),
            StringTable.GetString250(),
            StringTable.GetString251(),
            StringTable.GetString252(),
            StringTable.GetString253(),
            StringTable.GetString337(),
            StringTable.GetString254(),
        };

        public static bool IsUninstallRequested(string[] args)
        {
            // Returns true when either of two StringTable arguments is present. Otherwise it
            // returns true when the running file's name matches the uninstaller name that
            // CopyUninstaller writes. If the executable path cannot be read, the result is false.
            if (HasArgument(args, StringTable.GetString330()) || HasArgument(args, StringTable.GetString331()))
            {
                return true;
            }

            try
            {
                return string.Equals(System.IO.Path.GetFileName(Application.ExecutablePath), StringTable.GetString206(),
                    StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        public static int RunUninstall(string[] args)
        {
            string installDir = FindInstallDirectory(args);
            string exePath = System.IO.Path.GetFullPath(Application.ExecutablePath);

            // When the executable lies in or below installDir, it copies itself to the temp folder
            // and starts that copy with installDir in its arguments, then returns 0 at once. This
            // is because a running executable inside the folder cannot be deleted. The relaunch is
            // skipped when the directory argument is already present.
            if ((exePath.StartsWith(installDir + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) ||
                 string.Equals(System.IO.Path.GetDirectoryName(exePath), installDir, StringComparison.OrdinalIgnoreCase)) &&
                !HasArgument(args, StringTable.GetString331()))
            {
                string tempExe = System.IO.Path.Combine(System.IO.Path.GetTempPath(),
                    StringTable.GetString332() + Guid.NewGuid().ToString(StringTable.GetString182()) + StringTable.GetString333());
                // The GUID in the file name makes each temp copy unique. Overwrite is enabled
                // anyway.
                System.IO.File.Copy(exePath, tempExe, true);
                string arguments = StringTable.GetString334() + installDir + StringTable.GetString233();
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(tempExe, arguments)
                    {UseShellExecute = true, Verb = StringTable.GetString335()});
                return 0;
            }

            // Running processes are checked before the prompt and again after Yes, because a
            // program may be started while the dialog is open. Both checks return 1 when something
            // is running.
            if (FindRunningProcesses(installDir, out string running))
            {
                MessageBox.Show(Localizer.Format(StringTable.GetString67(), new object[] { running }), StringTable.GetString3(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 1;
            }

            // The second button (No) is the default, so pressing Enter does not confirm removal.
            DialogResult answer = MessageBox.Show(Localizer.Translate(StringTable.GetString63()), StringTable.GetString3(), MessageBoxButtons.YesNo,
                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (answer != DialogResult.Yes) return 0;

            if (FindRunningProcesses(installDir, out running))
            {
                MessageBox.Show(Localizer.Format(StringTable.GetString67(), new object[] { running }), StringTable.GetString3(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 1;
            }

            // Any exception from RemoveInstallFiles reports failure and returns 1. This includes
            // the IOException thrown when the directory survives.
            try
            {
                RemoveInstallFiles(installDir);
                MessageBox.Show(Localizer.Translate(StringTable.GetString65()), StringTable.GetString3(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 0;
            }
            catch (Exception)
            {
                MessageBox.Show(Localizer.Translate(StringTable.GetString69()), StringTable.GetString3(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return 1;
            }
        }

        public static void RemoveInstallFiles(string installDir)
        {
            // The steps run in order: desktop shortcuts for all users and for the current user,
            // then the Start Menu shortcut and its folder, then the install directory, then the
            // registry key. Only a surviving install directory makes this throw; every other step
            // swallows its errors.
            installDir = AppInfo.ResolveInstallPath(installDir);
            DeleteFileQuietly(System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory),
                StringTable.GetString237()));
            DeleteFileQuietly(System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory),
                StringTable.GetString237()));

            string startMenuDir = System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms),
                StringTable.GetString2());
            DeleteFileQuietly(System.IO.Path.Combine(startMenuDir, StringTable.GetString237()));
            try
            {
                // The Start Menu folder is removed only when it is empty, so other entries placed
                // there are kept.
                if (System.IO.Directory.Exists(startMenuDir) &&
                    System.IO.Directory.GetFileSystemEntries(startMenuDir).Length == 0)
                {
                    System.IO.Directory.Delete(startMenuDir);
                }
            }
            catch
            {
            }

            if (System.IO.Directory.Exists(installDir))
            {
                DeleteDirectoryRecursive(installDir);
                // DeleteDirectoryRecursive ignores per-item failures, so checking whether the
                // folder still exists is the only failure signal. Throwing here also skips the
                // registry removal below.
                if (System.IO.Directory.Exists(installDir)) throw new System.IO.IOException(installDir);
            }

            string registryKey = StringTable.GetString221();
            try
            {
                // With throwOnMissingSubKey set to false, a missing key is not an error. Any other
                // failure, such as denied access, is ignored.
                Microsoft.Win32.Registry.LocalMachine.DeleteSubKeyTree(registryKey, false);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Copies the running executable into installDir under the uninstaller name that
        /// IsUninstallRequested and FindInstallDirectory recognize. An existing file is
        /// overwritten.
        /// </summary>
        public static void CopyUninstaller(string installDir)
        {
            string source = Application.ExecutablePath;
            string target = System.IO.Path.Combine(installDir, StringTable.GetString206());
            System.IO.File.Copy(source, target, true);
        }

        /// <summary>
        /// Tries sources in order and returns the first that works. First the value after the
        /// directory argument, then the executable's own folder when it runs under the uninstaller
        /// name, then the location value in the machine registry key, then the default path. Each
        /// candidate passes through AppInfo.ResolveInstallPath.
        /// </summary>
        public static string FindInstallDirectory(string[] args)
        {
            if (args != null)
            {
                for (int i = 0; i < args.Length; i++)
                {
                    if (string.Equals(args[i], StringTable.GetString331(), StringComparison.OrdinalIgnoreCase))
                    {
                        // A missing, blank or unresolvable value stops the argument scan, and
                        // later occurrences are not tried. The next source is used instead.
                        if (i + 1 >= args.Length) break;
                        // Surrounding spaces are trimmed and then quotes, so " \"C:\\App\" "
                        // becomes C:\App.
                        string value = args[i + 1].Trim().Trim('"');
                        if (string.IsNullOrWhiteSpace(value)) break;
                        try
                        {
                            return AppInfo.ResolveInstallPath(value);
                        }
                        catch
                        {
                            break;
                        }
                    }
                }
            }

            try
            {
                string exePath = System.IO.Path.GetFullPath(Application.ExecutablePath);
                if (string.Equals(System.IO.Path.GetFileName(exePath), StringTable.GetString206(), StringComparison.OrdinalIgnoreCase))
                {
                    string exeDir = System.IO.Path.GetDirectoryName(exePath);
                    if (!string.IsNullOrEmpty(exeDir)) return AppInfo.ResolveInstallPath(exeDir);
                }
            }
            catch
            {
            }

            try
            {
                string registryKey = StringTable.GetString221();
                using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(registryKey))
                {
                    string location = key?.GetValue(StringTable.GetString228()) as string;
                    // The registry location is used only if that directory still exists. Otherwise
                    // the default path is used.
                    if (!string.IsNullOrWhiteSpace(location) && System.IO.Directory.Exists(location))
                        return AppInfo.ResolveInstallPath(location);
                }
            }
            catch
            {
            }

            return AppInfo.ResolveInstallPath(AppInfo.GetDefaultInstallPath());
        }

        private static bool FindRunningProcesses(string installDir, out string running)
        {
            // Trailing separators are trimmed so the prefix tests below add exactly one. Appending
            // the separator keeps a sibling from matching: with rootDir C:\App, a process in
            // C:\AppData is not matched, because the prefix tested is C:\App\.
            string rootDir = installDir.TrimEnd(System.IO.Path.DirectorySeparatorChar);
            string subDir = System.IO.Path.Combine(rootDir, StringTable.GetString187());
            var found = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The current process is excluded, since the temp uninstaller copy may share one of
            // the listed names.
            int currentId = System.Diagnostics.Process.GetCurrentProcess().Id;

            foreach (string name in ProcessNames)
            {
                System.Diagnostics.Process[] processes;
                try
                {
                    processes = System.Diagnostics.Process.GetProcessesByName(name);
                }
                catch
                {
                    // If a name cannot be queried, that name is skipped rather than failing the
                    // whole check.
                    continue;
                }

                foreach (System.Diagnostics.Process process in processes)
                {
                    // Each Process object is disposed once it has been inspected.
                    using (process)
                    {
                        if (process.Id == currentId) continue;
                        try
                        {
                            string fileName = process.MainModule?.FileName;
                            if (string.IsNullOrEmpty(fileName))
                            {
                                // A process whose module path cannot be read, or which throws
                                // below, is still reported by its name plus a suffix. This makes
                                // the check block uninstalling rather than miss a possible match.
                                found.Add(process.ProcessName + StringTable.GetString333());
                                continue;
                            }

                            string directory = System.IO.Path.GetDirectoryName(fileName);
                            if (directory == null) continue;
                            string fullDir = System.IO.Path.GetFullPath(directory)
                                .TrimEnd(System.IO.Path.DirectorySeparatorChar);
                            if (fullDir.StartsWith(rootDir + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) ||
                                fullDir.StartsWith(subDir + System.IO.Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase) ||
                                string.Equals(fullDir, rootDir, StringComparison.OrdinalIgnoreCase) ||
                                string.Equals(fullDir, subDir, StringComparison.OrdinalIgnoreCase))
                            {
                                found.Add(System.IO.Path.GetFileName(fileName));
                            }
                        }
                        catch
                        {
                            found.Add(process.ProcessName + StringTable.GetString333());
                        }
                    }
                }
            }

            // The HashSet drops case-insensitive duplicates, so two instances of one program
            // appear once. Names are joined with a separator from StringTable.
            if (found.Count == 0)
            {
                running = null;
                return false;
            }

            var builder = new System.Text.StringBuilder();
            foreach (string item in found)
            {
                if (builder.Length > 0) builder.Append(StringTable.GetString336());
                builder.Append(item);
            }

            running = builder.ToString();
            return true;
        }

        private static bool HasArgument(string[] args, string argument)
        {
            // Matching is exact and case-insensitive. A null array yields false.
            if (args == null) return false;
            foreach (string arg in args)
            {
                if (string.Equals(arg, argument, StringComparison.OrdinalIgnoreCase)) return true;
            }

            return false;
        }

        private static void DeleteFileQuietly(string path)
        {
            try
            {
                if (System.IO.File.Exists(path))
                {
                    // Attributes are reset to Normal first, because File.Delete fails on read-only
                    // files. Any error is ignored.
                    System.IO.File.SetAttributes(path, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(path);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Works depth-first: deletes this folder's files, recurses into each subfolder, then
        /// removes the folder itself non-recursively. A file or folder that cannot be deleted is
        /// left silently, so the caller must check afterwards whether the root still exists.
        /// </summary>
        private static void DeleteDirectoryRecursive(string directory)
        {
            foreach (string file in System.IO.Directory.GetFiles(directory))
            {
                try
                {
                    System.IO.File.SetAttributes(file, System.IO.FileAttributes.Normal);
                    System.IO.File.Delete(file);
                }
                catch
                {
                }
            }

            foreach (string subDirectory in System.IO.Directory.GetDirectories(directory))
            {
                DeleteDirectoryRecursive(subDirectory);
            }

            try
            {
                System.IO.Directory.Delete(directory, false);
            }
            catch
            {
            }
        }
    }
}
