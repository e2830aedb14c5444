/*
 * Exception type with a single constructor that forwards a message to Exception.
 */
namespace LdtMerge.Exceptions
{
    public class SettingsException : Exception
    {
        public SettingsException(string message) : base(message)
        {

        }
    }
}
