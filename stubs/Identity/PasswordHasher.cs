// Stand-in for Microsoft.AspNet.Identity.Core (not served by any registry here): salted PBKDF2 password hashing.
using System;
using System.Security.Cryptography;

namespace Microsoft.AspNet.Identity
{
    public interface IPasswordHasher
    {
        string HashPassword(string password);

        PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword);
    }

    public enum PasswordVerificationResult
    {
        Failed,
        /// <summary>
        /// Identity also has SuccessRehashNeeded; this stub has no such value.
        /// </summary>
        Success
    }

    /// <summary>
    /// Base64 of: format version byte (1), 16-byte random salt, 32-byte PBKDF2-HMAC-SHA1 key (10,000 iterations).
    /// </summary>
    public class PasswordHasher : IPasswordHasher
    {
        /// <summary>
        /// Identity writes format byte 0 and runs 1,000 iterations with the same salt and key
        /// sizes, so hashes made by either do not verify in the other.
        /// </summary>
        private const byte FormatVersion = 1;
        private const int SaltSize = 16;
        private const int KeySize = 32;
        private const int Iterations = 10000;

        public virtual string HashPassword(string password)
        {
            using (var pbkdf2 = new Rfc2898DeriveBytes(password, SaltSize, Iterations))
            {
                var hash = new byte[1 + SaltSize + KeySize];
                hash[0] = FormatVersion;
                Buffer.BlockCopy(pbkdf2.Salt, 0, hash, 1, SaltSize);
                Buffer.BlockCopy(pbkdf2.GetBytes(KeySize), 0, hash, 1 + SaltSize, KeySize);
                return Convert.ToBase64String(hash);
            }
        }

        public virtual PasswordVerificationResult VerifyHashedPassword(string hashedPassword, string providedPassword)
        {
            byte[] hash;
            try
            {
                hash = Convert.FromBase64String(hashedPassword ?? string.Empty);
            }
            catch (FormatException)
            {
                return PasswordVerificationResult.Failed;
            }
            if (providedPassword == null || hash.Length != 1 + SaltSize + KeySize || hash[0] != FormatVersion)
            {
                return PasswordVerificationResult.Failed;
            }

            var salt = new byte[SaltSize];
            Buffer.BlockCopy(hash, 1, salt, 0, SaltSize);
            byte[] key;
            using (var pbkdf2 = new Rfc2898DeriveBytes(providedPassword, salt, Iterations))
            {
                key = pbkdf2.GetBytes(KeySize);
            }
            var difference = 0;
            for (var i = 0; i < KeySize; i++)
            {
                difference |= key[i] ^ hash[1 + SaltSize + i];
            }
            return difference == 0 ? PasswordVerificationResult.Success : PasswordVerificationResult.Failed;
        }
    }
}
