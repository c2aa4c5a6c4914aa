/*
 * Forwards each design event name to Analytics.DesignEvent, adding nothing.
 */
namespace TapLegend
{
    public class GAManager : SingeltonBase<GAManager>
    {
        public void LogDesignEvent(string eventName)
        {
            Analytics.DesignEvent(eventName);
        }
    }
}
