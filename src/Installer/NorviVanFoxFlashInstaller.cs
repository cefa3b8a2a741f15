/*
 * Supplies install-path rules, a file downloader that checks integrity, and a per-language text
 * catalog whose selection is saved between runs. AppInfo builds the download base URL and the
 * install folder. Downloader fetches text or files over HttpWebRequest; it resumes partial files
 * and checks each finished file's SHA-256 before moving it into place, and failures arrive wrapped
 * in DownloadException. EntryCatalog builds one CatalogEntry per language from shared defaults
 * plus per-language overrides, and Localizer keeps those entries in static state.
 * Localizer.Initialize has to run before Translate or Format give localized text; until then they
 * return the key itself.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace App.Controls
{
    /// <summary>
    /// Fixed product metadata plus helpers that work out where files come from and where they are
    /// installed.
    /// </summary>
    internal static class AppInfo
    {
        public const string ProductTitle = "NorviVan FoxFlash Offline Loader";
        public const string ProductName = "FoxFlash Offline Loader";
        public const string CompanyName = "NorviVan";
        public const string WebsiteUrl = "https://norvivan.example";
        public const string Version = "1.0.0";
        public const string PackageId = "NorviVanFoxFlashOffline";
        public const string ExecutableName = "NorviVan-FoxFlash-Offline-Loader.exe";
        public const string CdnBaseUrl = "https://cdn.norvivan.example/foxflash-offline/";
        public const string CdnUrlVariable = "NORVIVAN_CDN_URL";

        /// <summary>
        /// An environment variable can redirect downloads to another base without rebuilding; the
        /// path suffix from StringTable is appended either way.
        /// </summary>
        public static string GetBaseDownloadUrl()
        {
            // A null or empty variable counts as unset, so the built-in base is used.
            string cdnBaseUrl = Environment.GetEnvironmentVariable(CdnUrlVariable);
            // Trailing slashes are trimmed before the suffix is added, so the join has a single
            // separator. A base ending in "//" loses both slashes first.
            return (string.IsNullOrEmpty(cdnBaseUrl) ? StringTable.GetString0() : cdnBaseUrl).TrimEnd('/') + StringTable.GetString1();
        }

        /// <summary>
        /// The default location is under the 32-bit Program Files folder, with two fixed folder
        /// levels taken from StringTable.
        /// </summary>
        public static string GetDefaultInstallPath()
        {
            string programFiles = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            return Path.Combine(programFiles, StringTable.GetString2(), StringTable.GetString3());
        }

        /// <summary>
        /// Turns a user-chosen path into an absolute path with no trailing separator, or returns
        /// the default path when the input is null, empty or whitespace.
        /// </summary>
        public static string ResolveInstallPath(string chosenPath)
        {
            if (string.IsNullOrWhiteSpace(chosenPath))
            {
                return GetDefaultInstallPath();
            }

            // Trimming first keeps stray spaces around the typed path out of the result; relative
            // input is resolved against the current directory.
            string fullPath = Path.GetFullPath(chosenPath.Trim());
            // Both separator kinds are stripped, so "C:\Tools\" and "C:/Tools/" both become
            // "C:\Tools".
            string normalized = fullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string root = Path.GetPathRoot(fullPath);

            // Trimming a drive root such as "C:\" leaves "C:", which is shorter than the root
            // "C:\"; in that case the root is returned so the result still names the drive's root
            // rather than a drive-relative path.
            return normalized.Length < root.Length ? root : normalized;
        }

        /// <summary>
        /// Makes sure the product folder is the last path segment. Choosing "D:\Apps" gives
        /// "D:\Apps\" plus that folder name, while a path that already ends in it is returned
        /// unchanged.
        /// </summary>
        public static string ResolveInstallFolder(string chosenPath)
        {
            string resolved = ResolveInstallPath(chosenPath);
            // The comparison ignores case, so a folder that differs only in letter case is not
            // nested a second time.
            if (string.Equals(Path.GetFileName(resolved), StringTable.GetString3(), StringComparison.OrdinalIgnoreCase))
            {
                return resolved;
            }

            return Path.Combine(resolved, StringTable.GetString3());
        }
    }

    /// <summary>
    /// HTTP helpers. DownloadFileVerified is the main entry point and builds on ComputeFileSha256,
    /// ApplyNetworkPolicies, ThrowIfCanceled and WrapNetworkException.
    /// </summary>
    internal static class Downloader
    {
        /// <summary>
        /// Changes process-wide ServicePointManager settings, so requests created after this call
        /// pick them up.
        /// </summary>
        public static void ConfigureServicePoints()
        {
            // Any exception from setting the protocol flags is swallowed, so the connection
            // settings below are still applied.
            try
            {
                ServicePointManager.SecurityProtocol =
                    SecurityProtocolType.Tls |
                    SecurityProtocolType.Tls11 |
                    SecurityProtocolType.Tls12;
            }
            catch
            {
            }

            // Turning off Expect: 100-continue stops requests from waiting for an interim server
            // reply before sending.
            ServicePointManager.Expect100Continue = false;
            // Allows at most four concurrent connections per host for service points created after
            // this call.
            ServicePointManager.DefaultConnectionLimit = 4;
        }

        /// <summary>
        /// Fetches a URL's whole body as a string. timeoutMs is used both as the response timeout
        /// and as the read/write timeout.
        /// </summary>
        public static string DownloadText(string url, int timeoutMs, Func<bool> isCancelRequested)
        {
            // Cancellation is checked only here, before the request; the read itself cannot be
            // interrupted through isCancelRequested.
            ThrowIfCanceled(isCancelRequested);

            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = StringTable.GetString4();
                request.Timeout = timeoutMs;
                request.ReadWriteTimeout = timeoutMs;
                ApplyNetworkPolicies(request);
                // Compressed responses are inflated transparently, so ReadToEnd returns plain
                // text.
                request.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;

                // The StreamReader uses its default encoding detection, not the charset from the
                // response headers.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (Stream responseStream = response.GetResponseStream())
                using (StreamReader reader = new StreamReader(responseStream))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw WrapNetworkException(ex);
            }
        }

        /// <summary>
        /// Downloads url to dest and returns dest once the file's SHA-256 matches expectedSha.
        /// onProgress receives (done, total, hashing): the flag is true while hashing and false
        /// while bytes are being transferred. expectedLength &lt;= 0 means the size is unknown, and
        /// length checks are then skipped.
        /// </summary>
        public static string DownloadFileVerified(string url, string dest, long expectedLength, string expectedSha, Action<long, long, bool> onProgress, Func<bool> isCancelRequested)
        {
            ThrowIfCanceled(isCancelRequested);

            // The target directory is created up front, because both the partial file and the
            // final file are written there.
            string destinationDirectory = Path.GetDirectoryName(dest);
            if (!string.IsNullOrEmpty(destinationDirectory))
            {
                Directory.CreateDirectory(destinationDirectory);
            }

            // An existing file is kept only if both its length and its hash match, which skips the
            // network entirely. Any mismatch deletes it so a fresh copy can take its place.
            if (File.Exists(dest))
            {
                FileInfo existing = new FileInfo(dest);
                // The length check comes first, so a file of the wrong size is never hashed.
                if (existing.Length == expectedLength &&
                    string.Equals(ComputeFileSha256(dest, isCancelRequested, (processed, total) =>
                    {
                        if (onProgress != null)
                        {
                            // When the file being hashed is empty, the expected length is reported
                            // as the total so the progress total does not drop to zero.
                            onProgress(processed, total > 0 ? total : expectedLength, true);
                        }
                    }), expectedSha, StringComparison.OrdinalIgnoreCase))
                {
                    if (onProgress != null)
                    {
                        onProgress(expectedLength, expectedLength, true);
                    }
                    return dest;
                }

                File.Delete(dest);
            }

            // Bytes are written to a separate partial file next to dest, so dest itself only ever
            // appears with verified content.
            string partialPath = dest + StringTable.GetString5();
            Exception lastException = null;

            // At most eight attempts are made; each one recomputes its resume point from the
            // partial file left on disk.
            for (int attempt = 1; attempt <= 8; attempt++)
            {
                long startOffset = 0;
                // A partial file survives network errors and cancellation, so a later attempt or a
                // later call can continue from it.
                if (File.Exists(partialPath))
                {
                    FileInfo existingPartial = new FileInfo(partialPath);
                    // A partial file is resumed only if it is non-empty and still shorter than the
                    // expected size, or when the size is unknown. An empty or already full-length
                    // leftover is deleted instead.
                    if (existingPartial.Length > 0 && (expectedLength <= 0 || existingPartial.Length < expectedLength))
                    {
                        startOffset = existingPartial.Length;
                    }
                    else
                    {
                        File.Delete(partialPath);
                    }
                }

                try
                {
                    ThrowIfCanceled(isCancelRequested);

                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = StringTable.GetString4();
                    // The response timeout is 45 s. Reads and writes get 120 s, because a slow
                    // stream of a large file can legitimately stall for longer.
                    request.Timeout = 45000;
                    request.ReadWriteTimeout = 120000;

                    if (onProgress != null)
                    {
                        // Reports the starting position before the request. With no known size the
                        // total is at least 1, so an empty fresh start never reports a zero total.
                        onProgress(startOffset, expectedLength > 0 ? expectedLength : Math.Max(1L, startOffset), false);
                    }

                    ApplyNetworkPolicies(request);

                    // A Range header asks the server for the bytes from startOffset onward,
                    // matching what is already on disk.
                    if (startOffset > 0)
                    {
                        request.AddRange(startOffset);
                    }

                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // Resuming is trusted only if the server answers 206 Partial Content. Any
                        // other success status means the full body is coming, so the download
                        // restarts at offset 0.
                        bool resume = startOffset > 0 && response.StatusCode == HttpStatusCode.PartialContent;
                        if (startOffset > 0 && !resume)
                        {
                            startOffset = 0;
                        }

                        // FileMode.Create truncates the partial file when the server ignored the
                        // range, so stale bytes are not left ahead of a full body.
                        using (Stream responseStream = response.GetResponseStream())
                        using (FileStream output = new FileStream(partialPath, resume ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.None, 1 << 18, FileOptions.SequentialScan))
                        {
                            if (!resume) { startOffset = 0; }
                            // A 256 KiB buffer (1 << 18 = 262144 bytes), the same size as the
                            // FileStream buffer.
                            byte[] buffer = new byte[1 << 18];
                            long downloaded = startOffset;
                            int read;

                            while ((read = responseStream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                // Cancellation is checked before each chunk is written. The bytes
                                // already on disk stay there for a later resume.
                                ThrowIfCanceled(isCancelRequested);
                                output.Write(buffer, 0, read);
                                downloaded += read;

                                // The stream is stopped as soon as it runs past the expected size.
                                // InvalidDataException is not retried and the partial file is
                                // deleted.
                                if (expectedLength > 0 && downloaded > expectedLength)
                                {
                                    throw new InvalidDataException(StringTable.GetString6());
                                }

                                if (onProgress != null)
                                {
                                    onProgress(downloaded, expectedLength > 0 ? expectedLength : downloaded, false);
                                }
                            }

                            // Flush(true) forces the data to disk before the size check and the
                            // hash read the file back.
                            output.Flush(true);

                            // A body that ends early, for example at 900 of 1000 expected bytes,
                            // is treated as corrupt rather than resumable, because this exception
                            // bypasses the retry.
                            if (expectedLength > 0 && downloaded != expectedLength)
                            {
                                throw new InvalidDataException(StringTable.GetString6());
                            }
                        }
                    }

                    // Hashes the whole partial file, including any bytes from earlier resumed
                    // attempts. When the size is known, progress shows the transfer as complete
                    // while the hash runs.
                    string partialSha = ComputeFileSha256(partialPath, isCancelRequested, (processed, total) =>
                    {
                        if (onProgress != null)
                        {
                            onProgress(expectedLength > 0 ? expectedLength : processed, expectedLength > 0 ? expectedLength : total, true);
                        }
                    });
                    // The hash comparison ignores case, so an uppercase expected hash matches the
                    // lowercase hex from ToHexString.
                    if (!string.Equals(partialSha, expectedSha, StringComparison.OrdinalIgnoreCase))
                    {
                        try { File.Delete(partialPath); } catch { }
                        throw new InvalidDataException(StringTable.GetString7());
                    }

                    // Any dest file is removed first, because File.Move will not overwrite an
                    // existing target.
                    if (File.Exists(dest))
                    {
                        File.Delete(dest);
                    }

                    // The rename happens only after verification, so dest never holds unverified
                    // data.
                    File.Move(partialPath, dest);

                    return dest;
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    // Cancellation ends the loop at once. The partial file is kept, so a later
                    // call can resume it.
                    if (ex is OperationCanceledException)
                    {
                        throw;
                    }
                    // Size and hash failures point to bad content rather than a transient error,
                    // so the partial file is discarded and the error is raised without retrying.
                    if (ex is InvalidDataException)
                    {
                        try { if (File.Exists(partialPath)) File.Delete(partialPath); } catch { }
                        throw;
                    }
                    // On the eighth failure the loop stops sleeping and falls through to the final
                    // throw.
                    if (attempt >= 8)
                    {
                        break;
                    }

                    // The backoff grows linearly: 1.5 s after attempt 1, 3 s after attempt 2, up
                    // to 10.5 s after attempt 7, which is 42 s of waiting in all.
                    Thread.Sleep(1500 * attempt);
                }
            }

            // Only the last attempt's error is reported, wrapped in DownloadException unless it
            // already is one.
            throw WrapNetworkException(lastException);
        }

        /// <summary>
        /// Streams the file through SHA-256 and returns lowercase hex. The optional progress
        /// callback receives (bytes hashed, file length).
        /// </summary>
        public static string ComputeFileSha256(string path, Func<bool> isCancelRequested, Action<long, long> onProgress = null)
        {
            // The length is read once before hashing, so later growth of the file does not change
            // the reported total.
            long totalLength = new FileInfo(path).Length;
            long processed = 0;
            // Starting at MinValue guarantees that the first chunk triggers a report.
            DateTime lastProgressReport = DateTime.MinValue;

            // FileShare.ReadWrite lets the file be hashed even while another handle still has it
            // open for writing.
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 1 << 18, FileOptions.SequentialScan))
            using (SHA256 sha = SHA256.Create())
            {
                byte[] buffer = new byte[1 << 18];
                int read;
                while ((read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ThrowIfCanceled(isCancelRequested);
                    sha.TransformBlock(buffer, 0, read, buffer, 0);
                    processed += read;

                    DateTime now = DateTime.UtcNow;
                    // Reports at most once every 200 ms, plus a last report once processed reaches
                    // the length. An empty file never enters the loop and gets no report.
                    if (onProgress != null && ((now - lastProgressReport).TotalMilliseconds >= 200 || processed >= totalLength))
                    {
                        lastProgressReport = now;
                        onProgress(processed, totalLength);
                    }
                }

                // The empty final block completes the hash, so the Hash property is filled in.
                sha.TransformFinalBlock(new byte[0], 0, 0);
                return ToHexString(sha.Hash);
            }
        }

        /// <summary>
        /// Applies the same cache-bypass and identification settings to every request built here.
        /// </summary>
        private static void ApplyNetworkPolicies(HttpWebRequest request)
        {
            request.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
            request.UserAgent = StringTable.GetString8();
            request.Headers[HttpRequestHeader.CacheControl] = StringTable.GetString9();
            request.Headers[HttpRequestHeader.Pragma] = StringTable.GetString9();
        }

        /// <summary>
        /// Leaves an existing DownloadException as it is, so errors are never wrapped twice.
        /// </summary>
        private static Exception WrapNetworkException(Exception ex)
        {
            if (ex is DownloadException)
            {
                return ex;
            }

            return new DownloadException(ex);
        }

        /// <summary>
        /// A null delegate means cancellation is never requested.
        /// </summary>
        private static void ThrowIfCanceled(Func<bool> isCancelRequested)
        {
            if (isCancelRequested != null && isCancelRequested())
            {
                throw new OperationCanceledException(StringTable.GetString10());
            }
        }

        /// <summary>
        /// Each byte becomes two lowercase hex digits, high nibble first: 0xAF (175) gives 175
        /// &gt;&gt; 4 = 10 → 'a' and 175 &amp; 0x0F = 15 → 'f', so "af".
        /// </summary>
        internal static string ToHexString(byte[] data)
        {
            char[] chars = new char[data.Length * 2];
            for (int i = 0; i < data.Length; i++)
            {
                int value = data[i];
                chars[i * 2] = GetHex(value >> 4);
                chars[i * 2 + 1] = GetHex(value & 0x0F);
            }

            return new string(chars);
        }

        /// <summary>
        /// Expects a value from 0 to 15: 0–9 map to '0'–'9' and 10–15 to 'a'–'f'.
        /// </summary>
        private static char GetHex(int nibble)
        {
            return (char)(nibble < 10 ? '0' + nibble : 'a' + (nibble - 10));
        }
    }

    /// <summary>
    /// Carries a fixed message from StringTable, with the original failure kept as InnerException
    /// when the second constructor is used.
    /// </summary>
    internal sealed class DownloadException : Exception
    {
        public DownloadException()
            : base(StringTable.GetString11())
        {
        }

        public DownloadException(Exception inner)
            : base(StringTable.GetString11(), inner)
        {
        }
    }

    /// <summary>
    /// Holds the built-in language data and turns it into CatalogEntry objects.
    /// </summary>
    internal static class EntryCatalog
    {
        /// <summary>
        /// Two language versions of the same notice, with paragraphs separated by blank CRLF lines;
        /// the first uses non-breaking spaces before its colons.
        /// </summary>
        internal const string FrenchNotice =
            "Face aux difficultés rencontrées avec FoxFlash, nous avons d’abord développé ce loader pour nos clients NorviVan. La mise en place s’est montrée réalisable. En voyant d’autres loaders revendus à des prix excessifs, nous avons décidé de le rendre entièrement gratuit et public, pour contrer cette pratique.\r\n\r\nIl n’y a aucune licence et aucune limite à 5 PC\u00A0: vous pouvez l’installer et l’utiliser sur autant d’ordinateurs que vous voulez. Si quelqu’un vous a vendu ce logiciel, vous vous êtes fait arnaquer\u00A0: il est totalement gratuit.\r\n\r\nNous ne soutenons en aucun cas l’utilisation d’outils clones. FoxFlash reste un outil contrefait de l’outil officiel DFOX de DFB Technologies.";
        internal const string EnglishNotice =
            "Faced with the issues many users meet with FoxFlash, we first built this loader for NorviVan customers. The work proved practical to ship. Seeing other loaders sold at excessive prices, we chose to make ours fully free and public to counter that practice.\r\n\r\nThere is no license and no 5-PC limit: install and use it on as many computers as you want. If someone sold you this software, you were scammed: it is completely free.\r\n\r\nWe do not in any way support the use of clone tools. FoxFlash remains a counterfeit of the official DFOX tool from DFB Technologies.";

        /// <summary>
        /// Yields twelve entries lazily, one per language code. Every call passes the arguments in
        /// the order of CreateEntry's parameters, and every call passes the same value for title.
        /// </summary>
        public static IEnumerable<CatalogEntry> EnumerateEntries()
        {
            yield return CreateEntry(StringTable.GetString37(), StringTable.GetString338(), StringTable.GetString3(), StringTable.GetString339(), StringTable.GetString340(), StringTable.GetString341(), StringTable.GetString342(), StringTable.GetString343(), StringTable.GetString344(), StringTable.GetString345(), StringTable.GetString346(), StringTable.GetString347(), StringTable.GetString348(), StringTable.GetString349(), StringTable.GetString350(), StringTable.GetString351(), StringTable.GetString352(), StringTable.GetString353(), StringTable.GetString354(), StringTable.GetString355(), StringTable.GetString356(), StringTable.GetString357(), StringTable.GetString74(), StringTable.GetString358());
            yield return CreateEntry(StringTable.GetString167(), StringTable.GetString359(), StringTable.GetString3(), StringTable.GetString360(), StringTable.GetString361(), StringTable.GetString362(), StringTable.GetString363(), StringTable.GetString364(), StringTable.GetString365(), StringTable.GetString366(), StringTable.GetString367(), StringTable.GetString368(), StringTable.GetString369(), StringTable.GetString370(), StringTable.GetString371(), StringTable.GetString372(), StringTable.GetString373(), StringTable.GetString374(), StringTable.GetString375(), StringTable.GetString376(), StringTable.GetString377(), StringTable.GetString378(), StringTable.GetString154(), StringTable.GetString379());
            yield return CreateEntry(StringTable.GetString38(), StringTable.GetString380(), StringTable.GetString3(), StringTable.GetString381(), StringTable.GetString361(), StringTable.GetString382(), StringTable.GetString383(), StringTable.GetString384(), StringTable.GetString365(), StringTable.GetString385(), StringTable.GetString386(), StringTable.GetString387(), StringTable.GetString388(), StringTable.GetString389(), StringTable.GetString390(), StringTable.GetString391(), StringTable.GetString392(), StringTable.GetString393(), StringTable.GetString394(), StringTable.GetString395(), StringTable.GetString396(), StringTable.GetString397(), StringTable.GetString101(), StringTable.GetString398());
            yield return CreateEntry(StringTable.GetString39(), StringTable.GetString399(), StringTable.GetString3(), StringTable.GetString400(), StringTable.GetString361(), StringTable.GetString401(), StringTable.GetString402(), StringTable.GetString403(), StringTable.GetString365(), StringTable.GetString404(), StringTable.GetString405(), StringTable.GetString406(), StringTable.GetString407(), StringTable.GetString408(), StringTable.GetString409(), StringTable.GetString410(), StringTable.GetString411(), StringTable.GetString412(), StringTable.GetString413(), StringTable.GetString414(), StringTable.GetString415(), StringTable.GetString416(), StringTable.GetString114(), StringTable.GetString417());
            yield return CreateEntry(StringTable.GetString40(), StringTable.GetString418(), StringTable.GetString3(), StringTable.GetString419(), StringTable.GetString361(), StringTable.GetString420(), StringTable.GetString421(), StringTable.GetString422(), StringTable.GetString365(), StringTable.GetString423(), StringTable.GetString424(), StringTable.GetString425(), StringTable.GetString426(), StringTable.GetString427(), StringTable.GetString428(), StringTable.GetString429(), StringTable.GetString392(), StringTable.GetString430(), StringTable.GetString431(), StringTable.GetString432(), StringTable.GetString433(), StringTable.GetString434(), StringTable.GetString127(), StringTable.GetString435());
            yield return CreateEntry(StringTable.GetString171(), StringTable.GetString436(), StringTable.GetString3(), StringTable.GetString400(), StringTable.GetString361(), StringTable.GetString437(), StringTable.GetString438(), StringTable.GetString439(), StringTable.GetString365(), StringTable.GetString440(), StringTable.GetString441(), StringTable.GetString406(), StringTable.GetString407(), StringTable.GetString408(), StringTable.GetString442(), StringTable.GetString443(), StringTable.GetString444(), StringTable.GetString445(), StringTable.GetString446(), StringTable.GetString447(), StringTable.GetString448(), StringTable.GetString449(), StringTable.GetString450(), StringTable.GetString451());
            yield return CreateEntry(StringTable.GetString172(), StringTable.GetString452(), StringTable.GetString3(), StringTable.GetString453(), StringTable.GetString361(), StringTable.GetString454(), StringTable.GetString455(), StringTable.GetString456(), StringTable.GetString365(), StringTable.GetString457(), StringTable.GetString458(), StringTable.GetString459(), StringTable.GetString460(), StringTable.GetString461(), StringTable.GetString462(), StringTable.GetString463(), StringTable.GetString464(), StringTable.GetString465(), StringTable.GetString466(), StringTable.GetString467(), StringTable.GetString468(), StringTable.GetString469(), StringTable.GetString470(), StringTable.GetString471());
            yield return CreateEntry(StringTable.GetString173(), StringTable.GetString472(), StringTable.GetString3(), StringTable.GetString473(), StringTable.GetString361(), StringTable.GetString474(), StringTable.GetString475(), StringTable.GetString476(), StringTable.GetString365(), StringTable.GetString477(), StringTable.GetString478(), StringTable.GetString479(), StringTable.GetString480(), StringTable.GetString481(), StringTable.GetString482(), StringTable.GetString483(), StringTable.GetString484(), StringTable.GetString485(), StringTable.GetString486(), StringTable.GetString487(), StringTable.GetString488(), StringTable.GetString489(), StringTable.GetString490(), StringTable.GetString491());
            // This call and the last two pass identical text arguments, so these three entries
            // differ only in code and display name until GetOverrides, which chooses by code, is
            // applied.
            yield return CreateEntry(StringTable.GetString174(), StringTable.GetString492(), StringTable.GetString3(), StringTable.GetString360(), StringTable.GetString361(), StringTable.GetString362(), StringTable.GetString493(), StringTable.GetString494(), StringTable.GetString365(), StringTable.GetString366(), StringTable.GetString367(), StringTable.GetString368(), StringTable.GetString369(), StringTable.GetString370(), StringTable.GetString371(), StringTable.GetString372(), StringTable.GetString373(), StringTable.GetString374(), StringTable.GetString375(), StringTable.GetString495(), StringTable.GetString377(), StringTable.GetString496(), StringTable.GetString497(), StringTable.GetString379());
            yield return CreateEntry(StringTable.GetString175(), StringTable.GetString498(), StringTable.GetString3(), StringTable.GetString360(), StringTable.GetString361(), StringTable.GetString499(), StringTable.GetString500(), StringTable.GetString501(), StringTable.GetString365(), StringTable.GetString502(), StringTable.GetString503(), StringTable.GetString504(), StringTable.GetString505(), StringTable.GetString506(), StringTable.GetString507(), StringTable.GetString508(), StringTable.GetString509(), StringTable.GetString510(), StringTable.GetString511(), StringTable.GetString512(), StringTable.GetString513(), StringTable.GetString514(), StringTable.GetString515(), StringTable.GetString516());
            yield return CreateEntry(StringTable.GetString176(), StringTable.GetString517(), StringTable.GetString3(), StringTable.GetString360(), StringTable.GetString361(), StringTable.GetString362(), StringTable.GetString493(), StringTable.GetString494(), StringTable.GetString365(), StringTable.GetString366(), StringTable.GetString367(), StringTable.GetString368(), StringTable.GetString369(), StringTable.GetString370(), StringTable.GetString371(), StringTable.GetString372(), StringTable.GetString373(), StringTable.GetString374(), StringTable.GetString375(), StringTable.GetString495(), StringTable.GetString377(), StringTable.GetString496(), StringTable.GetString497(), StringTable.GetString379());
            yield return CreateEntry(StringTable.GetString177(), StringTable.GetString518(), StringTable.GetString3(), StringTable.GetString360(), StringTable.GetString361(), StringTable.GetString362(), StringTable.GetString493(), StringTable.GetString494(), StringTable.GetString365(), StringTable.GetString366(), StringTable.GetString367(), StringTable.GetString368(), StringTable.GetString369(), StringTable.GetString370(), StringTable.GetString371(), StringTable.GetString372(), StringTable.GetString373(), StringTable.GetString374(), StringTable.GetString375(), StringTable.GetString495(), StringTable.GetString377(), StringTable.GetString496(), StringTable.GetString497(), StringTable.GetString379());
        }

        /// <summary>
        /// Builds one language's text map: one fixed pair plus 23 keys filled from the parameters,
        /// then GetOverrides for that language on top. Keys that collide take the override value;
        /// new keys are added.
        /// </summary>
        private static CatalogEntry CreateEntry(string languageCode, string displayName, string title, string subtitle, string notice, string feature1, string feature2, string feature3, string feature4, string product1, string product2, string installButton, string cancelButton, string installAgainButton, string closeButton, string readyFooter, string downloadingFooter, string finishingFooter, string extractingFooter, string cancelledFooter, string cancellingFooter, string failedFooter, string doneFooter, string networkError)
        {
            // The first pair is the same for every language, and it is the only one that does not
            // come from a parameter.
            Dictionary<string, string> values = new Dictionary<string, string>
            {
                { StringTable.GetString12(), StringTable.GetString13() },
                { StringTable.GetString14(), title },
                { StringTable.GetString15(), subtitle },
                { StringTable.GetString16(), notice },
                { StringTable.GetString17(), feature1 },
                { StringTable.GetString18(), feature2 },
                { StringTable.GetString19(), feature3 },
                { StringTable.GetString20(), feature4 },
                { StringTable.GetString21(), product1 },
                { StringTable.GetString22(), product2 },
                { StringTable.GetString23(), installButton },
                { StringTable.GetString24(), cancelButton },
                { StringTable.GetString25(), installAgainButton },
                { StringTable.GetString26(), closeButton },
                { StringTable.GetString27(), readyFooter },
                { StringTable.GetString28(), downloadingFooter },
                { StringTable.GetString29(), finishingFooter },
                { StringTable.GetString30(), extractingFooter },
                { StringTable.GetString31(), cancelledFooter },
                { StringTable.GetString32(), cancellingFooter },
                { StringTable.GetString33(), failedFooter },
                { StringTable.GetString34(), doneFooter },
                { StringTable.GetString35(), networkError }
            };

            // The override loop runs after the defaults, so overrides always win.
            foreach (KeyValuePair<string, string> pair in GetOverrides(languageCode))
            {
                values[pair.Key] = pair.Value;
            }

            // Every entry gets the same folder value, whatever its language.
            return new CatalogEntry(languageCode, displayName, StringTable.GetString36(), values);
        }

        /// <summary>
        /// Returns extra or replacement texts for a language. Four codes have their own sets, and
        /// every other code, including an unknown one, gets the final set.
        /// </summary>
        private static Dictionary<string, string> GetOverrides(string languageCode)
        {
            if (languageCode == StringTable.GetString37())
            {
                return new Dictionary<string, string>
                {
                    { StringTable.GetString41(), StringTable.GetString42() },
                    { StringTable.GetString43(), StringTable.GetString44() },
                    { StringTable.GetString45(), StringTable.GetString46() },
                    { StringTable.GetString47(), StringTable.GetString48() },
                    { StringTable.GetString49(), StringTable.GetString50() },
                    { StringTable.GetString51(), StringTable.GetString52() },
                    { StringTable.GetString53(), StringTable.GetString54() },
                    { StringTable.GetString55(), StringTable.GetString56() },
                    { StringTable.GetString57(), StringTable.GetString58() },
                    { StringTable.GetString59(), StringTable.GetString60() },
                    { StringTable.GetString61(), StringTable.GetString62() },
                    { StringTable.GetString63(), StringTable.GetString64() },
                    { StringTable.GetString65(), StringTable.GetString66() },
                    { StringTable.GetString67(), StringTable.GetString68() },
                    { StringTable.GetString69(), StringTable.GetString70() },
                    { StringTable.GetString71(), StringTable.GetString72() },
                    { StringTable.GetString73(), StringTable.GetString74() },
                    { StringTable.GetString75(), StringTable.GetString76() },
                    { StringTable.GetString77(), StringTable.GetString78() },
                    { StringTable.GetString79(), StringTable.GetString80() },
                    { StringTable.GetString81(), StringTable.GetString82() },
                    { StringTable.GetString83(), StringTable.GetString84() },
                    { StringTable.GetString85(), StringTable.GetString86() },
                    { StringTable.GetString87(), StringTable.GetString88() },
                    { StringTable.GetString89(), StringTable.GetString90() },
                    { StringTable.GetString91(), StringTable.GetString92() },
                    { StringTable.GetString93(), StringTable.GetString94() },
                    { StringTable.GetString95(), StringTable.GetString96() },
                    { StringTable.GetString97(), StringTable.GetString98() }
                };
            }

            if (languageCode == StringTable.GetString38())
            {
                return new Dictionary<string, string>
                {
                    { StringTable.GetString41(), StringTable.GetString99() },
                    { StringTable.GetString43(), StringTable.GetString100() },
                    { StringTable.GetString73(), StringTable.GetString101() },
                    { StringTable.GetString75(), StringTable.GetString102() },
                    { StringTable.GetString77(), StringTable.GetString103() },
                    { StringTable.GetString83(), StringTable.GetString104() },
                    { StringTable.GetString81(), StringTable.GetString105() },
                    { StringTable.GetString85(), StringTable.GetString106() },
                    { StringTable.GetString87(), StringTable.GetString107() },
                    { StringTable.GetString89(), StringTable.GetString108() },
                    { StringTable.GetString91(), StringTable.GetString109() },
                    { StringTable.GetString93(), StringTable.GetString110() },
                    { StringTable.GetString95(), StringTable.GetString111() }
                };
            }

            if (languageCode == StringTable.GetString39())
            {
                return new Dictionary<string, string>
                {
                    { StringTable.GetString41(), StringTable.GetString112() },
                    { StringTable.GetString43(), StringTable.GetString113() },
                    { StringTable.GetString73(), StringTable.GetString114() },
                    { StringTable.GetString75(), StringTable.GetString115() },
                    { StringTable.GetString77(), StringTable.GetString116() },
                    { StringTable.GetString83(), StringTable.GetString117() },
                    { StringTable.GetString81(), StringTable.GetString118() },
                    { StringTable.GetString85(), StringTable.GetString119() },
                    { StringTable.GetString87(), StringTable.GetString120() },
                    { StringTable.GetString89(), StringTable.GetString121() },
                    { StringTable.GetString91(), StringTable.GetString122() },
                    { StringTable.GetString93(), StringTable.GetString123() },
                    { StringTable.GetString95(), StringTable.GetString124() }
                };
            }

            if (languageCode == StringTable.GetString40())
            {
                return new Dictionary<string, string>
                {
                    { StringTable.GetString41(), StringTable.GetString125() },
                    { StringTable.GetString43(), StringTable.GetString126() },
                    { StringTable.GetString73(), StringTable.GetString127() },
                    { StringTable.GetString75(), StringTable.GetString128() },
                    { StringTable.GetString77(), StringTable.GetString129() },
                    { StringTable.GetString83(), StringTable.GetString130() },
                    { StringTable.GetString81(), StringTable.GetString131() },
                    { StringTable.GetString85(), StringTable.GetString132() },
                    { StringTable.GetString87(), StringTable.GetString133() },
                    { StringTable.GetString89(), StringTable.GetString134() },
                    { StringTable.GetString91(), StringTable.GetString135() },
                    { StringTable.GetString93(), StringTable.GetString136() },
                    { StringTable.GetString95(), StringTable.GetString137() }
                };
            }

            // This last set has 29 pairs, the same keys as the first language's set, so every
            // language not matched above receives it in full.
            return new Dictionary<string, string>
            {
                { StringTable.GetString41(), StringTable.GetString138() },
                { StringTable.GetString43(), StringTable.GetString139() },
                { StringTable.GetString45(), StringTable.GetString140() },
                { StringTable.GetString47(), StringTable.GetString141() },
                { StringTable.GetString49(), StringTable.GetString142() },
                { StringTable.GetString51(), StringTable.GetString143() },
                { StringTable.GetString53(), StringTable.GetString144() },
                { StringTable.GetString55(), StringTable.GetString145() },
                { StringTable.GetString57(), StringTable.GetString146() },
                { StringTable.GetString59(), StringTable.GetString147() },
                { StringTable.GetString61(), StringTable.GetString148() },
                { StringTable.GetString63(), StringTable.GetString149() },
                { StringTable.GetString65(), StringTable.GetString150() },
                { StringTable.GetString67(), StringTable.GetString151() },
                { StringTable.GetString69(), StringTable.GetString152() },
                { StringTable.GetString71(), StringTable.GetString153() },
                { StringTable.GetString73(), StringTable.GetString154() },
                { StringTable.GetString75(), StringTable.GetString155() },
                { StringTable.GetString77(), StringTable.GetString156() },
                { StringTable.GetString79(), StringTable.GetString157() },
                { StringTable.GetString83(), StringTable.GetString158() },
                { StringTable.GetString81(), StringTable.GetString159() },
                { StringTable.GetString85(), StringTable.GetString160() },
                { StringTable.GetString87(), StringTable.GetString161() },
                { StringTable.GetString89(), StringTable.GetString162() },
                { StringTable.GetString91(), StringTable.GetString163() },
                { StringTable.GetString93(), StringTable.GetString164() },
                { StringTable.GetString95(), StringTable.GetString165() },
                { StringTable.GetString97(), StringTable.GetString166() }
            };
        }
    }

    /// <summary>
    /// An immutable language record: code, display name and folder, plus a key-to-text map.
    /// </summary>
    internal sealed class CatalogEntry
    {
        private readonly string languageCode;
        private readonly string displayName;
        private readonly string folder;
        private readonly Dictionary<string, string> values;

        public string LanguageCode
        {
            get { return languageCode; }
        }

        public string DisplayName
        {
            get { return displayName; }
        }

        public string Folder
        {
            get { return folder; }
        }

        /// <summary>
        /// The map is stored as passed in, not copied, so the caller must not change it afterwards.
        /// </summary>
        public CatalogEntry(string languageCode, string displayName, string folder, Dictionary<string, string> values)
        {
            this.languageCode = languageCode;
            this.displayName = displayName;
            // A null folder falls back to the same default that EntryCatalog always passes.
            this.folder = folder ?? StringTable.GetString36();
            this.values = values;
        }

        /// <summary>
        /// Returns null for a missing key, which lets Localizer.Translate move on to the fallback
        /// entry.
        /// </summary>
        public string Lookup(string key)
        {
            string value;
            if (!values.TryGetValue(key, out value))
            {
                return null;
            }

            return value;
        }
    }

    /// <summary>
    /// Process-wide language state: every loaded entry by code, the current entry, and a fallback
    /// entry used for missing keys. None of it is locked.
    /// </summary>
    internal static class Localizer
    {
        /// <summary>
        /// Codes are matched ignoring case, so a saved or culture code in different letter case
        /// still finds its entry.
        /// </summary>
        private static readonly Dictionary<string, CatalogEntry> entries = new Dictionary<string, CatalogEntry>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Sets the order shown to users; it lists the same codes in the same order as
        /// EnumerateEntries.
        /// </summary>
        private static readonly string[] displayOrder = new string[]
        {
            StringTable.GetString37(), StringTable.GetString167(), StringTable.GetString38(), StringTable.GetString39(),
            StringTable.GetString40(), StringTable.GetString171(), StringTable.GetString172(), StringTable.GetString173(),
            StringTable.GetString174(), StringTable.GetString175(), StringTable.GetString176(), StringTable.GetString177()
        };

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        private static CatalogEntry current;
        private static CatalogEntry fallback;

        /// <summary>
        /// Before Initialize it reports the first catalog code, without checking that an entry
        /// exists for it.
        /// </summary>
        public static string CurrentLanguageCode
        {
            get
            {
                if (current == null)
                {
                    return StringTable.GetString37();
                }

                return current.LanguageCode;
            }
        }

        /// <summary>
        /// Returns a new list in displayOrder, skipping codes that have no loaded entry, so it is
        /// empty before Initialize.
        /// </summary>
        public static IList<CatalogEntry> GetAvailableEntries()
        {
            List<CatalogEntry> result = new List<CatalogEntry>();
            foreach (string code in displayOrder)
            {
                CatalogEntry entry;
                if (entries.TryGetValue(code, out entry))
                {
                    result.Add(entry);
                }
            }

            return result;
        }

        /// <summary>
        /// Reloads all entries and chooses the current one in this order: the saved setting if it
        /// names a loaded code, then the UI culture's two-letter code, then the first catalog code.
        /// The choice is not saved here; only SetLanguage writes the file.
        /// </summary>
        public static void Initialize()
        {
            entries.Clear();
            // A later entry with the same code replaces an earlier one.
            foreach (CatalogEntry entry in EntryCatalog.EnumerateEntries())
            {
                entries[entry.LanguageCode] = entry;
            }

            // The fallback is the second catalog entry, whose code is also in displayOrder, so
            // this lookup finds it.
            fallback = entries[StringTable.GetString167()];

            // An unreadable or malformed settings file yields null and falls through to culture
            // detection.
            string saved = ReadSavedLanguage();
            if (!string.IsNullOrEmpty(saved) && entries.ContainsKey(saved))
            {
                current = entries[saved];
                return;
            }

            // For example, a culture of fr-CA gives "fr", which is used only if an entry with that
            // code is loaded.
            string uiLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            current = entries.ContainsKey(uiLanguage) ? entries[uiLanguage] : entries[StringTable.GetString37()];
        }

        /// <summary>
        /// Switches language and saves the choice. Null, empty or unknown codes are ignored
        /// silently and change nothing.
        /// </summary>
        public static void SetLanguage(string languageCode)
        {
            if (string.IsNullOrEmpty(languageCode) || !entries.ContainsKey(languageCode))
            {
                return;
            }

            current = entries[languageCode];
            SaveLanguage(languageCode);
        }

        /// <summary>
        /// Looks up the current entry first, then the fallback, and finally returns the key itself,
        /// so a missing translation shows the raw key rather than null. A null or empty key is
        /// returned as is.
        /// </summary>
        public static string Translate(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }

            string value = current != null ? current.Lookup(key) : null;
            if (value != null)
            {
                return value;
            }

            // The fallback covers keys that exist only in the fallback entry's map.
            value = fallback != null ? fallback.Lookup(key) : null;
            return value ?? key;
        }

        /// <summary>
        /// Formats with the current culture. If the text's placeholders do not match args,
        /// string.Format throws and the unformatted text is returned instead.
        /// </summary>
        public static string Format(string key, params object[] args)
        {
            string text = Translate(key);
            try
            {
                return string.Format(CultureInfo.CurrentCulture, text, args);
            }
            catch
            {
                return text;
            }
        }

        /// <summary>
        /// Builds the settings path under the user's local application data; the folder is created
        /// on every access, reads included.
        /// </summary>
        private static string SettingsFilePath
        {
            get
            {
                string directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), StringTable.GetString2(), StringTable.GetString168());
                Directory.CreateDirectory(directory);
                return Path.Combine(directory, StringTable.GetString169());
            }
        }

        /// <summary>
        /// Returns the value after the first line that starts with the prefix (case ignored),
        /// trimmed. It returns null if the file is missing, has no such line, or any I/O error
        /// occurs.
        /// </summary>
        private static string ReadSavedLanguage()
        {
            try
            {
                if (!File.Exists(SettingsFilePath))
                {
                    return null;
                }

                // Only the first matching line counts; any later ones are ignored.
                foreach (string line in File.ReadAllLines(SettingsFilePath, Encoding.UTF8))
                {
                    if (line.StartsWith(StringTable.GetString170(), StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(StringTable.GetString170().Length).Trim();
                    }
                }
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Replaces the whole file with the single prefixed line. Write failures are ignored, so
        /// the choice then lasts only for this session.
        /// </summary>
        private static void SaveLanguage(string languageCode)
        {
            try
            {
                // UTF8Encoding(false) writes no byte-order mark, so the first line starts directly
                // with the prefix that ReadSavedLanguage looks for.
                File.WriteAllText(SettingsFilePath, StringTable.GetString170() + languageCode + Environment.NewLine, new UTF8Encoding(false));
            }
            catch
            {
            }
        }
    }
}
