/*
 * Tests GridBuilder's file helpers. EnsureCacheFolder must return its path under local application
 * data even when it cannot create the folder there. FindFamilyTemplate must choose among candidate
 * template files by a fixed priority, or throw FileNotFoundException when none exists.
 */
using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using ImportGrids;
using Resources;
using Xunit;

namespace ImportGrids.Tests
{
    public class TemplateTests
    {
        private static string NewFolder()
        {
            // A fresh folder named by a GUID under the temp path keeps runs from sharing files,
            // and it is not deleted afterwards.
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void EnsureCacheFolderMakesTheFolderUnderLocalAppData()
        {
            var localAppData = NewFolder();
            // On Unix, .NET takes the local application data folder from XDG_DATA_HOME, and the
            // variable stays set for the rest of the process.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", localAppData);
            var expected = Path.Combine(localAppData, StringTable.GetString77(), StringTable.GetString78());

            Assert.Equal(expected, GridBuilder.EnsureCacheFolder());
            Assert.True(Directory.Exists(expected));

            // A file where the folder goes: the path still comes back, and nothing is thrown.
            localAppData = NewFolder();
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", localAppData);
            // A file with the name of the first path segment blocks creating the subfolder beneath
            // it.
            File.WriteAllText(Path.Combine(localAppData, StringTable.GetString77()), "");
            Assert.Equal(Path.Combine(localAppData, StringTable.GetString77(), StringTable.GetString78()), GridBuilder.EnsureCacheFolder());
        }

        [Fact]
        public void FindFamilyTemplateTakesNamesInOrderThenThePatternElseThrows()
        {
            var app = new Application { VersionNumber = "2025", FamilyTemplatePath = NewFolder() };
            string Find() => GridBuilder.FindFamilyTemplate(app, null, "additional");

            var ex = Assert.Throws<FileNotFoundException>(Find);
            Assert.Equal(StringTable.GetString90(), ex.Message);

            var any = Path.Combine(app.FamilyTemplatePath, StringTable.GetString89());
            File.WriteAllText(any, "");
            Assert.Equal(any, Find());

            // Each name written wins over those written before it; the blank preferred name is dropped.
            foreach (var name in new[] { StringTable.GetString72(), StringTable.GetString64(), StringTable.GetString69(), StringTable.GetString61(), "additional" })
            {
                var full = Path.Combine(app.FamilyTemplatePath, name);
                File.WriteAllText(full, "");
                // Each file written here is expected to win, so priority runs from last to first:
                // "additional", then GetString61, 69, 64 and 72, and finally the GetString89 file.
                Assert.Equal(full, Find());
            }
            // Naming the GetString89 file as the preferred name puts it ahead of "additional" and
            // every other candidate.
            Assert.Equal(any, GridBuilder.FindFamilyTemplate(app, StringTable.GetString89(), "additional"));
        }
    }
}
