// A plain stand-in for the vendor's drag-and-drop types, written from what src/ calls.
using System;
using System.Windows;

namespace Telerik.Windows.Controls.DragDrop
{
    public static class RadDragAndDropManager
    {
        public static readonly RoutedEvent DropQueryEvent = EventManager.RegisterRoutedEvent("DropQuery", RoutingStrategy.Bubble, typeof(EventHandler<DragDropQueryEventArgs>), typeof(RadDragAndDropManager));
        public static readonly RoutedEvent DropInfoEvent = EventManager.RegisterRoutedEvent("DropInfo", RoutingStrategy.Bubble, typeof(EventHandler<DragDropEventArgs>), typeof(RadDragAndDropManager));
    }

    /// <summary>
    /// This stub's DragStatus has only DropPossible and DropComplete, while the library's enum also
    /// has query, in-progress, impossible and cancel states.
    /// </summary>
    public enum DragStatus
    {
        DropPossible,
        DropComplete
    }

    public class DragDropOptions
    {
        public object DragCue { get; set; }

        public DragStatus Status { get; set; }

        public object Payload { get; set; }

        public FrameworkElement Destination { get; set; }
    }

    public class DragDropEventArgs : RoutedEventArgs
    {
        public DragDropEventArgs(RoutedEvent routedEvent, DragDropOptions options)
            : base(routedEvent)
        {
            this.Options = options;
        }

        public DragDropOptions Options { get; }
    }

    public class DragDropQueryEventArgs : DragDropEventArgs
    {
        public DragDropQueryEventArgs(RoutedEvent routedEvent, DragDropOptions options)
            : base(routedEvent, options)
        {
        }
    }
}
