/*
 * A separate AppException subtype, so it can be caught on its own or with every AppException;
 * constructors only forward.
 */
using System;

namespace Melvanex.Application.Exceptions
{
    public class AppSecurityException : AppException
    {
        public AppSecurityException()
        {
        }

        public AppSecurityException(string message) : base(message)
        {
        }

        public AppSecurityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
