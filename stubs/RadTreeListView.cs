// A plain stand-in for the vendor's tree-list control, written from what src/ calls: a TreeView whose rows
// show each item's plain property values, take their child rows from the first table definition's binding,
// and can be dragged with the left mouse button onto another row.
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Threading;
using Telerik.Windows.Controls.DragDrop;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.TreeListView;

[assembly: XmlnsDefinition("http://schemas.telerik.com/2008/xaml/presentation", "Telerik.Windows.Controls")]

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// The stub derives from WPF's TreeView, whereas the library's RadTreeListView is a grid-based
    /// data control with columns; here each row instead shows its item's non-collection property
    /// values, joined by spaces, in its header.
    /// </summary>
    public class RadTreeListView : TreeView
    {
        public static readonly DependencyProperty DropPositionProperty = DependencyProperty.RegisterAttached("DropPosition", typeof(TreeListViewDropPosition), typeof(RadTreeListView));

        private bool expandAll;
        private GridViewRow pressedRow;
        private Point pressedPoint;
        private DragDropOptions dragOptions;
        private Popup dragPopup;

        public RadTreeListView()
        {
            this.ChildTableDefinitions = new Collection<TreeListViewTableDefinition>();
        }

        public event EventHandler<EventArgs> DataLoaded;

        public Collection<TreeListViewTableDefinition> ChildTableDefinitions { get; }

        /// <summary>
        /// Unlike the library, which expands every hierarchy item, this stub at once expands only
        /// rows whose containers already exist; rows prepared later open because expandAll stays
        /// set.
        /// </summary>
        public void ExpandAllHierarchyItems()
        {
            this.expandAll = true;
            Expand(this);
        }

        internal void PrepareRow(GridViewRow row, object item)
        {
            var values = item.GetType().GetProperties()
                .Where(p => p.PropertyType == typeof(string) || !typeof(IEnumerable).IsAssignableFrom(p.PropertyType))
                .Select(p => p.GetValue(item, null));
            row.Header = new TextBlock { Text = string.Join("   ", values) };
            if (this.ChildTableDefinitions.Count > 0)
            {
                row.SetBinding(ItemsSourceProperty, this.ChildTableDefinitions[0].ItemsSource);
            }

            row.IsExpanded = this.expandAll;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow(this);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            this.PrepareRow((GridViewRow)element, item);
        }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            // Posted below layout's priority, so the rows exist and a handler attached after the change still runs.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => this.DataLoaded?.Invoke(this, EventArgs.Empty)));
        }

        protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonDown(e);
            this.pressedPoint = e.GetPosition(this);
            this.pressedRow = this.RowAt(this.pressedPoint);
        }

        protected override void OnPreviewMouseMove(MouseEventArgs e)
        {
            base.OnPreviewMouseMove(e);
            Point point = e.GetPosition(this);
            if (this.dragOptions == null)
            {
                Vector moved = point - this.pressedPoint;
                if (this.pressedRow == null || e.LeftButton != MouseButtonState.Pressed
                    || (Math.Abs(moved.X) < SystemParameters.MinimumHorizontalDragDistance && Math.Abs(moved.Y) < SystemParameters.MinimumVerticalDragDistance))
                {
                    return;
                }

                TreeListViewDragCue cue = new TreeListViewDragCue { Background = SystemColors.InfoBrush };
                this.dragOptions = new DragDropOptions { Payload = new Collection<object> { this.pressedRow.DataContext }, DragCue = cue };
                this.dragPopup = new Popup { Child = cue, PlacementTarget = this, Placement = PlacementMode.Relative, IsOpen = true };
                this.CaptureMouse();
            }

            this.dragPopup.HorizontalOffset = point.X + 16;
            this.dragPopup.VerticalOffset = point.Y + 16;
            // The dragged row and the rows nested in it are no destination.
            GridViewRow row = this.RowAt(point);
            this.dragOptions.Destination = row == null || row.IsDescendantOf(this.pressedRow) ? null : row;
            if (this.dragOptions.Destination != null)
            {
                FrameworkElement header = (FrameworkElement)row.Header;
                double y = e.GetPosition(header).Y / header.ActualHeight;
                row.SetValue(DropPositionProperty, y < 1.0 / 3 ? TreeListViewDropPosition.Before : y > 2.0 / 3 ? TreeListViewDropPosition.After : TreeListViewDropPosition.Inside);
                this.dragOptions.Status = DragStatus.DropPossible;
                row.RaiseEvent(new DragDropQueryEventArgs(RadDragAndDropManager.DropQueryEvent, this.dragOptions));
                row.RaiseEvent(new DragDropEventArgs(RadDragAndDropManager.DropInfoEvent, this.dragOptions));
            }
        }

        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnPreviewMouseLeftButtonUp(e);
            DragDropOptions options = this.dragOptions;
            this.dragOptions = null;
            this.pressedRow = null;
            if (options == null)
            {
                return;
            }

            if (options.Destination != null)
            {
                options.Status = DragStatus.DropComplete;
                options.Destination.RaiseEvent(new DragDropEventArgs(RadDragAndDropManager.DropInfoEvent, options));
            }

            this.dragPopup.IsOpen = false;
            this.ReleaseMouseCapture();
        }

        private static void Expand(ItemsControl parent)
        {
            for (int i = 0; i < parent.Items.Count; i++)
            {
                if (parent.ItemContainerGenerator.ContainerFromIndex(i) is GridViewRow row)
                {
                    row.IsExpanded = true;
                    Expand(row);
                }
            }
        }

        private GridViewRow RowAt(Point point)
        {
            DependencyObject element = VisualTreeHelper.HitTest(this, point)?.VisualHit;
            while (element != null && !(element is GridViewRow))
            {
                element = VisualTreeHelper.GetParent(element);
            }

            return (GridViewRow)element;
        }
    }

    public class TreeListViewTableDefinition
    {
        public BindingBase ItemsSource { get; set; }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>
    /// Here a row is a TreeViewItem that hands its child containers back to the owning tree, while
    /// the library's GridViewRow is a grid row with cells.
    /// </summary>
    public class GridViewRow : TreeViewItem
    {
        private readonly RadTreeListView tree;

        public GridViewRow(RadTreeListView tree)
        {
            this.tree = tree;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new GridViewRow(this.tree);
        }

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            base.PrepareContainerForItemOverride(element, item);
            this.tree.PrepareRow((GridViewRow)element, item);
        }
    }
}

namespace Telerik.Windows.Controls.TreeListView
{
    public enum TreeListViewDropPosition
    {
        Before,
        After,
        Inside
    }

    public class TreeListViewDragCue : Label
    {
        public object DragTooltipContent
        {
            get { return this.Content; }
            set { this.Content = value; }
        }
    }
}
