using System.Collections.Generic;

namespace App.Controls
{
    internal sealed class ManifestDocument
    {
        private string title;
        private string author;
        private string homepage;
        private List<ManifestSection> sections = new List<ManifestSection>();

        public string Title
        {
            get { return title; }
            set { title = value; }
        }

        public string Author
        {
            get { return author; }
            set { author = value; }
        }

        public string Homepage
        {
            get { return homepage; }
            set { homepage = value; }
        }

        public List<ManifestSection> Sections
        {
            get { return sections; }
            set { sections = value; }
        }

        public long TotalSize
        {
            get
            {
                long total = 0;
                foreach (ManifestSection group in Sections)
                    total += group.TotalSize;
                return total;
            }
        }

        public IEnumerable<ManifestEntry> AllEntries
        {
            get
            {
                foreach (ManifestSection group in Sections)
                    foreach (ManifestEntry entry in group.Entries)
                        yield return entry;
            }
        }
    }

    internal sealed class ManifestSection
    {
        private string name;
        private string description;
        private List<ManifestEntry> entries = new List<ManifestEntry>();

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        public List<ManifestEntry> Entries
        {
            get { return entries; }
            set { entries = value; }
        }

        public long TotalSize
        {
            get
            {
                long total = 0;
                foreach (ManifestEntry entry in Entries)
                    total += entry.Size;
                return total;
            }
        }
    }

    internal sealed class ManifestEntry
    {
        private string name;
        private string url;
        private string sha256;
        private long size;
        private string category;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public string Sha256
        {
            get { return sha256; }
            set { sha256 = value; }
        }

        public long Size
        {
            get { return size; }
            set { size = value; }
        }

        public string Category
        {
            get { return category; }
            set { category = value; }
        }
    }
}
