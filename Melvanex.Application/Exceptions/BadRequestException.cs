/*
 * Derives from AppException with no added state; its three constructors forward message and inner
 * exception unchanged.
 */
using System;

namespace Melvanex.Application.Exceptions
{
    public class BadRequestException : AppException
    {
        public BadRequestException()
        {
        }

        public BadRequestException(string message) : base(message)
        {
        }

        public BadRequestException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
