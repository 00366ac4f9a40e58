// Stand-in for the DicomObjects library (Medical Connections), which no package registry serves.
// This file covers DicomGlobal: file encryption (IsEncrypted, Decrypt), settings (SetRegWord,
// CloseFilesAfterReading), FileVersion, LogToFile and Zoom(Matrix). Written from the callers; not
// the vendor's code.
//
// ENCRYPTED FILE FORMAT (the stand-in's own, not the vendor's):
//   ASCII magic "DOENC1" (6 bytes) + 16-byte random salt + 32-byte verifier
//   + AES-256-CBC / PKCS7 ciphertext of the whole original file.
//   Key material = new Rfc2898DeriveBytes(password as a UTF-8 string, salt, 10000) (HMAC-SHA1)
//   .GetBytes(80): key = bytes [0..32), IV = [32..48), verifier = [48..80).
//   A password whose verifier does not match raises DicomException.
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DicomObjects
{
    public static class DicomGlobal
    {
        static readonly byte[] Magic = Encoding.ASCII.GetBytes("DOENC1");
        const int SaltSize = 16, VerifierSize = 32, HeaderSize = 6 + 16 + 32;
        static readonly Dictionary<string, int> regWords = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
        static string logFolder;
        static int logLevel;

        /// <summary>Version of this library.</summary>
        public static string FileVersion
        {
            get { return typeof(DicomGlobal).Assembly.GetName().Version.ToString(); }
        }

        /// <summary>Kept for the callers; the stand-in always reads a whole file and closes it at once.</summary>
        public static bool CloseFilesAfterReading { get; set; }

        /// <summary>Sets a named option ("RulerSpacing", "UseImageWLIfMissingFromPS", "Cache16BitData").</summary>
        public static void SetRegWord(string name, int value)
        {
            lock (regWords)
                regWords[name] = value;
        }

        internal static int GetRegWord(string name, int defaultValue)
        {
            int v;
            lock (regWords)
                return regWords.TryGetValue(name, out v) ? v : defaultValue;
        }

        /// <summary>Writes this library's messages up to the given level (1 errors ... 7 all) to
        /// DicomObjects.log in the folder.</summary>
        public static void LogToFile(string folder, int level)
        {
            logFolder = folder;
            logLevel = level;
        }

        internal static void Log(int level, string message)
        {
            string folder = logFolder;
            if (folder == null || level > logLevel) return;
            try
            {
                lock (Magic)
                    File.AppendAllText(Path.Combine(folder, "DicomObjects.log"),
                        string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1}] {2}{3}", DateTime.Now, level, message, Environment.NewLine));
            }
            catch (IOException)
            {
            }
        }

        /// <summary>The scale factor of a display matrix (image pixels to screen pixels).</summary>
        public static float Zoom(Matrix matrix)
        {
            float[] e = matrix.Elements;
            return (float)Math.Sqrt(Math.Abs(e[0] * e[3] - e[1] * e[2]));
        }

        public static bool IsEncrypted(string path)
        {
            using (FileStream f = File.OpenRead(path))
            {
                byte[] head = new byte[Magic.Length];
                return f.Read(head, 0, head.Length) == head.Length && StartsWithMagic(head);
            }
        }

        static bool StartsWithMagic(byte[] data)
        {
            if (data.Length < Magic.Length) return false;
            for (int i = 0; i < Magic.Length; i++)
                if (data[i] != Magic[i]) return false;
            return true;
        }

        /// <summary>Decrypts an encrypted file read from the stream's current position.</summary>
        public static Stream Decrypt(Stream input, string password)
        {
            var all = new MemoryStream();
            input.CopyTo(all);
            return new MemoryStream(Decrypt(all.ToArray(), password));
        }

        public static void Decrypt(string inputPath, string outputPath, string password)
        {
            File.WriteAllBytes(outputPath, Decrypt(File.ReadAllBytes(inputPath), password));
        }

        /// <summary>The bytes of a file, decrypted when it is encrypted.</summary>
        internal static byte[] ReadFileBytes(string path, string password)
        {
            byte[] bytes = File.ReadAllBytes(path);
            return StartsWithMagic(bytes) ? Decrypt(bytes, password) : bytes;
        }

        static byte[] Decrypt(byte[] file, string password)
        {
            if (file.Length < HeaderSize || !StartsWithMagic(file))
                throw new DicomException("The data is not encrypted", 0x201);
            byte[] salt = new byte[SaltSize], verifier = new byte[VerifierSize];
            Buffer.BlockCopy(file, Magic.Length, salt, 0, SaltSize);
            Buffer.BlockCopy(file, Magic.Length + SaltSize, verifier, 0, VerifierSize);
            byte[] material;
            using (var kdf = new Rfc2898DeriveBytes(password ?? "", salt, 10000))
                material = kdf.GetBytes(80);
            for (int i = 0; i < VerifierSize; i++)
                if (material[48 + i] != verifier[i])
                    throw new DicomException("Invalid password", 0x202);
            byte[] key = new byte[32], iv = new byte[16];
            Buffer.BlockCopy(material, 0, key, 0, 32);
            Buffer.BlockCopy(material, 32, iv, 0, 16);
            try
            {
                using (Aes aes = Aes.Create())
                {
                    aes.Mode = CipherMode.CBC;
                    aes.Padding = PaddingMode.PKCS7;
                    using (ICryptoTransform t = aes.CreateDecryptor(key, iv))
                        return t.TransformFinalBlock(file, HeaderSize, file.Length - HeaderSize);
                }
            }
            catch (CryptographicException e)
            {
                throw new DicomException("The encrypted data is damaged: " + e.Message, 0x203);
            }
        }
    }
}
