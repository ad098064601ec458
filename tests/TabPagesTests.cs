/*
 * Checks how TabPageEx derives its IsParent, IsMainTextbook and IsReferenceTextbook flags from
 * TabType and TabInfo.TabName, and how the GetName extension names an enum member. Tabs are set up
 * by object initialisers alone, so the flags must follow from those property values with no
 * further calls.
 */
using System;
using System.Windows.Forms;
using TabControl;
using Xunit;

namespace Libraries.Tests
{
    public class TabPagesTests
    {
        [Fact]
        public void TabPagesCarryTheirKindAndParent()
        {
            var bookshelf = new TabPageEx { TabType = PrivoroViewerTabType.BookShelfTab, TabInfo = new TabInfo { TabName = "shelf" } };
            var main = new TabPageEx { TabType = PrivoroViewerTabType.MainTab, TabInfo = new TabInfo { TabName = "book1", BookName = "Maths" } };
            var reference = new TabPageEx { TabType = PrivoroViewerTabType.SubTab, TabInfo = new TabInfo { TabName = "book1_sansyo" }, TabParent = main };
            var tabs = new System.Windows.Forms.TabControl();
            // Adding the pages to a real TabControl checks that TabPageEx objects are taken as
            // ordinary TabPage objects.
            tabs.TabPages.AddRange(new TabPage[] { bookshelf, main, reference });

            Assert.Equal(3, tabs.TabPages.Count);
            Assert.True(bookshelf.ShowTabCloser);
            // Each array reads IsParent, IsMainTextbook, IsReferenceTextbook: a bookshelf tab is
            // only a parent, a main tab is a parent and a main textbook, and a sub tab whose name
            // ends in "_sansyo" is only a reference textbook.
            Assert.Equal(new[] { true, false, false }, new[] { bookshelf.IsParent, bookshelf.IsMainTextbook, bookshelf.IsReferenceTextbook });
            Assert.Equal(new[] { true, true, false }, new[] { main.IsParent, main.IsMainTextbook, main.IsReferenceTextbook });
            Assert.Equal(new[] { false, false, true }, new[] { reference.IsParent, reference.IsMainTextbook, reference.IsReferenceTextbook });
        }

        [Fact]
        public void ReferenceTextbookMatchIsCaseSensitive()
        {
            var tab = new TabPageEx { TabType = PrivoroViewerTabType.SubTab, TabInfo = new TabInfo { TabName = "Sansyo" } };

            // A SubTab named "Sansyo" with a capital S falls back to main textbook, so the name
            // match does not ignore case.
            Assert.True(tab.IsMainTextbook);
            Assert.False(tab.IsReferenceTextbook);
        }

        [Fact]
        public void GetNameGivesTheNameAttributeElseTheMemberName()
        {
            Assert.Equal("bookshelf", PrivoroViewerTabType.BookShelfTab.GetName());
            Assert.Equal("main", PrivoroViewerTabType.MainTab.GetName());
            Assert.Equal("sub", PrivoroViewerTabType.SubTab.GetName());
            // DayOfWeek carries no name attribute, so GetName falls back to the member name; this
            // also shows that GetName works on any enum.
            Assert.Equal("Monday", DayOfWeek.Monday.GetName());
        }
    }
}
