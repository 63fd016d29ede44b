/*
 * Root of the application's exception types, deriving from Exception with the usual three
 * constructors passed straight through.
 */
using System;

namespace Melvanex.Application.Exceptions
{
    public class AppException : Exception
    {
        public AppException()
        {
        }

        public AppException(string message) : base(message)
        {
        }

        public AppException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
