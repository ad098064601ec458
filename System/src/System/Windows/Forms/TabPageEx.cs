/*
 * A tab page that carries viewer metadata: its tab kind, its TabInfo and an optional parent page.
 * The textbook checks read TabInfo.TabName, so TabInfo must be set before they are read on any tab
 * that is not a bookshelf tab.
 */
namespace System.Windows.Forms
{
    public class TabPageEx : TabPage
    {
        public PrivoroViewerTabType TabType { get; set; }

        public global::TabControl.TabInfo TabInfo { get; set; }
        public bool IsParent
        {
            get
            {
                // A page without a TabParent counts as a top-level parent page.
                return TabParent == null;
            }
        }
        public TabPageEx TabParent { get; set; }
        public bool ShowTabCloser { get; set; } = true;

        public bool IsMainTextbook
        {
            get
            {
                // Bookshelf tabs are neither main nor reference textbooks, and their TabInfo is
                // not read. Otherwise a TabName containing "sansyo" makes the tab a reference
                // textbook, so the two properties never both hold.
                return (TabType != PrivoroViewerTabType.BookShelfTab && !TabInfo.TabName.Contains("sansyo"));
            }
        }

        public bool IsReferenceTextbook
        {
            get
            {
                return (TabType != PrivoroViewerTabType.BookShelfTab && TabInfo.TabName.Contains("sansyo"));
            }
        }
    }

    public enum PrivoroViewerTabType
    {
        [EnumExtensions.Name("bookshelf")]
        BookShelfTab = 0,
        [EnumExtensions.Name("main")]
        MainTab = 1,
        [EnumExtensions.Name("sub")]
        SubTab = 2,
    }
}
