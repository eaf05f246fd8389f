/*
 * Checks two static helpers of MainWindow: naming a screen size as an aspect ratio, and listing a
 * folder's files that pass an extension filter.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace SetBackground.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Height comes before width; 768 by 1366 still counts as 16:9, and 1000 by 1024 matches no
        /// listed ratio and yields "0:0".
        /// </summary>
        [Theory]
        [InlineData(1080, 1920, "16:9")]
        [InlineData(1200, 1920, "16:10")]
        [InlineData(768, 1366, "16:9")]
        [InlineData(768, 1024, "4:3")]
        [InlineData(1000, 1024, "0:0")]
        public void GetAspectRatio_NamesTheRatioThePictureListFiltersOn(int height, int width, string expected)
        {
            Assert.Equal(expected, MainWindow.GetAspectRatio(height, width));
        }

        [Fact]
        public void GetFilesFrom_ListsOnlyTheFilteredPictures()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                foreach (string name in new[] { "a.jpg", "b.png", "c.txt" })
                {
                    File.WriteAllText(Path.Combine(folder, name), "");
                }

                // Extensions are passed without dots, so c.txt must be left out.
                string[] files = MainWindow.GetFilesFrom(folder, new[] { "jpg", "png" }, false);

                // Names are sorted first so the check does not depend on listing order.
                Assert.Equal(new[] { "a.jpg", "b.png" }, files.Select(Path.GetFileName).OrderBy(f => f));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
