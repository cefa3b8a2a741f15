using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace App.Controls.Tests
{
    internal static class Ui
    {
        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
        }

        public static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
        }

        public static object Call(object target, string method, params object[] args)
        {
            Type type = target as Type ?? target.GetType();
            BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            return type.GetMethod(method, flags).Invoke(target is Type ? null : target, args);
        }

        public static void PumpUntil(Func<bool> done)
        {
            DateTime until = DateTime.UtcNow.AddSeconds(60);
            while (!done() && DateTime.UtcNow < until)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }

            Assert.True(done());
        }

        // Runs the action and, each time a message box opens meanwhile, reads its text (Mono's MessageBoxForm
        // keeps it in msgbox_text) and closes it.
        public static string AnswerMessageBox(Action action)
        {
            string message = null;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    Form box = Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Modal);
                    if (box == null) return;
                    message = Get<string>(box, "msgbox_text");
                    box.Close();
                };
                timer.Start();
                action();
            }

            return message;
        }

        public static IEnumerable<string> Texts(Control control)
        {
            yield return control.Text;
            foreach (Control child in control.Controls)
                foreach (string text in Texts(child))
                    yield return text;
        }
    }

    public class WindowTests : IDisposable
    {
        private static readonly string[] Keys = Enumerable.Range(12, 86)
            .Where(i => i <= 35 && i != 13 || i >= 41 && i % 2 == 1)
            .Select(i => (string)Ui.Call(typeof(StringTable), "GetString" + i)).ToArray();

        private readonly string savedLanguage = (string)Ui.Call(typeof(Localizer), "ReadSavedLanguage");

        public WindowTests()
        {
            Localizer.Initialize();
        }

        public void Dispose()
        {
            Ui.Call(typeof(Localizer), "SaveLanguage", savedLanguage);
        }

        [Fact]
        public void ShowsNoRawKeyInAnyOfTheTwelveLanguages()
        {
            IList<CatalogEntry> entries = Localizer.GetAvailableEntries();
            Assert.Equal(12, entries.Count);
            foreach (CatalogEntry entry in entries)
            {
                Localizer.SetLanguage(entry.LanguageCode);
                using (InstallerForm form = new InstallerForm())
                {
                    string[] texts = Ui.Texts(form).ToArray();
                    Assert.Empty(texts.Intersect(Keys));
                    Assert.Contains(StringTable.GetString3(), texts);
                }
            }
        }

        [Fact]
        public void ChoosingALanguageChangesTheTextsAndIsReadBackAtTheNextStart()
        {
            Localizer.SetLanguage("fr");
            using (InstallerForm form = new InstallerForm())
            {
                form.Show();
                DropDownSelector languageBox = Ui.Get<DropDownSelector>(form, "languageBox");
                CheckBoxControl product1 = Ui.Get<CheckBoxControl>(form, "product1CheckBox");
                Assert.Equal("Installer NorviVan", product1.Text);

                Ui.Call(languageBox, "ShowDropDown");
                ListBox list = Ui.Get<ListBox>(languageBox, "listBox");
                list.SelectedIndex = Localizer.GetAvailableEntries().Select(e => e.LanguageCode).ToList().IndexOf("de");
                Ui.Call(languageBox, "CommitSelection");

                Assert.Equal("NorviVan installieren", product1.Text);
            }

            Localizer.Initialize();
            Assert.Equal("de", Localizer.CurrentLanguageCode);
        }

        [Fact]
        public void AFolderChosenAtTheRootOfADriveGetsTheLoaderFolderOnThatDrive()
        {
            string root = System.IO.Path.GetPathRoot(System.IO.Path.GetTempPath());
            Assert.Equal(System.IO.Path.Combine(root, StringTable.GetString3()), AppInfo.ResolveInstallFolder(root));
        }
    }
}
