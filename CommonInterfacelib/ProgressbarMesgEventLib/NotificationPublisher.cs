/*
 * Holds an internal class with no members and no behaviour.
 */
namespace CommonInterfacelib.ProgressbarMesgEventLib
{
    class NotificationPublisher
    {
    }
}
