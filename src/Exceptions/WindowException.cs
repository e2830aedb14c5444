/*
 * Exception type whose only constructor forwards a message string to Exception.
 */
namespace LdtMerge.Exceptions
{
    public class WindowException : Exception
    {
        public WindowException(string message) : base(message)
        {

        }
    }
}
