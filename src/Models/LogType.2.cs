/*
 * Lists four log categories, Info through Error, numbered zero to three.
 */
namespace LdtMerge.Models;

internal enum LogType
{
    Info,
    Notify,
    Warning,
    Error
}
