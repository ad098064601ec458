/*
 * Defines one read-only boolean property that implementing types must expose.
 */
namespace System.Windows.Forms
{
	public interface ITabContent
    {
        bool CanClose
        {
            get;
        }
    }
}
