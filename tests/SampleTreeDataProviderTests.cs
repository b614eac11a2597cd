/*
 * Checks the sample tree data with xUnit: the first test pins the two root folders and each one's
 * documents in order, and the second expects AddFolder2 to append to the very collection an
 * earlier GetSampleData call returned.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Xunit;

namespace RadTreeListViewDragAndDropSample_WPF.Tests
{
    public class SampleTreeDataProviderTests
    {
        private static string[] Descriptions(ObservableCollection<FileItem> items)
        {
            return items.Select(item => item.Description).ToArray();
        }

        [Fact]
        public void GetSampleDataGivesBothFoldersWithTheirDocuments()
        {
            ObservableCollection<FileItem> items = SampleTreeDataProvider.GetSampleData();

            Assert.Equal(new[] { "Folder1", "Folder2" }, Descriptions(items));
            Assert.Equal(new[] { "Document4", "Document5", "Document6" }, Descriptions(items[0].SubItems));
            Assert.Equal(new[] { "Document1", "Document2", "Document3" }, Descriptions(items[1].SubItems));
        }

        [Fact]
        public void AddFolder2AddsTheSameFolderAgainToTheBoundRoot()
        {
            ObservableCollection<FileItem> items = SampleTreeDataProvider.GetSampleData();

            SampleTreeDataProvider.AddFolder2();

            Assert.Equal(new[] { "Folder1", "Folder2", "Folder2" }, Descriptions(items));
            // Same compares references, so the appended entry must be the existing second folder
            // object itself, not a copy.
            Assert.Same(items[1], items[2]);
        }
    }
}
