// Stand-in for Microsoft.Owin.Security.DataProtection (not served by any registry here): authenticated encryption (AES-CBC + HMAC-SHA256) under keys derived from a master key file.
using System;
using System.IO;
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
        private const string ProviderKey = "security.DataProtectionProvider";

        public static IDataProtectionProvider GetDataProtectionProvider(this IAppBuilder app)
        {
            if (!app.Properties.TryGetValue(ProviderKey, out var provider))
            {
                app.Properties[ProviderKey] = provider = new DataProtectionProvider(LoadOrCreateMasterKey());
            }
            return (IDataProtectionProvider)provider;
        }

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

        public DataProtectionProvider(byte[] masterKey)
        {
            _masterKey = masterKey;
        }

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
            _encryptionKey = DeriveKey(masterKey, "encryption\0" + purpose);
            _validationKey = DeriveKey(masterKey, "validation\0" + purpose);
        }

        public byte[] Protect(byte[] userData)
        {
            using (var aes = Aes.Create())
            {
                aes.Key = _encryptionKey;
                aes.GenerateIV();
                byte[] cipherText;
                using (var encryptor = aes.CreateEncryptor())
                {
                    cipherText = encryptor.TransformFinalBlock(userData, 0, userData.Length);
                }
                var result = new byte[IvLength + cipherText.Length + MacLength];
                Buffer.BlockCopy(aes.IV, 0, result, 0, IvLength);
                Buffer.BlockCopy(cipherText, 0, result, IvLength, cipherText.Length);
                Buffer.BlockCopy(ComputeMac(result, IvLength + cipherText.Length), 0, result, IvLength + cipherText.Length, MacLength);
                return result;
            }
        }

        public byte[] Unprotect(byte[] protectedData)
        {
            if (protectedData == null || protectedData.Length < IvLength + 16 + MacLength)
            {
                throw new CryptographicException("The protected payload is too short.");
            }
            var bodyLength = protectedData.Length - MacLength;
            var mac = ComputeMac(protectedData, bodyLength);
            var difference = 0;
            for (var i = 0; i < MacLength; i++)
            {
                difference |= mac[i] ^ protectedData[bodyLength + i];
            }
            if (difference != 0)
            {
                throw new CryptographicException("The protected payload was altered or was not made with this key.");
            }
            var iv = new byte[IvLength];
            Buffer.BlockCopy(protectedData, 0, iv, 0, IvLength);
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(_encryptionKey, iv))
            {
                return decryptor.TransformFinalBlock(protectedData, IvLength, bodyLength - IvLength);
            }
        }

        private byte[] ComputeMac(byte[] data, int count)
        {
            using (var hmac = new HMACSHA256(_validationKey))
            {
                return hmac.ComputeHash(data, 0, count);
            }
        }

        private static byte[] DeriveKey(byte[] masterKey, string label)
        {
            using (var hmac = new HMACSHA256(masterKey))
            {
                return hmac.ComputeHash(Encoding.UTF8.GetBytes(label));
            }
        }
    }
}
