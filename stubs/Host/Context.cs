// Stand-in for the host program: the context it hands to a binder.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using BelveNex.Plugins;

namespace BelveNex.Host
{
    /// <summary>
    /// Encrypts passwords with AES under a key derived from the action's passphrase; an encrypted
    /// text is "enc:" and the base64 of salt, IV and cipher text.
    /// </summary>
    public class Context : IContext
    {
        private const string Prefix = "enc:";
        private readonly string passphrase;

        public Context(ActivityInfo info, string passphrase)
        {
            Info = info;
            this.passphrase = passphrase ?? string.Empty;
        }

        public ActivityInfo Info { get; private set; }
        public bool IsTaskAborting { get { return false; } }
        public int Progress { get; set; }

        private Aes CreateAes(byte[] salt)
        {
            Aes aes = Aes.Create();
            using (var derive = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(passphrase), salt, 10000))
                aes.Key = derive.GetBytes(32);
            return aes;
        }

        public string Encrypt(string text)
        {
            if (string.IsNullOrEmpty(text)) return text;
            byte[] salt = new byte[16];
            using (var random = RandomNumberGenerator.Create()) random.GetBytes(salt);
            using (Aes aes = CreateAes(salt))
            using (var output = new MemoryStream())
            {
                output.Write(salt, 0, 16);
                output.Write(aes.IV, 0, 16);
                byte[] plain = Encoding.UTF8.GetBytes(text);
                using (var crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    crypto.Write(plain, 0, plain.Length);
                return Prefix + Convert.ToBase64String(output.ToArray());
            }
        }

        public string Decrypt(string text)
        {
            if (!IsEncrypted(text)) throw new FormatException("The text is not encrypted.");
            byte[] data = Convert.FromBase64String(text.Substring(Prefix.Length));
            byte[] salt = new byte[16], iv = new byte[16];
            Array.Copy(data, 0, salt, 0, 16);
            Array.Copy(data, 16, iv, 0, 16);
            using (Aes aes = CreateAes(salt))
            {
                aes.IV = iv;
                byte[] plain = aes.CreateDecryptor().TransformFinalBlock(data, 32, data.Length - 32);
                return Encoding.UTF8.GetString(plain);
            }
        }

        public bool IsEncrypted(string text)
        {
            if (text == null || !text.StartsWith(Prefix)) return false;
            try
            {
                return Convert.FromBase64String(text.Substring(Prefix.Length)).Length >= 48;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public void Log(string message)
        {
            Console.Error.WriteLine(message);
        }

        [Obsolete("Muffling hides errors from the task.")]
        public void Muffle(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Log(e.Message);
            }
        }
    }
}
