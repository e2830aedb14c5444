/*
 * Four log message kinds, with implicit values running from Info as 0 up to Error as 3.
 */
namespace LdtMerge.Models
{
    enum LogType
    {
        Info,
        Notify,
        Warning,
        Error
    }
}
