/*
 * Runs a fixed-layout Windows Forms installer window that picks a language and an install folder,
 * checks disk space, downloads and installs a package, and then shows a completion view. After the
 * window is shown, the constructor's Shown handler fetches a manifest on a thread pool thread and
 * hands it back to the UI thread with BeginInvoke. RefreshStatus then uses it to show the space
 * check and enable or disable Install. Install passes an object array to a BackgroundWorker, whose
 * progress reports drive a smoothed transfer rate and time estimate in the footer. The installing,
 * completed and completedRoot flags decide which labels, buttons and views are active, and closing
 * the window during an install only requests cancellation.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace App.Controls
{
    internal sealed class InstallerForm : Form
    {
        /// <summary>
        /// One worker is reused for every install run. RunWorkerAsync throws while it is busy, so
        /// InstallClick checks the installing flag before starting it.
        /// </summary>
        private readonly BackgroundWorker worker = new BackgroundWorker();
        private readonly RoundedPanel header;
        private readonly Panel leftPane;
        private readonly Panel rightPane;
        private readonly TransparentLabel titleLabel;
        private readonly TransparentLabel subtitleLabel;
        private readonly RoundedBadge badge;
        private readonly TransparentLabel descriptionLabel;
        private readonly TransparentLabel featureLabel1;
        private readonly TransparentLabel featureLabel2;
        private readonly TransparentLabel featureLabel3;
        private readonly TransparentLabel featureLabel4;
        private readonly TransparentLabel footerLabel;
        /// <summary>
        /// These fields hold the state for the rate estimate. InstallClick resets them all so that
        /// a new run never inherits the previous run's average.
        /// </summary>
        private DateTime startedUtc;
        private long lastProgressBytes;
        private DateTime lastProgressUtc;
        /// <summary>
        /// An exponential moving average of download speed in bytes per second, updated only from
        /// sufficiently spaced download samples.
        /// </summary>
        private double emaBytesPerSecond;
        /// <summary>
        /// Becomes true only once the average reaches at least 1 byte per second. Until then the
        /// rate shows fixed text and no time remaining is computed.
        /// </summary>
        private bool emaStarted;
        /// <summary>
        /// The footer width used when idle and while busy. The constructor sets both to the content
        /// width.
        /// </summary>
        private int footerIdleWidth;
        private int footerBusyWidth;
        private readonly PercentBar progressBar;
        private readonly ColorButton installButton;
        private readonly ColorButton cancelButton;
        private readonly ImageThumbnail brandMark;
        private readonly ImageThumbnail wordmark;
        private readonly LinkLabel websiteLink;
        private readonly DropDownSelector languageBox;
        private readonly CheckBoxControl product1CheckBox;
        private readonly CheckBoxControl product2CheckBox;
        private readonly TransparentLabel folderCaption;
        private readonly TransparentLabel pathBox;
        private readonly ColorButton selectFolderButton;
        private readonly TransparentLabel diskSpaceLabel;
        private readonly CheckIndicator successMark;
        /// <summary>
        /// Stays null until the background fetch succeeds. While it is null, RefreshStatus shows a
        /// loading message and InstallClick skips the disk-space check.
        /// </summary>
        private ManifestDocument manifest;
        private readonly TransparentLabel completionTitle;
        private readonly TransparentLabel completionPath;
        private readonly ColorButton doneButton;
        private bool installing;
        private bool completed;
        private bool initializing;
        /// <summary>
        /// Holds the folder returned by InstallPackage after a successful run. LaunchInstalled
        /// prefers it over installRoot.
        /// </summary>
        private string completedRoot;
        /// <summary>
        /// Starts true so the Install button is not disabled before the manifest has been loaded
        /// and checked.
        /// </summary>
        private bool hasEnoughSpace = true;
        private string installRoot = AppInfo.GetDefaultInstallPath();

        public InstallerForm()
        {
            using (Stream iconStream = typeof(InstallerForm).Assembly.GetManifestResourceStream(StringTable.GetString282()))
            {
                if (iconStream != null) Icon = new Icon(iconStream);
            }
            AutoScaleMode = AutoScaleMode.Dpi;
            ClientSize = new Size(1040, 620);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            MinimizeBox = true;
            StartPosition = FormStartPosition.CenterScreen;
            Font = ThemeHelper.CreateFont(10f, FontStyle.Regular);
            BackColor = ThemeHelper.WindowBack;
            ForeColor = ThemeHelper.TextPrimary;
            DoubleBuffered = true;

            // With the 1040 px client width, contentWidth is 1040 - 72 = 968.
            int margin = 36;
            int contentWidth = ClientSize.Width - margin * 2;
            brandMark = new ImageThumbnail { Location = new Point(margin, 20), Size = new Size(260, 52) };
            brandMark.Picture = LoadImage(StringTable.GetString283());
            Controls.Add(brandMark);
            wordmark = new ImageThumbnail { Location = new Point(316, 22), Size = new Size(180, 48) };
            wordmark.Picture = LoadImage(StringTable.GetString284());
            Controls.Add(wordmark);
            // Right-aligned to the margin: x = 1040 - 36 - 168 = 836.
            languageBox = new DropDownSelector { Location = new Point(ClientSize.Width - margin - 168, 28), Size = new Size(168, 34) };
            languageBox.SetItems(Localizer.GetAvailableEntries());
            // The handler is attached before ApplyLanguage selects an item. The initializing flag
            // keeps that programmatic selection from being treated as a user change.
            languageBox.SelectionChanged += LocalizationChanged;
            Controls.Add(languageBox);

            // Spans y 88 to 548, which leaves room for the 6 px progress bar at 560 and the 36 px
            // footer at 572 inside the 620 px client height.
            header = new RoundedPanel(ThemeHelper.PanelBack, ThemeHelper.BorderColor, 10) { Location = new Point(margin, 88), Size = new Size(contentWidth, 460) };
            Controls.Add(header);

            // The left pane is 560 px wide, leaving 968 - 560 = 408 px for the right pane.
            int outerPane = 560;
            leftPane = new Panel { Location = new Point(0, 0), Size = new Size(outerPane, header.Height), BackColor = Color.Transparent };
            header.Controls.Add(leftPane);
            rightPane = new Panel { Location = new Point(outerPane, 0), Size = new Size(header.Width - outerPane, header.Height), BackColor = ThemeHelper.ControlBack };
            header.Controls.Add(rightPane);
            // A 1 px line at x 559, inset 24 px at the top and bottom (height 412). BringToFront
            // keeps it drawn above both panes.
            Panel divider = new Panel { Location = new Point(outerPane - 1, 24), Size = new Size(1, header.Height - 48), BackColor = ThemeHelper.BorderColor };
            header.Controls.Add(divider);
            divider.BringToFront();

            int leftX = 28;
            // Leaves 28 px on each side, giving 504 px.
            int leftWidth = outerPane - 56;
            int y = 28;
            titleLabel = WireLabel(leftPane, leftX, y, 320, 40, 20f, FontStyle.Bold, ThemeHelper.TextPrimary);
            // Starts right-aligned at x = 28 + 504 - 132 = 400. LayoutTitle recomputes this
            // position whenever the text changes.
            badge = new RoundedBadge { Location = new Point(leftX + leftWidth - 132, y + 6), Size = new Size(132, 28) };
            leftPane.Controls.Add(badge);
            y += 48;
            subtitleLabel = WireLabel(leftPane, leftX, y, leftWidth, 22, 11.5f, FontStyle.Bold, ThemeHelper.NeonBright);
            y += 34;
            descriptionLabel = WireLabel(leftPane, leftX, y, leftWidth, 250, 10.5f, FontStyle.Regular, ThemeHelper.TextMuted);
            descriptionLabel.WordWrap = true;
            // Anchored 56 px above the pane bottom, at y 404.
            websiteLink = new LinkLabel
            {
                Location = new Point(leftX, leftPane.Height - 56),
                Size = new Size(leftWidth, 40),
                TextAlign = ContentAlignment.TopLeft,
                ForeColor = ThemeHelper.TextMuted,
                LinkColor = ThemeHelper.NeonBright,
                ActiveLinkColor = ThemeHelper.TextPrimary,
                VisitedLinkColor = ThemeHelper.NeonBright,
                BackColor = Color.Transparent,
                Font = ThemeHelper.CreateFont(10f, FontStyle.Regular),
                LinkBehavior = LinkBehavior.HoverUnderline,
            };
            websiteLink.LinkClicked += delegate(object sender, LinkLabelLinkClickedEventArgs e) { OpenWebsite(); };
            leftPane.Controls.Add(websiteLink);

            int rightX = 28;
            // The right pane is 408 px wide, so rows are 352 px wide. The rows below fall at y 36,
            // 78, 120, 162, 218, 236, 270, 310 and 344, with buttons at 388 ending at 428, inside
            // the 460 px pane.
            int rightWidth = rightPane.Width - 56;
            int rowY = 36;
            featureLabel1 = WireLabel(rightPane, rightX, rowY, rightWidth, 40, 10.5f, FontStyle.Regular, ThemeHelper.TextPrimary);
            featureLabel1.WordWrap = true;
            rowY += 42;
            featureLabel2 = WireLabel(rightPane, rightX, rowY, rightWidth, 40, 10.5f, FontStyle.Regular, ThemeHelper.TextPrimary);
            featureLabel2.WordWrap = true;
            rowY += 42;
            featureLabel3 = WireLabel(rightPane, rightX, rowY, rightWidth, 40, 10.5f, FontStyle.Regular, ThemeHelper.TextPrimary);
            featureLabel3.WordWrap = true;
            rowY += 42;
            featureLabel4 = WireLabel(rightPane, rightX, rowY, rightWidth, 52, 10.5f, FontStyle.Regular, ThemeHelper.TextPrimary);
            featureLabel4.WordWrap = true;
            rowY += 56;
            folderCaption = WireLabel(rightPane, rightX, rowY, rightWidth, 18, 9f, FontStyle.Bold, ThemeHelper.TextMuted);
            rowY += 18;
            // 352 - 96 - 8 = 248 px, leaving an 8 px gap before the 96 px browse button at x 284.
            pathBox = WireLabel(rightPane, rightX, rowY, rightWidth - 96 - 8, 32, 9.5f, FontStyle.Regular, ThemeHelper.TextPrimary);
            pathBox.WordWrap = true;
            pathBox.Text = installRoot;
            // This initial text is replaced by RefreshLanguageLabels, which is also where the
            // install, cancel and done buttons get their final text.
            selectFolderButton = new ColorButton(StringTable.GetString36(), ThemeHelper.PanelBack, ThemeHelper.TextPrimary)
            {
                Location = new Point(rightX + rightWidth - 96, rowY),
                Size = new Size(96, 32),
                Font = ThemeHelper.CreateFont(9.5f, FontStyle.Bold),
            };
            selectFolderButton.Click += SelectFolderClick;
            rightPane.Controls.Add(selectFolderButton);
            rowY += 34;
            diskSpaceLabel = WireLabel(rightPane, rightX, rowY, rightWidth, 36, 9.5f, FontStyle.Regular, ThemeHelper.TextMuted);
            diskSpaceLabel.WordWrap = true;
            rowY += 40;
            product1CheckBox = new CheckBoxControl { Location = new Point(rightX, rowY), Size = new Size(rightWidth, 30) };
            product1CheckBox.Checked = true;
            rightPane.Controls.Add(product1CheckBox);
            rowY += 34;
            product2CheckBox = new CheckBoxControl { Location = new Point(rightX, rowY), Size = new Size(rightWidth, 30) };
            product2CheckBox.Checked = true;
            rightPane.Controls.Add(product2CheckBox);
            rowY += 44;
            installButton = new ColorButton(StringTable.GetString36(), ThemeHelper.NeonBright, ThemeHelper.DeepBlack)
            {
                Location = new Point(rightX, rowY),
                Size = new Size(160, 40),
                Font = ThemeHelper.CreateFont(11f, FontStyle.Bold),
            };
            installButton.Click += InstallClick;
            rightPane.Controls.Add(installButton);
            // Enter starts an install. ShowCompletion later moves this role to the done button.
            AcceptButton = installButton;
            cancelButton = new ColorButton(StringTable.GetString36(), ThemeHelper.PanelBack, ThemeHelper.TextPrimary)
            {
                Location = new Point(rightX + 172, rowY),
                Size = new Size(120, 40),
                Font = ThemeHelper.CreateFont(10.5f, FontStyle.Bold),
            };
            cancelButton.Click += CancelClick;
            rightPane.Controls.Add(cancelButton);

            // Centered over the header at x = (968 - 88) / 2 = 440. It stays hidden until
            // ShowCompletion.
            successMark = new CheckIndicator { Location = new Point((header.Width - 88) / 2, 72), Size = new Size(88, 88), Visible = false };
            header.Controls.Add(successMark);

            // The completion controls live directly on the header rather than on either pane, so
            // they stay visible after ShowCompletion hides both panes.
            completionTitle = WireLabel(header, 80, 184, header.Width - 160, 40, 20f, FontStyle.Bold, ThemeHelper.TextPrimary);
            completionTitle.CenterText = true;
            completionTitle.Visible = false;
            completionPath = WireLabel(header, 120, 234, header.Width - 240, 56, 11f, FontStyle.Regular, ThemeHelper.TextMuted);
            completionPath.CenterText = true;
            completionPath.WordWrap = true;
            completionPath.Visible = false;

            // Centered at x = (968 - 280) / 2 = 344.
            doneButton = new ColorButton(StringTable.GetString36(), ThemeHelper.NeonBright, ThemeHelper.DeepBlack)
            {
                Location = new Point((header.Width - 280) / 2, 320),
                Size = new Size(280, 46),
                Font = ThemeHelper.CreateFont(11.5f, FontStyle.Bold),
                Visible = false,
            };
            doneButton.Click += DoneClick;
            header.Controls.Add(doneButton);

            progressBar = new PercentBar { Location = new Point(margin, 560), Size = new Size(contentWidth, 6), Visible = false };
            Controls.Add(progressBar);
            footerLabel = WireLabel(this, margin, 572, contentWidth, 36, 9.5f, FontStyle.Regular, ThemeHelper.TextMuted);
            footerLabel.WordWrap = true;

            footerIdleWidth = contentWidth;
            footerBusyWidth = contentWidth;
            // CancelAsync and ReportProgress throw InvalidOperationException unless these two
            // flags are set.
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += WorkerDoWork;
            worker.ProgressChanged += WorkerProgressChanged;
            worker.RunWorkerCompleted += WorkerRunWorkerCompleted;
            FormClosing += InstallerFormClosing;

            // ApplyLanguage runs first so the selector matches the current language before any
            // text is filled in. The manifest fetch waits for Shown so the window appears before
            // any network work starts.
            ApplyLanguage();
            RefreshLanguageLabels();
            Shown += InstallerFormShown;
        }

        /// <summary>
        /// Creates a themed label, adds it to the given parent and returns it, so callers can set
        /// extra properties afterwards.
        /// </summary>
        private static TransparentLabel WireLabel(Control parent, int x, int y, int width, int height, float size, FontStyle style, Color color)
        {
            TransparentLabel label = new TransparentLabel { Location = new Point(x, y), Size = new Size(width, height), Font = ThemeHelper.CreateFont(size, style) };
            label.TextColor = color;
            parent.Controls.Add(label);
            return label;
        }

        /// <summary>
        /// The finally block clears the flag even if the selection throws, so later user changes
        /// are never silently ignored.
        /// </summary>
        private void ApplyLanguage()
        {
            initializing = true;
            try { languageBox.SelectItemByCode(Localizer.CurrentLanguageCode); } finally { initializing = false; }
        }

        private void LocalizationChanged(object sender, EventArgs e)
        {
            // Skips events raised during ApplyLanguage and skips an empty selection.
            if (initializing || languageBox.SelectedItem == null) return;
            Localizer.SetLanguage(languageBox.SelectedItem.LanguageCode);
            RefreshLanguageLabels();
        }

        /// <summary>
        /// Reapplies every visible string for the current language and state. RefreshStatus and
        /// LayoutTitle run after the title and badge text are set, so the title is measured against
        /// its new text. When the install has completed, only the completion view is updated and
        /// the method returns, because the main buttons are hidden. Otherwise the button labels
        /// depend on whether an install result exists, then whether the target is already
        /// installed, then the fresh-install case. The footer is left alone while installing so
        /// progress text is not overwritten.
        /// </summary>
        private void RefreshLanguageLabels()
        {
            Text = Localizer.Translate(StringTable.GetString12());
            titleLabel.Text = Localizer.Translate(StringTable.GetString14());
            subtitleLabel.Text = Localizer.Translate(StringTable.GetString15());
            badge.Text = Localizer.Translate(StringTable.GetString41());
            descriptionLabel.Text = Localizer.Translate(StringTable.GetString16());
            featureLabel1.Text = StringTable.GetString285() + Localizer.Translate(StringTable.GetString17());
            featureLabel2.Text = StringTable.GetString285() + Localizer.Translate(StringTable.GetString18());
            featureLabel3.Text = StringTable.GetString285() + Localizer.Translate(StringTable.GetString19());
            featureLabel4.Text = StringTable.GetString285() + Localizer.Translate(StringTable.GetString20());
            folderCaption.Text = Localizer.Translate(StringTable.GetString43());
            pathBox.Text = installRoot;
            selectFolderButton.Text = Localizer.Translate(StringTable.GetString45());
            product1CheckBox.Text = Localizer.Translate(StringTable.GetString21());
            product2CheckBox.Text = Localizer.Translate(StringTable.GetString22());
            product1CheckBox.Invalidate();
            product2CheckBox.Invalidate();
            UpdateWebsiteLink();
            RefreshStatus();
            LayoutTitle();
            if (completed)
            {
                completionTitle.Text = Localizer.Translate(StringTable.GetString73());
                completionPath.Text = Localizer.Translate(StringTable.GetString75());
                doneButton.Text = Localizer.Translate(StringTable.GetString77());
                return;
            }
            if (completedRoot != null)
            {
                installButton.Text = Localizer.Translate(StringTable.GetString25());
                cancelButton.Text = Localizer.Translate(StringTable.GetString26());
                if (!installing)
                {
                    footerLabel.TextColor = ThemeHelper.TextPrimary;
                    footerLabel.Text = Localizer.Translate(StringTable.GetString34());
                }
            }
            else if (IsInstalled())
            {
                installButton.Text = Localizer.Translate(StringTable.GetString61());
                cancelButton.Text = Localizer.Translate(StringTable.GetString24());
                if (!installing)
                {
                    footerLabel.TextColor = ThemeHelper.TextPrimary;
                    footerLabel.Text = Localizer.Translate(StringTable.GetString59());
                }
            }
            else
            {
                installButton.Text = Localizer.Translate(StringTable.GetString23());
                cancelButton.Text = Localizer.Translate(StringTable.GetString24());
                if (!installing)
                {
                    footerLabel.TextColor = ThemeHelper.TextMuted;
                    footerLabel.Text = Localizer.Translate(StringTable.GetString27());
                }
            }
        }

        /// <summary>
        /// Treats the install as present when a known file exists under installRoot. Any exception,
        /// such as one from a malformed path, counts as not installed.
        /// </summary>
        private bool IsInstalled()
        {
            try
            {
                return File.Exists(Path.Combine(installRoot, StringTable.GetString202()));
            }
            catch
            {
                return false;
            }
        }

        private void SelectFolderClick(object sender, EventArgs e)
        {
            // The folder is locked while installing and after completion.
            if (installing || completed) return;
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = Localizer.Translate(StringTable.GetString47());
                dialog.ShowNewFolderButton = true;
                try
                {
                    // The dialog opens at the parent folder, because installRoot itself may not
                    // exist yet. It falls back to installRoot itself, and path errors leave the
                    // dialog at its default location.
                    string initialParent = Path.GetDirectoryName(installRoot);
                    if (!String.IsNullOrEmpty(initialParent) && Directory.Exists(initialParent)) dialog.SelectedPath = initialParent;
                    else if (Directory.Exists(installRoot)) dialog.SelectedPath = installRoot;
                }
                catch { }
                if (dialog.ShowDialog(this) != DialogResult.OK) return;
                // The chosen path goes through AppInfo.ResolveInstallFolder before use.
                installRoot = AppInfo.ResolveInstallFolder(dialog.SelectedPath);
                pathBox.Text = installRoot;
                // The disk space is rechecked for the new location. RefreshLanguageLabels then
                // re-evaluates whether that folder already holds an install, which changes the
                // button labels.
                RefreshStatus();
                RefreshLanguageLabels();
            }
        }

        private void CancelClick(object sender, EventArgs e)
        {
            // During an install this only requests cancellation. The button is disabled to prevent
            // repeated requests, and WorkerRunWorkerCompleted re-enables it when the worker stops.
            if (installing)
            {
                worker.CancelAsync();
                cancelButton.Enabled = false;
                footerLabel.Text = Localizer.Translate(StringTable.GetString32());
                return;
            }
            Close();
        }

        /// <summary>
        /// Runs on a worker thread and touches no controls. The array is unpacked in the order
        /// InstallClick builds it. The package is fetched again here, independently of the manifest
        /// field. Exceptions, including those thrown on cancellation, reach
        /// WorkerRunWorkerCompleted through e.Error. The return value of InstallPackage becomes
        /// e.Result.
        /// </summary>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            object[] input = (object[])e.Argument;
            bool includeProduct1 = (bool)input[0];
            bool includeProduct2 = (bool)input[1];
            string path = (string)input[2];
            ManifestDocument package = PackageInstaller.FetchPackage(WorkerCancellationPending);
            worker.ReportProgress(2, new InstallProgress(2, Localizer.Translate(StringTable.GetString28()), 0L, 0L));
            e.Result = PackageInstaller.InstallPackage(package, path, ReportInstallProgress, WorkerCancellationPending, includeProduct1, includeProduct2);
        }

        /// <summary>
        /// Runs on the UI thread. The bar uses the percent carried by the progress object, not
        /// e.ProgressPercentage. A report without a progress object sets the bar to 0 and keeps the
        /// current footer text.
        /// </summary>
        private void WorkerProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            progressBar.Visible = true;
            InstallProgress progress = e.UserState as InstallProgress;
            progressBar.Value = progress == null ? 0 : progress.GetPercent();
            footerLabel.TextColor = ThemeHelper.TextMuted;
            footerLabel.Text = progress == null ? footerLabel.Text : FormattedProgress(progress);
        }

        private string FormattedProgress(InstallProgress progress)
        {
            // Only these three stages go through the rate logic. Every other stage gets a fixed
            // description from DescribeStage.
            bool preparing = String.Equals(progress.GetStage(), StringTable.GetString183(), StringComparison.Ordinal);
            bool verifying = String.Equals(progress.GetStage(), StringTable.GetString184(), StringComparison.Ordinal);
            bool downloading = String.Equals(progress.GetStage(), StringTable.GetString185(), StringComparison.Ordinal);
            if (!downloading && !verifying && !preparing) return DescribeStage(progress.GetStage());
            // Before any bytes or any rate exist, the baseline is reset to zero at the current
            // time so the first download sample measures from here.
            if (preparing && progress.GetBytesDone() <= 0 && !emaStarted)
            {
                lastProgressBytes = 0;
                lastProgressUtc = DateTime.UtcNow;
                return Localizer.Translate(StringTable.GetString79());
            }
            DateTime now = DateTime.UtcNow;
            // A sample is taken only when downloading has advanced. Samples under 0.2 s apart are
            // skipped and build up into the next one, so very short intervals do not cause spikes.
            if (downloading && progress.GetBytesDone() > lastProgressBytes)
            {
                double seconds = (now - lastProgressUtc).TotalSeconds;
                long deltaBytes = progress.GetBytesDone() - lastProgressBytes;
                // More than 256 MiB in under a second is not averaged. The baseline still moves
                // forward, so the next sample measures only bytes that arrive after this one.
                bool large = seconds < 1.0 && deltaBytes > 256L * 1024L * 1024L;
                if (large || seconds >= 0.20)
                {
                    if (!large)
                    {
                        // Example: 5 MiB in 0.5 s gives 10 MiB/s, and a first sample takes that
                        // value directly. A next sample of 2 MiB/s gives 0.75 * 10 + 0.25 * 2 = 8
                        // MiB/s. If the average is still below 1, the next sample starts it over.
                        double instant = deltaBytes / Math.Max(seconds, 0.05);
                        emaBytesPerSecond = !emaStarted ? instant : emaBytesPerSecond * 0.75 + instant * 0.25;
                        emaStarted = emaBytesPerSecond >= 1.0;
                    }
                    lastProgressBytes = progress.GetBytesDone();
                    lastProgressUtc = now;
                }
            }
            else
            {
                // Without a download advance, the byte baseline never moves backwards, and the
                // clock restarts. The next download sample therefore does not include this
                // interval.
                lastProgressBytes = Math.Max(lastProgressBytes, progress.GetBytesDone());
                lastProgressUtc = now;
            }
            return FormattedProgress(progress, now);
        }

        /// <summary>
        /// Builds the footer from download text, rate, elapsed time since startedUtc and, when
        /// possible, remaining time.
        /// </summary>
        private string FormattedProgress(InstallProgress progress, DateTime now)
        {
            string rate = emaStarted ? FormatRate(emaBytesPerSecond) : StringTable.GetString286();
            TimeSpan elapsed = now - startedUtc;
            string message = Localizer.Translate(StringTable.GetString28()) + StringTable.GetString287() + rate + StringTable.GetString287() + Localizer.Translate(StringTable.GetString85()) + StringTable.GetString288() + FormatElapsed(elapsed);
            // Remaining time needs a rate above 1 KiB/s and a known total beyond the bytes done.
            // Example: 300 MiB left at 5 MiB/s gives 60 s. The estimate is capped at 48 hours.
            if (emaStarted && emaBytesPerSecond > 1024 && progress.GetBytesTotal() > progress.GetBytesDone())
            {
                double remainingSeconds = (progress.GetBytesTotal() - progress.GetBytesDone()) / emaBytesPerSecond;
                message += StringTable.GetString287() + Localizer.Translate(StringTable.GetString87()) + StringTable.GetString288() + FormatElapsed(TimeSpan.FromSeconds(Math.Min(remainingSeconds, 48.0 * 60.0 * 60.0)));
            }
            return message;
        }

        /// <summary>
        /// Picks a unit by size. Below 1024 the raw value is used. Below 1048576 it is divided by
        /// 1024, so 1536 becomes 1.5. Larger values are divided by 1048576. Each tier has its own
        /// format and suffix strings.
        /// </summary>
        private static string FormatRate(double bytesPerSecond)
        {
            if (bytesPerSecond < 1024) return bytesPerSecond.ToString(StringTable.GetString289()) + StringTable.GetString290();
            if (bytesPerSecond < 1048576) return (bytesPerSecond / 1024).ToString(StringTable.GetString291()) + StringTable.GetString292();
            return (bytesPerSecond / 1048576).ToString(StringTable.GetString291()) + StringTable.GetString293();
        }

        /// <summary>
        /// Under one second gives fixed text. Whole units are truncated. For example, 3725 s gives
        /// 1 hour with a minutes component of 2, and 125 s gives 2 minutes with a seconds component
        /// of 5.
        /// </summary>
        private static string FormatElapsed(TimeSpan elapsed)
        {
            if (elapsed.TotalSeconds < 1) return StringTable.GetString294();
            if (elapsed.TotalHours >= 1) return ((int)elapsed.TotalHours).ToString() + StringTable.GetString295() + elapsed.Minutes.ToString(StringTable.GetString296()) + StringTable.GetString297();
            if (elapsed.TotalMinutes >= 1) return ((int)elapsed.TotalMinutes).ToString() + StringTable.GetString298() + elapsed.Seconds.ToString(StringTable.GetString296()) + StringTable.GetString299();
            return ((int)elapsed.TotalSeconds).ToString() + StringTable.GetString299();
        }

        /// <summary>
        /// Keeps the title from running under the badge in long translations. With the 560 px pane,
        /// the badge's right edge is at 532 and its left edge is at 400. The title is then at most
        /// 400 - 28 - 12 = 360 px wide and at least 40 px wide.
        /// </summary>
        private void LayoutTitle()
        {
            int width = leftPane.Width - 28;
            badge.Location = new Point(width - badge.Width, titleLabel.Top + 6);
            Size labelSize = TextRenderer.MeasureText(titleLabel.Text, titleLabel.Font, new Size(width - badge.Width - titleLabel.Left - 12, 40), TextFormatFlags.NoPrefix | TextFormatFlags.SingleLine | TextFormatFlags.NoPadding);
            titleLabel.Width = Math.Max(40, Math.Min(labelSize.Width + 6, badge.Left - titleLabel.Left - 12));
        }

        /// <summary>
        /// Maps stage keys by ordinal comparison. An unrecognised stage gets the same text as the
        /// fourth stage key.
        /// </summary>
        private string DescribeStage(string stage)
        {
            if (String.Equals(stage, StringTable.GetString183(), StringComparison.Ordinal)) return Localizer.Translate(StringTable.GetString79());
            if (String.Equals(stage, StringTable.GetString184(), StringComparison.Ordinal)) return Localizer.Translate(StringTable.GetString81());
            if (String.Equals(stage, StringTable.GetString185(), StringComparison.Ordinal)) return Localizer.Translate(StringTable.GetString28());
            if (String.Equals(stage, StringTable.GetString186(), StringComparison.Ordinal)) return Localizer.Translate(StringTable.GetString29());
            if (String.Equals(stage, StringTable.GetString195(), StringComparison.Ordinal)) return Localizer.Translate(StringTable.GetString83());
            return Localizer.Translate(StringTable.GetString29());
        }

        /// <summary>
        /// Runs on a thread pool thread and never cancels the fetch. The result is assigned inside
        /// BeginInvoke, so the manifest field is only written on the UI thread. The disposal checks
        /// avoid posting to a form that has already closed. The error path swallows any failure of
        /// its own BeginInvoke.
        /// </summary>
        private void LoadManifest()
        {
            try
            {
                ManifestDocument result = PackageInstaller.FetchPackage(delegate { return false; });
                if (IsDisposed) return;
                BeginInvoke((Action)delegate
                {
                    manifest = result;
                    RefreshStatus();
                });
            }
            catch
            {
                if (IsDisposed) return;
                try { BeginInvoke(new Action(ShowManifestError)); } catch { }
            }
        }

        /// <summary>
        /// Recomputes the disk-space text and hasEnoughSpace for the current manifest and folder.
        /// It returns early when the label hasn't been created yet.
        /// </summary>
        private void RefreshStatus()
        {
            if (diskSpaceLabel == null) return;
            if (manifest == null)
            {
                diskSpaceLabel.TextColor = ThemeHelper.TextMuted;
                diskSpaceLabel.Text = Localizer.Translate(StringTable.GetString49());
                return;
            }
            long availableBytes;
            long requiredBytes;
            hasEnoughSpace = PackageInstaller.HasEnoughDiskSpace(manifest, installRoot, out availableBytes, out requiredBytes);
            // The package size goes through EnsureMinimumOne before formatting.
            string packageText = PackageInstaller.FormatByteSize(PackageInstaller.EnsureMinimumOne(manifest.TotalSize));
            string requiredText = PackageInstaller.FormatByteSize(requiredBytes);
            if (hasEnoughSpace)
            {
                diskSpaceLabel.TextColor = ThemeHelper.TextMuted;
                diskSpaceLabel.Text = Localizer.Format(StringTable.GetString53(), new object[] { packageText, requiredText });
            }
            else
            {
                diskSpaceLabel.TextColor = ThemeHelper.ErrorColor;
                diskSpaceLabel.Text = Localizer.Format(StringTable.GetString55(), new object[] { PackageInstaller.FormatByteSize(availableBytes), requiredText });
            }
            // The button state is only adjusted while idle and before any result exists. An
            // existing install keeps Install enabled even when space is short.
            if (!installing && !completed && completedRoot == null)
            {
                installButton.Enabled = hasEnoughSpace || IsInstalled();
            }
        }

        private void InstallClick(object sender, EventArgs e)
        {
            // Prevents a second RunWorkerAsync call while the worker is busy.
            if (installing) return;
            // The space check runs only once the manifest is loaded. Before that, the install
            // proceeds and the worker fetches the package itself.
            if (manifest != null)
            {
                RefreshStatus();
                if (!hasEnoughSpace && !IsInstalled())
                {
                    footerLabel.TextColor = ThemeHelper.ErrorColor;
                    footerLabel.Text = Localizer.Translate(StringTable.GetString57());
                    MessageBox.Show(this, diskSpaceLabel.Text, StringTable.GetString3(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }
            installing = true;
            installButton.Enabled = false;
            selectFolderButton.Enabled = false;
            languageBox.Enabled = false;
            product1CheckBox.Enabled = false;
            product2CheckBox.Enabled = false;
            progressBar.Visible = true;
            progressBar.Value = 0;
            // All rate fields are reset here, so elapsed time and speed measure only this run.
            startedUtc = DateTime.UtcNow;
            lastProgressUtc = startedUtc;
            lastProgressBytes = 0;
            emaBytesPerSecond = 0;
            emaStarted = false;
            websiteLink.Visible = false;
            footerLabel.Width = footerBusyWidth;
            footerLabel.TextColor = ThemeHelper.TextMuted;
            footerLabel.Text = Localizer.Translate(StringTable.GetString28());
            // The order of elements here must match the indices read in WorkerDoWork.
            worker.RunWorkerAsync(new object[] { product1CheckBox.Checked, product2CheckBox.Checked, installRoot });
        }

        /// <summary>
        /// Runs on the UI thread after the worker stops for any reason. Cancellation arrives either
        /// as e.Cancelled or as an OperationCanceledException from the installer, and both are
        /// handled the same way. e.Result is read only after the error checks, because reading it
        /// when e.Error is set throws.
        /// </summary>
        private void WorkerRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            installing = false;
            cancelButton.Enabled = true;
            installButton.Enabled = true;
            selectFolderButton.Enabled = !completed;
            languageBox.Enabled = true;
            product1CheckBox.Enabled = true;
            product2CheckBox.Enabled = true;
            websiteLink.Visible = !completed;
            footerLabel.Width = footerIdleWidth;
            if (e.Cancelled || e.Error is OperationCanceledException)
            {
                footerLabel.TextColor = ThemeHelper.TextMuted;
                footerLabel.Text = Localizer.Translate(StringTable.GetString31());
                progressBar.Visible = false;
                return;
            }
            if (e.Error != null)
            {
                footerLabel.TextColor = ThemeHelper.ErrorColor;
                footerLabel.Text = Localizer.Translate(StringTable.GetString33());
                progressBar.Visible = false;
                MessageBox.Show(this, DescribeError(e.Error), StringTable.GetString2(), MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            completedRoot = (string)e.Result;
            ShowCompletion();
        }

        /// <summary>
        /// Switches to the completion view. It hides both panes and every other header child,
        /// including the divider, then shows the four completion controls and makes the done button
        /// respond to Enter.
        /// </summary>
        private void ShowCompletion()
        {
            completed = true;
            selectFolderButton.Enabled = false;
            progressBar.Visible = false;
            footerLabel.Visible = false;
            leftPane.Visible = false;
            rightPane.Visible = false;
            foreach (Control control in header.Controls)
            {
                if (control != successMark && control != completionTitle && control != completionPath && control != doneButton)
                {
                    control.Visible = false;
                }
            }
            successMark.Visible = true;
            completionTitle.Visible = true;
            completionPath.Visible = true;
            doneButton.Visible = true;
            completionTitle.Text = Localizer.Translate(StringTable.GetString73());
            completionPath.Text = Localizer.Translate(StringTable.GetString75());
            doneButton.Text = Localizer.Translate(StringTable.GetString77());
            AcceptButton = doneButton;
            doneButton.Focus();
        }

        /// <summary>
        /// Failures to start the installed program are ignored so that the window still closes.
        /// </summary>
        private void DoneClick(object sender, EventArgs e)
        {
            try
            {
                LaunchInstalled();
            }
            catch { }
            Close();
        }

        /// <summary>
        /// While an install runs, the close is refused and cancellation is requested instead. The
        /// window stays open until the user closes it again after the worker stops.
        /// </summary>
        private void InstallerFormClosing(object sender, FormClosingEventArgs e)
        {
            if (installing)
            {
                worker.CancelAsync();
                e.Cancel = true;
                footerLabel.Text = Localizer.Translate(StringTable.GetString32());
            }
        }

        /// <summary>
        /// Walks the exception chain from the outside in. A network exception at any depth gives
        /// the network message. The first InvalidDataException ends the search with one of its own
        /// messages. Any other exception type moves on to its inner exception.
        /// </summary>
        private static string DescribeError(Exception error)
        {
            for (Exception current = error; current != null; current = current.InnerException)
            {
                if (current is DownloadException || current is WebException)
                {
                    return Localizer.Translate(StringTable.GetString35());
                }
                InvalidDataException invalid = current as InvalidDataException;
                if (invalid != null)
                {
                    string message = invalid.Message ?? StringTable.GetString36();
                    if (message.StartsWith(StringTable.GetString216(), StringComparison.OrdinalIgnoreCase))
                    {
                        // Expects three colon-separated fields, for example a prefix, then 1024,
                        // then 2048, which gives 1024 bytes available and 2048 required. A field
                        // that fails to parse stays 0.
                        string[] parts = message.Split(new char[] { ':' });
                        long availableBytes = 0L;
                        long requiredBytes = 0L;
                        if (parts.Length >= 3)
                        {
                            long.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out availableBytes);
                            long.TryParse(parts[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out requiredBytes);
                        }
                        return Localizer.Format(StringTable.GetString97(), new object[] { PackageInstaller.FormatByteSize(availableBytes), PackageInstaller.FormatByteSize(requiredBytes) });
                    }
                    if (message.IndexOf(StringTable.GetString7(), StringComparison.OrdinalIgnoreCase) >= 0 || message.IndexOf(StringTable.GetString6(), StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return Localizer.Translate(StringTable.GetString89());
                    }
                    if (message.IndexOf(StringTable.GetString256(), StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return Localizer.Translate(StringTable.GetString95());
                    }
                    // Only messages containing one of these keywords have the raw text appended to
                    // the translated message.
                    if (!String.IsNullOrWhiteSpace(message))
                    {
                        if (message.IndexOf(StringTable.GetString300(), StringComparison.OrdinalIgnoreCase) >= 0
                            || message.IndexOf(StringTable.GetString197(), StringComparison.OrdinalIgnoreCase) >= 0
                            || message.IndexOf(StringTable.GetString187(), StringComparison.OrdinalIgnoreCase) >= 0
                            || message.IndexOf(StringTable.GetString250(), StringComparison.OrdinalIgnoreCase) >= 0
                            || message.IndexOf(StringTable.GetString301(), StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            return Localizer.Translate(StringTable.GetString91()) + StringTable.GetString302() + message;
                        }
                    }
                    return Localizer.Translate(StringTable.GetString91());
                }
            }
            return Localizer.Translate(StringTable.GetString93());
        }

        /// <summary>
        /// Uses the folder returned by the install, falling back to installRoot. The working
        /// directory is set to the launcher's own folder.
        /// </summary>
        private void LaunchInstalled()
        {
            string launcher = Path.Combine(completedRoot ?? installRoot, StringTable.GetString202());
            Process.Start(new ProcessStartInfo(launcher) { WorkingDirectory = Path.GetDirectoryName(launcher), UseShellExecute = true });
        }

        /// <summary>
        /// The old link ranges are cleared first because they are character offsets into the
        /// previous text. The new link covers the first case-insensitive match of the anchor word.
        /// If a translation lacks that word, no range is added here.
        /// </summary>
        private void UpdateWebsiteLink()
        {
            string text = Localizer.Translate(StringTable.GetString71());
            websiteLink.Links.Clear();
            websiteLink.Text = text;
            int start = text.IndexOf(StringTable.GetString303(), StringComparison.OrdinalIgnoreCase);
            if (start >= 0)
            {
                websiteLink.Links.Add(start, StringTable.GetString303().Length, StringTable.GetString227());
            }
        }

        /// <summary>
        /// Failures to open the browser are ignored.
        /// </summary>
        private static void OpenWebsite()
        {
            try
            {
                Process.Start(new ProcessStartInfo(StringTable.GetString227()) { UseShellExecute = true });
            }
            catch { }
        }

        /// <summary>
        /// Returns null when the resource is missing. The decoded image is copied into a new Bitmap
        /// because an image from Image.FromStream needs its stream to stay open, and both are
        /// disposed here.
        /// </summary>
        private static Image LoadImage(string resourceName)
        {
            using (Stream stream = typeof(InstallerForm).Assembly.GetManifestResourceStream(resourceName))
            {
                if (stream == null) return null;
                using (Image image = Image.FromStream(stream)) return new Bitmap(image);
            }
        }

        /// <summary>
        /// Fills the whole background with the window color, then draws a 2 px accent strip across
        /// the top edge.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            e.Graphics.Clear(ThemeHelper.WindowBack);
            using (SolidBrush accent = new SolidBrush(ThemeHelper.NeonBright)) e.Graphics.FillRectangle(accent, new Rectangle(0, 0, Width, 2));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                worker.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs the manifest fetch off the UI thread so the window stays responsive while it loads.
        /// </summary>
        private void InstallerFormShown(object sender, EventArgs e)
        {
            ThreadPool.QueueUserWorkItem(LoadManifestInBackground);
        }

        /// <summary>
        /// Adapts LoadManifest to the WaitCallback signature. The state argument is not used.
        /// </summary>
        private void LoadManifestInBackground(object state)
        {
            LoadManifest();
        }

        /// <summary>
        /// Passed to the installer as a delegate that it polls from the worker thread. It reports
        /// the request made by CancelAsync.
        /// </summary>
        private bool WorkerCancellationPending()
        {
            return worker.CancellationPending;
        }

        /// <summary>
        /// Called on the worker thread. ReportProgress delivers the same object to
        /// WorkerProgressChanged on the UI thread.
        /// </summary>
        private void ReportInstallProgress(InstallProgress progress)
        {
            worker.ReportProgress(progress.GetPercent(), progress);
        }

        /// <summary>
        /// Runs on the UI thread. The manifest stays null, so InstallClick still skips the
        /// disk-space check.
        /// </summary>
        private void ShowManifestError()
        {
            diskSpaceLabel.TextColor = ThemeHelper.TextMuted;
            diskSpaceLabel.Text = Localizer.Translate(StringTable.GetString51());
        }
    }

    /// <summary>
    /// A progress snapshot sent from the worker thread to the UI thread. Its fields are assigned
    /// only in the constructor, so a snapshot does not change after it is reported.
    /// </summary>
    internal sealed class InstallProgress
    {
        private int percent;
        private string stage;
        private long processedBytes;
        private long totalBytes;

        public int GetPercent() { return percent; }
        public string GetStage() { return stage; }
        public long GetBytesDone() { return processedBytes; }
        public long GetBytesTotal() { return totalBytes; }

        public InstallProgress(int percent, string stage, long processedBytes, long totalBytes)
        {
            this.percent = percent;
            this.stage = stage;
            this.processedBytes = processedBytes;
            this.totalBytes = totalBytes;
        }
    }
}
