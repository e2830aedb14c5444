/*
 * Thrown by InfoBoxService when the client configuration or one of its parameters cannot be found.
 */
namespace LdtMerge.Exceptions
{
    public class InfoBoxSettingsException : Exception
    {
        public InfoBoxSettingsException(string message) : base(message)
        {

        }
    }
}
