/*
 * One progress message for the status window. The per-file reports leave Type at its default
 * value.
 */
namespace LdtMerge.Models;

internal class ProgressModel
{
    public LogType Type { get; set; }
    public string Text { get; set; } = string.Empty;
}
