namespace RadTreeListViewDragAndDropSample_WPF
{
    public partial class App : System.Windows.Application
    {
    }
}
