/*
 * An AppException subtype with no members of its own beyond constructors that pass everything to
 * the base.
 */
using System;

namespace Melvanex.Application.Exceptions
{
    public class UnauthorizedException : AppException
    {
        public UnauthorizedException()
        {
        }

        public UnauthorizedException(string message) : base(message)
        {
        }

        public UnauthorizedException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
