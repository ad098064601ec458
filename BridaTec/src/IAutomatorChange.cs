/*
 * Declares one callback taking an automator identifier and a name.
 */
namespace BridaTec
{
    public interface IAutomatorChange
    {
        void AutomatorNameChanged(string parAutomatorId, string parAutomatorName);
    }
}
