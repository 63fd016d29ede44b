/*
 * A bare AppException subtype whose type alone tells it apart; each constructor hands its
 * arguments to the base.
 */
using System;

namespace Melvanex.Application.Exceptions
{
    public class NotFoundException : AppException
    {
        public NotFoundException()
        {
        }

        public NotFoundException(string message) : base(message)
        {
        }

        public NotFoundException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
