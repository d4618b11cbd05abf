using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace TelsaVan.lsEncryption
{
    /// <summary>
    /// A block of bytes that can be built from and shown as text (UTF-8) or hex. Used as clear
    /// text, key and cipher text by Symmetric.
    /// </summary>
    public class Data
    {
        private byte[] mBytes;

        public Data()
        {
            mBytes = new byte[0];
        }

        public Data(string text)
        {
            mBytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        public Data(byte[] bytes)
        {
            mBytes = bytes ?? new byte[0];
        }

        public byte[] Bytes
        {
            get { return mBytes; }
        }

        /// <summary>
        /// Two upper-case hex digits per byte. Text that is not hex gives no data.
        /// </summary>
        public string Hex
        {
            get { return ToHex(); }
            set
            {
                string hex = (value ?? string.Empty).Trim();
                byte[] bytes = new byte[hex.Length / 2];
                try
                {
                    if (hex.Length % 2 != 0) throw new FormatException();
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        bytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                    }
                }
                catch
                {
                    bytes = new byte[0];
                }
                mBytes = bytes;
            }
        }

        public string ToHex()
        {
            StringBuilder sb = new StringBuilder(mBytes.Length * 2);
            foreach (byte b in mBytes)
            {
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return Encoding.UTF8.GetString(mBytes);
        }
    }

    /// <summary>
    /// The result of Symmetric.Encrypt: the initialisation vector followed by the cipher text.
    /// </summary>
    public class EncryptedData : Data
    {
        public EncryptedData(byte[] bytes)
            : base(bytes)
        {
        }
    }

    /// <summary>
    /// Symmetric encryption on System.Security.Cryptography. The key text is fitted to the
    /// provider's largest key size (cut or padded with zeros); every Encrypt uses a new random
    /// IV, stored in front of the cipher text, so Decrypt needs only the data and the key.
    /// </summary>
    public class Symmetric
    {
        public enum Provider
        {
            Rijndael
        }

        private readonly Provider mProvider;

        public Symmetric(Provider provider)
        {
            mProvider = provider;
        }

        private SymmetricAlgorithm CreateAlgorithm()
        {
            return Rijndael.Create();
        }

        private static byte[] FitKey(SymmetricAlgorithm algorithm, Data key)
        {
            int size = 0;
            foreach (KeySizes sizes in algorithm.LegalKeySizes)
            {
                size = Math.Max(size, sizes.MaxSize);
            }
            byte[] keyBytes = new byte[size / 8];
            Array.Copy(key.Bytes, keyBytes, Math.Min(key.Bytes.Length, keyBytes.Length));
            return keyBytes;
        }

        public EncryptedData Encrypt(Data data, Data key)
        {
            using (SymmetricAlgorithm algorithm = CreateAlgorithm())
            {
                algorithm.Key = FitKey(algorithm, key);
                algorithm.GenerateIV();
                using (MemoryStream ms = new MemoryStream())
                {
                    ms.Write(algorithm.IV, 0, algorithm.IV.Length);
                    using (CryptoStream cs = new CryptoStream(ms, algorithm.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        cs.Write(data.Bytes, 0, data.Bytes.Length);
                    }
                    return new EncryptedData(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// Returns null when the data was not made by Encrypt with this key.
        /// </summary>
        public Data Decrypt(Data encryptedData, Data key)
        {
            try
            {
                using (SymmetricAlgorithm algorithm = CreateAlgorithm())
                {
                    algorithm.Key = FitKey(algorithm, key);
                    int ivLength = algorithm.BlockSize / 8;
                    byte[] bytes = encryptedData.Bytes;
                    if (bytes.Length <= ivLength) return null;
                    byte[] iv = new byte[ivLength];
                    Array.Copy(bytes, iv, ivLength);
                    algorithm.IV = iv;
                    using (ICryptoTransform decryptor = algorithm.CreateDecryptor())
                    {
                        return new Data(decryptor.TransformFinalBlock(bytes, ivLength, bytes.Length - ivLength));
                    }
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
