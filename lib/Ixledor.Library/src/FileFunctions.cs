using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Ixledor.Library
{
    /// <summary>
    /// File helpers. Encrypted files are AES with a key derived from the given text (the callers
    /// pass this machine's id), the random IV first; a wrong key throws CryptographicException.
    /// Windows access rights have no meaning here, so setting them does nothing.
    /// </summary>
    public static class FileFunctions
    {
        public static string ReadAllTextEncrypted(string path, string key)
        {
            byte[] data = File.ReadAllBytes(path);
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[aes.BlockSize / 8];
                if (data.Length < iv.Length)
                {
                    throw new CryptographicException("The file is too short to be encrypted text: " + path);
                }
                System.Array.Copy(data, iv, iv.Length);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length));
                }
            }
        }

        public static void WriteAllTextEncrypted(string path, string text, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(text);
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                using (FileStream file = File.Create(path))
                {
                    file.Write(aes.IV, 0, aes.IV.Length);
                    byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    file.Write(cipher, 0, cipher.Length);
                }
            }
        }

        public static void WriteAllText(string path, string text)
        {
            File.WriteAllText(path, text);
        }

        public static void SetAccessAll(string path, bool recursive)
        {
        }

        public static void RemoveAccessAll(string path, bool recursive)
        {
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? string.Empty));
            }
            return aes;
        }
    }
}
