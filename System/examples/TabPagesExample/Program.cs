/*
 * Builds a window with three TabPageEx pages: a bookshelf tab, a main textbook tab, and a
 * reference tab whose TabParent is the main tab. Each page shows a label with its IsParent,
 * IsMainTextbook and IsReferenceTextbook values, so the flags TabPageEx reports for each kind of
 * tab can be seen side by side.
 */
using System;
using System.Windows.Forms;
using TabControl;

namespace TabPagesExample
{
    /// <summary>
    /// A tabbed viewer's tabs: the bookshelf, a main textbook and its reference textbook.
    /// </summary>
    public class MainForm : Form
    {
        public MainForm()
        {
            Text = "Tab pages example";
            Width = 640;
            Height = 240;
            var tabs = new System.Windows.Forms.TabControl { Dock = DockStyle.Fill };
            var bookshelf = NewTab(PrivoroViewerTabType.BookShelfTab, new TabInfo { TabName = "bookshelf", BookName = "All books" }, null);
            var main = NewTab(PrivoroViewerTabType.MainTab, new TabInfo { TabName = "maths1", BookName = "Maths 1" }, null);
            // Only the reference tab gets a parent; passing the main tab object is what links the
            // two.
            var reference = NewTab(PrivoroViewerTabType.SubTab, new TabInfo { TabName = "maths1_sansyo", BookName = "Maths 1 answers" }, main);
            tabs.TabPages.AddRange(new TabPage[] { bookshelf, main, reference });
            Controls.Add(tabs);
        }

        private static TabPageEx NewTab(PrivoroViewerTabType parTabType, TabInfo parTabInfo, TabPageEx parParent)
        {
            var tab = new TabPageEx { TabType = parTabType, TabInfo = parTabInfo, TabParent = parParent };
            // The caption joins the tab type's GetName text with the book name.
            tab.Text = parTabType.GetName() + ": " + parTabInfo.BookName;
            // The label text is built after TabType, TabInfo and TabParent are set, because the
            // interpolated string reads the flags only once and is not updated later.
            tab.Controls.Add(new Label
            {
                Dock = DockStyle.Fill,
                Text = $"IsParent: {tab.IsParent}\nIsMainTextbook: {tab.IsMainTextbook}\nIsReferenceTextbook: {tab.IsReferenceTextbook}",
            });
            return tab;
        }

        [STAThread]
        public static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
