using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace App.Controls.Tests
{
    // Starts the CDN stand-in (stubs/cdn.py) on a free port and points the installer at it.
    public sealed class CdnFixture : IDisposable
    {
        private readonly Process server;
        public readonly string Root = Path.Combine(Path.GetTempPath(), "cdn-" + Guid.NewGuid().ToString("N"));

        public CdnFixture()
        {
            string repo = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(repo, "stubs", "cdn.py"))) repo = Path.GetDirectoryName(repo);
            server = Process.Start(new ProcessStartInfo("python3", "stubs/cdn.py --port 0 --root \"" + Root + "\"")
                { WorkingDirectory = repo, UseShellExecute = false, RedirectStandardOutput = true });
            Environment.SetEnvironmentVariable(AppInfo.CdnUrlVariable, server.StandardOutput.ReadLine());
            Localizer.Initialize();
        }

        public void Dispose()
        {
            server.Kill();
            Directory.Delete(Root, true);
        }
    }

    public class InstallTests : IClassFixture<CdnFixture>, IDisposable
    {
        private readonly CdnFixture cdn;
        private readonly string dir = Path.Combine(Path.GetTempPath(), "install-" + Guid.NewGuid().ToString("N"));
        private readonly List<InstallProgress> reports = new List<InstallProgress>();

        public InstallTests(CdnFixture cdn)
        {
            this.cdn = cdn;
        }

        public void Dispose()
        {
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        }

        private string Install(bool norviVan, bool renreTor, Func<bool> cancel = null)
        {
            ManifestDocument manifest = PackageInstaller.FetchPackage(() => false);
            return PackageInstaller.InstallPackage(manifest, dir, reports.Add, cancel ?? (() => false), norviVan, renreTor);
        }

        private string Installed(string path)
        {
            string file = Path.Combine(dir, path);
            return File.Exists(file) ? Downloader.ComputeFileSha256(file, null) : null;
        }

        private string Served(string brand, string path)
        {
            return Downloader.ComputeFileSha256(Path.Combine(cdn.Root, "files", brand, path), null);
        }

        [Fact]
        public void WindowShowsTheSpaceLineThenInstallsBothProducts()
        {
            using (InstallerForm form = new InstallerForm())
            {
                Ui.Set(form, "installRoot", dir);
                form.Show();
                TransparentLabel spaceLine = Ui.Get<TransparentLabel>(form, "diskSpaceLabel");
                Ui.PumpUntil(() => Ui.Get<ManifestDocument>(form, "manifest") != null);
                string size = PackageInstaller.FormatByteSize(PackageInstaller.FetchPackage(() => false).TotalSize);
                Assert.Equal(Localizer.Format(StringTable.GetString53(), size, size), spaceLine.Text);

                Ui.Get<ColorButton>(form, "installButton").PerformClick();
                Ui.PumpUntil(() => Ui.Get<bool>(form, "completed"));
            }

            foreach (string path in new[] { "NorviVan-FoxFlash-Offline-Loader.exe", "bin/NorviVan.exe", "data/foxflash.pak" })
                Assert.Equal(Served("NorviVan", path), Installed(path));
            foreach (string path in new[] { "bin/RenreTor.exe", "data/renretor.pak" })
                Assert.Equal(Served("RenreTor", path), Installed(path));
        }

        [Fact]
        public void AFolderThatHoldsTheInstallIsOfferedAReinstallThatNeedsNoMoreSpace()
        {
            Install(true, true);
            using (InstallerForm form = new InstallerForm())
            {
                form.Show();
                Ui.PumpUntil(() => Ui.Get<ManifestDocument>(form, "manifest") != null);
                // What SelectFolderClick does once the user has chosen the folder.
                Ui.Set(form, "installRoot", dir);
                Ui.Call(form, "RefreshLanguageLabels");

                string size = PackageInstaller.FormatByteSize(Ui.Get<ManifestDocument>(form, "manifest").TotalSize);
                Assert.Equal(Localizer.Format(StringTable.GetString53(), size, PackageInstaller.FormatByteSize(0)), Ui.Get<TransparentLabel>(form, "diskSpaceLabel").Text);
                Assert.Equal(Localizer.Translate(StringTable.GetString59()), Ui.Get<TransparentLabel>(form, "footerLabel").Text);
                Assert.Equal(Localizer.Translate(StringTable.GetString61()), Ui.Get<ColorButton>(form, "installButton").Text);
            }
        }

        [Fact]
        public void WithTheCdnUnreachableTheWindowSaysSoAndAnInstallEndsWithTheNetworkMessage()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int closedPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string served = Environment.GetEnvironmentVariable(AppInfo.CdnUrlVariable);
            Environment.SetEnvironmentVariable(AppInfo.CdnUrlVariable, "https://localhost:" + closedPort);
            try
            {
                using (InstallerForm form = new InstallerForm())
                {
                    Ui.Set(form, "installRoot", dir);
                    form.Show();
                    TransparentLabel spaceLine = Ui.Get<TransparentLabel>(form, "diskSpaceLabel");
                    Ui.PumpUntil(() => spaceLine.Text == Localizer.Translate(StringTable.GetString51()));

                    string message = Ui.AnswerMessageBox(delegate
                    {
                        Ui.Get<ColorButton>(form, "installButton").PerformClick();
                        Ui.PumpUntil(() => !Ui.Get<bool>(form, "installing"));
                    });

                    Assert.Equal(Localizer.Translate(StringTable.GetString35()), message);
                    Assert.Equal(Localizer.Translate(StringTable.GetString33()), Ui.Get<TransparentLabel>(form, "footerLabel").Text);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable(AppInfo.CdnUrlVariable, served);
            }
        }

        [Fact]
        public void InstallsOneProductWithItsUninstallerAndRegistryEntry()
        {
            Assert.Equal(dir, Install(false, true));

            Assert.Equal(Served("RenreTor", "bin/RenreTor.exe"), Installed("bin/RenreTor.exe"));
            Assert.Null(Installed("bin/NorviVan.exe"));
            Assert.True(File.Exists(Path.Combine(dir, UninstallHelper.UninstallerFileName)));
            Assert.Equal(dir, UninstallHelper.FindInstallDirectory(new string[0]));
            Assert.Equal(PercentBar.MaxValue, reports.Last().GetPercent());
        }

        [Fact]
        public void UninstallRemovesWhatWasInstalled()
        {
            Install(true, false);

            UninstallHelper.RemoveInstallFiles(UninstallHelper.FindInstallDirectory(new string[0]));

            Assert.False(Directory.Exists(dir));
            Assert.Null(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(StringTable.GetString221()));
        }

        [Fact]
        public void InstallingAgainAfterCancellingResumesThePartialFileAndKeepsWholeOnes()
        {
            long before = 96 * 1024 + 320 * 1024;
            Assert.Throws<OperationCanceledException>(() => Install(true, false, () => reports.Any(p => p.GetBytesDone() > before + 1024 * 1024)));
            long partial = new FileInfo(Path.Combine(dir, "data/foxflash.pak" + StringTable.GetString5())).Length;
            Assert.InRange(partial, 1, 6 * 1024 * 1024 - 1);
            reports.Clear();

            Install(true, false);

            Assert.Equal(before + partial, reports.First(p => p.GetStage() == StringTable.GetString185()).GetBytesDone());
            Assert.Equal(Served("NorviVan", "data/foxflash.pak"), Installed("data/foxflash.pak"));
        }

        [Theory]
        [InlineData("corrupt")]
        [InlineData("short")]
        [InlineData("no space")]
        public void InstallStopsWithTheMessageTheErrorDialogGivesForIt(string fault)
        {
            string served = Path.Combine(cdn.Root, "files", "NorviVan", "bin", "NorviVan.exe");
            byte[] original = File.ReadAllBytes(served);
            byte[] changed = fault == "short" ? original.Take(original.Length - 1).ToArray() : original.Reverse().ToArray();
            File.WriteAllBytes(served, changed);
            try
            {
                ManifestDocument manifest = PackageInstaller.FetchPackage(() => false);
                if (fault == "no space") manifest.Sections[0].Entries[0].Size = long.MaxValue / 2;
                Exception error = Record.Exception(() => PackageInstaller.InstallPackage(manifest, dir, reports.Add, () => false, true, false));

                string expected = fault == "no space"
                    ? Localizer.Format(StringTable.GetString97(), PackageInstaller.FormatByteSize(new DriveInfo(Path.GetPathRoot(dir)).AvailableFreeSpace), PackageInstaller.FormatByteSize(manifest.Sections[0].TotalSize))
                    : Localizer.Translate(StringTable.GetString89());
                Assert.Equal(expected, Ui.Call(typeof(InstallerForm), "DescribeError", error));
            }
            finally
            {
                File.WriteAllBytes(served, original);
            }
        }
    }
}
