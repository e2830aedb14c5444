/*
 * Exception type whose only constructor takes a message and passes it to Exception.
 */
namespace LdtMerge.Exceptions
{
    public class CleanupLdtException : Exception
    {

        public CleanupLdtException(string message) : base(message)
        {
        }
    }
}
