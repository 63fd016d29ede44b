// Stand-in for Microsoft.AspNet.Identity.Owin (not served by any registry here): user tokens sealed by an OWIN data protector.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin.Security.DataProtection;

namespace Microsoft.AspNet.Identity.Owin
{
    /// <summary>
    /// A token is the protected form of {creation time, user id, purpose, security stamp}; it is valid for
    /// TokenLifespan, for that user and purpose, until the user's security stamp changes.
    /// </summary>
    public class DataProtectorTokenProvider<TUser, TKey> : IUserTokenProvider<TUser, TKey>
        where TUser : class, IUser<TKey> where TKey : IEquatable<TKey>
    {
        public DataProtectorTokenProvider(IDataProtector protector)
        {
            Protector = protector ?? throw new ArgumentNullException(nameof(protector));
        }

        public IDataProtector Protector { get; }

        public TimeSpan TokenLifespan { get; set; } = TimeSpan.FromDays(1);

        public async Task<string> GenerateAsync(string purpose, UserManager<TUser, TKey> manager, TUser user)
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream, Encoding.UTF8))
            {
                writer.Write(DateTime.UtcNow.Ticks);
                writer.Write(user.Id.ToString());
                writer.Write(purpose ?? string.Empty);
                writer.Write(await manager.GetSecurityStampAsync(user.Id) ?? string.Empty);
            }
            return Convert.ToBase64String(Protector.Protect(stream.ToArray()));
        }

        public async Task<bool> ValidateAsync(string purpose, string token, UserManager<TUser, TKey> manager, TUser user)
        {
            try
            {
                using (var reader = new BinaryReader(new MemoryStream(Protector.Unprotect(Convert.FromBase64String(token))), Encoding.UTF8))
                {
                    return new DateTime(reader.ReadInt64(), DateTimeKind.Utc) + TokenLifespan >= DateTime.UtcNow
                        && reader.ReadString() == user.Id.ToString()
                        && reader.ReadString() == (purpose ?? string.Empty)
                        && reader.ReadString() == (await manager.GetSecurityStampAsync(user.Id) ?? string.Empty);
                }
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is IOException || e is ArgumentException)
            {
                return false;
            }
        }
    }
}
