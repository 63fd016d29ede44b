/*
 * A named AppException subtype; catching AppException also catches it, and its constructors only
 * forward message and inner exception.
 */
using System;

namespace Melvanex.Application.Exceptions
{
    public class AlreadyExistsException : AppException
    {
        public AlreadyExistsException()
        {
        }

        public AlreadyExistsException(string message) : base(message)
        {
        }

        public AlreadyExistsException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
