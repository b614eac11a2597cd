/*
 * Shows a tree of folders and documents in a Telerik tree list and lets the user move items by
 * drag and drop. The window fills its DataContext from SampleTreeDataProvider and listens for drop
 * events on the tree. When a drop completes on a row, the handler takes the dragged FileItem, the
 * row's item and the drop position, and passes them to MoveItem. MoveItem relies on
 * GetParentCollection to find which collection holds an item anywhere in the hierarchy. A button
 * appends the provider's stored folder to the same root collection, so the tree updates through
 * ObservableCollection notifications.
 */
using System;
using System.Linq;
using System.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.TreeListView;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.GridView;

namespace RadTreeListViewDragAndDropSample_WPF
{
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            this.InitializeComponent();
            this.DataContext = SampleTreeDataProvider.GetSampleData();
            this.treeView.DataLoaded += this.OnTreeViewDataLoaded;
            // These are routed-event handlers added on the tree itself, so drop events raised from
            // its rows bubble up to them.
            this.treeView.AddHandler(Telerik.Windows.Controls.DragDrop.RadDragAndDropManager.DropInfoEvent, new EventHandler<DragDropEventArgs>(this.treeList_OnDropInfo));
            this.treeView.AddHandler(Telerik.Windows.Controls.DragDrop.RadDragAndDropManager.DropQueryEvent, new EventHandler<DragDropQueryEventArgs>(this.treeList_OnDropQuery));
        }

        void OnTreeViewDataLoaded(object sender, EventArgs e)
        {
            // The handler unsubscribes itself first, so every node is expanded only after the
            // first data load and never on later reloads.
            this.treeView.DataLoaded -= this.OnTreeViewDataLoaded;
            this.treeView.ExpandAllHierarchyItems();
        }

        void treeList_OnDropQuery(object sender, Telerik.Windows.Controls.DragDrop.DragDropQueryEventArgs e)
        {
        }

        void treeList_OnDropInfo(object sender, Telerik.Windows.Controls.DragDrop.DragDropEventArgs e)
        {
            if (e.Options.DragCue is TreeListViewDragCue dragCue)
            {
                dragCue.DragTooltipContent = "hello";
            }

            // Other statuses, such as drag-over, change only the tooltip. A drop on anything other
            // than a GridViewRow is ignored.
            if (e.Options.Status == Telerik.Windows.Controls.DragDrop.DragStatus.DropComplete && e.Options.Destination is GridViewRow)
            {
                Collection<object> draggedItems = e.Options.Payload as Collection<object>;
                // Only the first item of the payload is moved, even when several items are
                // dragged.
                FileItem droppedItem = (FileItem)draggedItems[0];
                GridViewRow destinationRow = e.Options.Destination as GridViewRow;
                FileItem targetItem = destinationRow.DataContext as FileItem;
                // The row stores its Before, Inside or After position as an attached property
                // value set during the drag.
                TreeListViewDropPosition relativeDropPosition = (TreeListViewDropPosition)destinationRow.GetValue(Telerik.Windows.Controls.RadTreeListView.DropPositionProperty);
                this.MoveItem(droppedItem, targetItem, relativeDropPosition);
            }
        }

        /// <summary>
        /// Detaches the item first, then re-inserts it relative to the target, so it is never in
        /// two collections at once. Because removal happens before the target's index is read,
        /// dropping an item after a sibling that preceded it still lands it right after that
        /// sibling. An item dropped on itself or on an item below it stays where it is.
        /// </summary>
        private void MoveItem(FileItem droppedItem, FileItem targetItem, TreeListViewDropPosition relativeDropPosition)
        {
            // Searching the dropped item's own subtree finds the target when it is a descendant,
            // which would make the item its own ancestor.
            if (droppedItem == targetItem || this.GetParentCollection(droppedItem.SubItems, targetItem) != null)
            {
                return;
            }

            // This cast requires ItemsSource to be the ObservableCollection<FileItem> built by the
            // provider.
            ObservableCollection<FileItem> rootItems = (ObservableCollection<FileItem>)this.treeView.ItemsSource;
            var parentCollection = this.GetParentCollection(rootItems, droppedItem);
            parentCollection.Remove(droppedItem);
            if (relativeDropPosition == TreeListViewDropPosition.Inside)
            {
                targetItem.SubItems.Add(droppedItem);
            }
            else
            {
                if (relativeDropPosition == TreeListViewDropPosition.Before)
                {
                    var collection = this.GetParentCollection(rootItems, targetItem);
                    collection.Insert(collection.IndexOf(targetItem), droppedItem);
                }
                else if (relativeDropPosition == TreeListViewDropPosition.After)
                {
                    var collection = this.GetParentCollection(rootItems, targetItem);
                    // For example, after Document1 is removed from Folder2, Document5 sits at
                    // index 1 of Folder1, so Document1 is inserted at 2, giving Document4,
                    // Document5, Document1, Document6.
                    collection.Insert(collection.IndexOf(targetItem) + 1, droppedItem);
                }
            }
        }

        /// <summary>
        /// Runs a depth-first search that checks a whole level before descending. It returns the
        /// collection directly holding the item, or null when the item is not in this subtree.
        /// </summary>
        private ObservableCollection<FileItem> GetParentCollection(ObservableCollection<FileItem> items, FileItem item)
        {
            if (items.Contains(item))
            {
                return items;
            }

            foreach (var subItem in items)
            {
                var result = this.GetParentCollection(subItem.SubItems, item);
                if (result != null)
                    return result;
            }

            return null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SampleTreeDataProvider.AddFolder2();
        }
    }

    /// <summary>
    /// PropertyChanged is declared, but the setters assign fields without raising it. SubItems is
    /// created once in the constructor and has no setter.
    /// </summary>
    public class FileItem : INotifyPropertyChanged
    {
        ObservableCollection<FileItem> subItems;
        private string description;
        private bool isFolder;
        private DateTime lastModified;

        public FileItem(bool isFolder, string description)
        {
            this.subItems = new ObservableCollection<FileItem>();
            this.Description = description;
            this.IsFolder = isFolder;
            this.LastModified = DateTime.Now;
        }

        public string Description
        {
            get { return this.description; }
            set { this.description = value; }
        }

        public bool IsFolder
        {
            get { return this.isFolder; }
            set { this.isFolder = value; }
        }

        public ObservableCollection<FileItem> SubItems
        {
            get { return this.subItems; }
        }

        public DateTime LastModified
        {
            get { return this.lastModified; }
            set { this.lastModified = value; }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }

    public static class SampleTreeDataProvider
    {
        /// <summary>
        /// These fields keep references to the latest collection and folder returned by
        /// GetSampleData, so AddFolder2 works on the same instances the tree shows.
        /// </summary>
        private static FileItem folder2;
        private static ObservableCollection<FileItem> items;

        public static ObservableCollection<FileItem> GetSampleData()
        {
            items = new ObservableCollection<FileItem>();
            FileItem root1 = new FileItem(true, "Folder1");
            folder2 = new FileItem(true, "Folder2");

            root1.SubItems.Add(new FileItem(false, "Document4"));
            root1.SubItems.Add(new FileItem(false, "Document5"));
            root1.SubItems.Add(new FileItem(false, "Document6"));
            items.Add(root1);
            items.Add(folder2);

            folder2.SubItems.Add(new FileItem(false, "Document1"));
            folder2.SubItems.Add(new FileItem(false, "Document2"));
            folder2.SubItems.Add(new FileItem(false, "Document3"));

            return items;
        }

        /// <summary>
        /// Adds the same folder2 instance, not a new one, to the root collection. If GetSampleData
        /// has not run, items is null and this throws.
        /// </summary>
        public static void AddFolder2()
        {
            items.Add(folder2);
        }
    }
}
