using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace App.Controls
{
    internal static class ManifestParser
    {
        public static ManifestDocument Parse(string json)
        {
            if (String.IsNullOrWhiteSpace(json))
                throw new InvalidDataException(StringTable.GetString304());

            ManifestDocument manifest = new ManifestDocument();
            manifest.Title = ReadString(json, StringTable.GetString305()) ?? StringTable.GetString306();
            manifest.Author = ReadString(json, StringTable.GetString307()) ?? StringTable.GetString189();
            manifest.Homepage = ReadString(json, StringTable.GetString308()) ?? StringTable.GetString36();
            List<ManifestSection> brands = ParseSections(json);
            if (brands.Count == 0)
            {
                List<ManifestEntry> legacy = ParseEntries(json, StringTable.GetString192());
                if (legacy.Count > 0)
                {
                    ManifestSection legacyGroup = new ManifestSection();
                    legacyGroup.Name = StringTable.GetString192();
                    legacyGroup.Description = StringTable.GetString309();
                    legacyGroup.Entries = legacy;
                    brands.Add(legacyGroup);
                }
            }

            if (brands.Count == 0)
                throw new InvalidDataException(StringTable.GetString310());

            bool hasNorviVan = false;
            bool hasRenreTor = false;
            foreach (ManifestSection group in brands)
            {
                if (String.Equals(group.Name, StringTable.GetString192(), StringComparison.OrdinalIgnoreCase)) hasNorviVan = true;
                if (String.Equals(group.Name, StringTable.GetString311(), StringComparison.OrdinalIgnoreCase)) hasRenreTor = true;
            }

            if (brands.Count > 1 && (!hasNorviVan || !hasRenreTor))
                throw new InvalidDataException(StringTable.GetString312());

            manifest.Sections = OrderSections(brands);
            return manifest;
        }

        private static List<ManifestSection> OrderSections(List<ManifestSection> groups)
        {
            List<ManifestSection> result = new List<ManifestSection>();
            ManifestSection norviVan = null;
            ManifestSection renreTor = null;
            List<ManifestSection> extra = new List<ManifestSection>();
            foreach (ManifestSection group in groups)
            {
                if (String.Equals(group.Name, StringTable.GetString192(), StringComparison.OrdinalIgnoreCase))
                    norviVan = group;
                else if (String.Equals(group.Name, StringTable.GetString311(), StringComparison.OrdinalIgnoreCase))
                    renreTor = group;
                else
                    extra.Add(group);
            }

            if (norviVan != null) result.Add(norviVan);
            if (renreTor != null) result.Add(renreTor);
            result.AddRange(extra);
            return result;
        }

        private static List<ManifestSection> ParseSections(string json)
        {
            List<ManifestSection> result = new List<ManifestSection>();
            Match brandsMatch = Regex.Match(json, StringTable.GetString313(), RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!brandsMatch.Success)
                return result;

            foreach (Match item in Regex.Matches(brandsMatch.Groups[1].Value, StringTable.GetString314(), RegexOptions.Singleline))
            {
                string brandJson = item.Value;
                string brand = ReadString(brandJson, StringTable.GetString315());
                string display = ReadString(brandJson, StringTable.GetString316()) ?? brand;
                if (String.IsNullOrEmpty(brand)) continue;
                List<ManifestEntry> files = ParseEntries(brandJson, brand);
                if (files.Count == 0) continue;
                ManifestSection group = new ManifestSection();
                group.Name = brand;
                group.Description = String.IsNullOrEmpty(display) ? brand : display;
                group.Entries = files;
                result.Add(group);
            }

            return result;
        }

        private static List<ManifestEntry> ParseEntries(string json, string brand)
        {
            List<ManifestEntry> result = new List<ManifestEntry>();
            foreach (Match item in Regex.Matches(json, StringTable.GetString317(), RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                string entryJson = item.Value;
                string path = ReadString(entryJson, StringTable.GetString318());
                string url = ReadString(entryJson, StringTable.GetString319());
                string sha256 = ReadString(entryJson, StringTable.GetString320());
                long size = ReadLong(entryJson, StringTable.GetString321());
                if (String.IsNullOrEmpty(path) || String.IsNullOrEmpty(url) || String.IsNullOrEmpty(sha256) || size < 1) continue;
                if (!IsSha256Hex(sha256)) throw new InvalidDataException(StringTable.GetString322() + path);
                if (!url.StartsWith(StringTable.GetString323(), StringComparison.OrdinalIgnoreCase)) throw new InvalidDataException(StringTable.GetString324() + path);
                ManifestEntry entry = new ManifestEntry();
                entry.Name = path;
                entry.Url = url;
                entry.Sha256 = sha256.ToLowerInvariant();
                entry.Size = size;
                entry.Category = brand;
                result.Add(entry);
            }

            return result;
        }

        private static string ReadString(string json, string key)
        {
            Match match = Regex.Match(json, StringTable.GetString233() + Regex.Escape(key) + StringTable.GetString325(), RegexOptions.IgnoreCase);
            if (!match.Success) return null;
            return Unescape(match.Groups[1].Value);
        }

        private static long ReadLong(string json, string key)
        {
            Match match = Regex.Match(json, StringTable.GetString233() + Regex.Escape(key) + StringTable.GetString326(), RegexOptions.IgnoreCase);
            if (!match.Success) return 0;
            long value;
            if (!Int64.TryParse(match.Groups[1].Value, NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) return 0;
            if (value < 0) return 0;
            return value;
        }

        private static string Unescape(string value)
        {
            StringBuilder builder = new StringBuilder(value.Length);
            for (int i = 0; i < value.Length; i++)
            {
                char current = value[i];
                if (current != '\\' || i + 1 >= value.Length)
                {
                    builder.Append(current);
                    continue;
                }

                i += 1;
                char next = value[i];
                switch (next)
                {
                    case '"': builder.Append('"'); break;
                    case '\\': builder.Append('\\'); break;
                    case '/': builder.Append('/'); break;
                    case 'n': builder.Append('\n'); break;
                    case 'r': builder.Append('\r'); break;
                    case 't': builder.Append('\t'); break;
                    default: builder.Append(next); break;
                }
            }

            return builder.ToString();
        }

        private static bool IsSha256Hex(string value)
        {
            if (value == null || value.Length != 64) return false;
            foreach (char current in value)
            {
                bool digit = current >= '0' && current <= '9';
                bool lower = current >= 'a' && current <= 'f';
                bool upper = current >= 'A' && current <= 'F';
                if (!digit && !lower && !upper) return false;
            }

            return true;
        }
    }
}
