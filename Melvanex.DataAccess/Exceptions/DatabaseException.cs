using System;

namespace Melvanex.DataAccess.Exceptions
{
    /// <summary>
    /// A database failure; the provider's exception is the inner exception.
    /// </summary>
    public class DatabaseException : Exception
    {
        public DatabaseException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
