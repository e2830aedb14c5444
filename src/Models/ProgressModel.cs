/*
 * Status message sent by the merge services through IProgress, together with its LogType.
 */
namespace LdtMerge.Models
{
    internal class ProgressModel
    {
        public string Text { get; set; } = string.Empty;
        public LogType Type { get; set; }
    }
}
