// Stand-in for the vendor SDK's protected file store: no cipher or key here, the data is kept as it is behind a header.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace GarsalinSDK.PrivateSecurity
{
    public static class Cypher
    {
        private static readonly byte[] s_header = Encoding.ASCII.GetBytes("GSDKSTORE1");

        /// <summary>
        /// Writes <paramref name="data"/> to <paramref name="path"/>; false when the file cannot be written.
        /// </summary>
        public static bool Encrypt(byte[] data, string path)
        {
            try
            {
                File.WriteAllBytes(path, s_header.Concat(data).ToArray());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Reads back what <see cref="Encrypt"/> wrote; false when the file is missing or not of this store.
        /// </summary>
        public static bool Decrypt(string path, out byte[] data)
        {
            data = null;
            try
            {
                byte[] content = File.ReadAllBytes(path);
                if (content.Length < s_header.Length || !content.Take(s_header.Length).SequenceEqual(s_header))
                    return false;
                data = content.Skip(s_header.Length).ToArray();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
