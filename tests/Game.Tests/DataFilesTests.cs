/*
 * Reads every file under Assets/Resources through main.getResourceFile by its path relative to
 * that folder. It checks that no file comes back blank and that each .json file parses. It also
 * checks that the generic config exists, and a loc file and a credits text for each of the six
 * language codes.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game's data files: each one reads through the game's own reader (main.getResourceFile).</summary>
    public class DataFilesTests
    {
        [Fact]
        public void EveryDataFileReadsThroughTheGamesReader()
        {
            Scene.Reset();
            var root = Path.Combine(Scene.Root, "Assets", "Resources");
            // Backslashes become '/' so the names match the form the reader is given, such as
            // loc/en.json, whatever separator the platform uses.
            var files = Directory.GetFiles(root, "*.*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(root, f).Replace('\\', '/')).ToList();
            Assert.Contains("genericConfig.json", files);
            foreach (var file in files)
            {
                var text = main.getResourceFile(file);
                Assert.False(string.IsNullOrWhiteSpace(text), file);
                if (file.EndsWith(".json")) Assert.NotNull(JSONUtils.ParseJSON(text));
            }
            var languages = new[] { "en", "es", "ru", "ch", "ge", "ko" };
            Assert.All(languages, l => Assert.Contains("loc/" + l + ".json", files));
            Assert.All(languages, l => Assert.Contains(l + "Credits.txt", files));
        }
    }
}
