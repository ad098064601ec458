/*
 * Plain settable data for one tab page. TabPageEx reads TabName to sort textbook tabs.
 */
namespace TabControl
{
    // タブページのプロパティクラス
    public class TabInfo
    {
        public string TabName { get; set; }
        public string BookName { get; set; }
        public string Url { get; set; }
        public string IconPath { get; set; }
        public string Option { get; set; }
        public bool HasTabSelectingEvent { get; set; }
    }
}
