/*
 * Exception type that takes only a message and hands it to Exception.
 */
namespace LdtMerge.Exceptions
{
    public class ProcessException : Exception
    {
        public ProcessException(string message) : base(message)
        {

        }

    }
}
