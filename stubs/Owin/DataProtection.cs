// Stand-in for Microsoft.Owin.Security.DataProtection (not served by any registry here): authenticated encryption (AES-CBC + HMAC-SHA256) under keys derived from a master key file.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Owin;

namespace Microsoft.Owin.Security.DataProtection
{
    public interface IDataProtectionProvider
    {
        IDataProtector Create(params string[] purposes);
    }

    public interface IDataProtector
    {
        byte[] Protect(byte[] userData);
        byte[] Unprotect(byte[] protectedData);
    }

    public static class AppBuilderExtensions
    {
        private static readonly Lazy<IDataProtectionProvider> _provider = new Lazy<IDataProtectionProvider>(() => new DataProtectionProvider(LoadOrCreateMasterKey()));

        /// <summary>
        /// The app argument is ignored and one file-keyed provider serves the AppDomain; Katana's
        /// method reads the provider from the app's properties, which the System.Web host fills
        /// with a MachineKey-based one, and returns null when none is set.
        /// </summary>
        public static IDataProtectionProvider GetDataProtectionProvider(this IAppBuilder app) => _provider.Value;

        // Made on first use and kept in the DataDirectory (App_Data by default), so protected data outlives a restart.
        private static byte[] LoadOrCreateMasterKey()
        {
            var directory = AppDomain.CurrentDomain.GetData("DataDirectory") as string
                ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "App_Data");
            var path = Path.Combine(directory, "dataprotection.key");
            if (File.Exists(path))
            {
                return File.ReadAllBytes(path);
            }
            var key = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(key);
            }
            Directory.CreateDirectory(directory);
            File.WriteAllBytes(path, key);
            return key;
        }
    }

    internal sealed class DataProtectionProvider : IDataProtectionProvider
    {
        private readonly byte[] _masterKey;

        public DataProtectionProvider(byte[] masterKey) => _masterKey = masterKey;

        public IDataProtector Create(params string[] purposes) => new DataProtector(_masterKey, string.Join("\0", purposes));
    }

    // Output: IV (16 bytes) | AES-256-CBC ciphertext | HMAC-SHA256 over IV and ciphertext (32 bytes).
    internal sealed class DataProtector : IDataProtector
    {
        private const int IvLength = 16;
        private const int MacLength = 32;
        private readonly byte[] _encryptionKey;
        private readonly byte[] _validationKey;

        public DataProtector(byte[] masterKey, string purpose)
        {
            _encryptionKey = Hmac(masterKey, Encoding.UTF8.GetBytes("encryption\0" + purpose));
            _validationKey = Hmac(masterKey, Encoding.UTF8.GetBytes("validation\0" + purpose));
        }

        public byte[] Protect(byte[] userData)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _encryptionKey;
                aes.GenerateIV();
                using (var encryptor = aes.CreateEncryptor())
                {
                    var body = aes.IV.Concat(encryptor.TransformFinalBlock(userData, 0, userData.Length)).ToArray();
                    return body.Concat(Hmac(_validationKey, body)).ToArray();
                }
            }
        }

        public byte[] Unprotect(byte[] protectedData)
        {
            var length = protectedData.Length - MacLength;
            // Every MAC byte is compared, so the time taken does not tell how much of a forged MAC is right.
            if (length < IvLength + 16 || Hmac(_validationKey, protectedData.Take(length).ToArray())
                .Select((b, i) => b ^ protectedData[length + i]).Aggregate((x, y) => x | y) != 0)
            {
                throw new CryptographicException("The protected payload is too short, was altered or was not made with this key.");
            }
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(_encryptionKey, protectedData.Take(IvLength).ToArray()))
            {
                return decryptor.TransformFinalBlock(protectedData, IvLength, length - IvLength);
            }
        }

        private static byte[] Hmac(byte[] key, byte[] data)
        {
            using (var hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(data);
            }
        }
    }
}
