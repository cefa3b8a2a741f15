using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace App.Controls.Tests
{
    public class ManifestParserTests
    {
        private const string Sha = "ef38a462a69d0afc0cbfe2412472c1d853a934e82a47e8c3e55910f377bbe86b";

        private static string File(string path, string url = "https://cdn.test/f", string sha = Sha)
        {
            return "{ \"path\": \"" + path + "\", \"url\": \"" + url + "\", \"sha256\": \"" + sha + "\", \"size\": 12 }";
        }

        private static string Brand(string id, params string[] files)
        {
            return "{ \"id\": \"" + id + "\", \"name\": \"" + id + " \\\"Pro\\\"\", \"files\": [" + string.Join(",", files) + "] }";
        }

        [Fact]
        public void ReadsBothBrandsNorviVanFirst()
        {
            string json = "{ \"title\": \"Loader\", \"brands\": [" + Brand("RenreTor", File("bin/RenreTor.exe")) + ", " +
                Brand("NorviVan", File("Loader.exe"), File("bin/NorviVan.exe")) + "] }";

            ManifestDocument manifest = ManifestParser.Parse(json);

            Assert.Equal("Loader", manifest.Title);
            Assert.Equal(new[] { "NorviVan", "RenreTor" }, manifest.Sections.Select(s => s.Name));
            Assert.Equal("NorviVan \"Pro\"", manifest.Sections[0].Description);
            Assert.Equal(new[] { "Loader.exe", "bin/NorviVan.exe" }, manifest.Sections[0].Entries.Select(e => e.Name));
            Assert.Equal(36, manifest.TotalSize);
        }

        [Fact]
        public void ReadsTheLegacySingleFileList()
        {
            ManifestDocument manifest = ManifestParser.Parse("{ \"files\": [" + File("Loader.exe") + "] }");

            ManifestSection section = Assert.Single(manifest.Sections);
            Assert.Equal("NorviVan", section.Name);
            Assert.Equal("Loader.exe", Assert.Single(section.Entries).Name);
            Assert.Equal(AppInfo.ProductTitle, manifest.Title);
        }

        [Theory]
        [InlineData("empty")]
        [InlineData("no files")]
        [InlineData("bad sha")]
        [InlineData("http")]
        [InlineData("one of two brands")]
        public void RefusesABadManifest(string fault)
        {
            string json;
            string message;
            switch (fault)
            {
                case "empty": json = " "; message = StringTable.GetString304(); break;
                case "no files": json = "{ \"brands\": [] }"; message = StringTable.GetString310(); break;
                case "bad sha": json = "{ \"files\": [" + File("a.exe", sha: "xyz") + "] }"; message = StringTable.GetString322() + "a.exe"; break;
                case "http": json = "{ \"files\": [" + File("a.exe", "http://cdn.test/a") + "] }"; message = StringTable.GetString324() + "a.exe"; break;
                default: json = "{ \"brands\": [" + Brand("NorviVan", File("a")) + ", " + Brand("Other", File("b")) + "] }"; message = StringTable.GetString312(); break;
            }

            Assert.Equal(message, Assert.Throws<InvalidDataException>(() => ManifestParser.Parse(json)).Message);
        }
    }
}
