/*
 * Exception type whose only constructor passes a message through to Exception.
 */
namespace LdtMerge.Exceptions
{
    public class LdtMergeException : Exception
    {
        public LdtMergeException(string message) : base(message)
        {

        }
    }
}
