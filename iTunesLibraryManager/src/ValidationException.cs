/*
 * Exception type that takes either no message or a given message.
 */
using System;

namespace iTunesLibraryManager
{
    public class ValidationException : Exception
    {
        public ValidationException() : base()
        {
        }

        public ValidationException(string message) : base(message)
        {
        }
    }
}
