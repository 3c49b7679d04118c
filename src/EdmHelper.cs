/*
 * Converts text to a gzip-compressed Base64 string and back. Encode goes from UTF-8 bytes through
 * Compress to Base64, and Decode undoes each step in reverse order, so Decode(Encode(s)) returns
 * s.
 */
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.IO;
using System.Linq;
using System.Text;

namespace BRAREVEL.Common_TempRepository { 
    internal class EdmHelper
    {
        public static string Decode(string encodedText)
        {
            // Input that isn't valid Base64 throws FormatException here, before any decompression
            // starts.
            var gZipBuffer = Convert.FromBase64String(encodedText);
            var buffer = Decompress(gZipBuffer);
            return Encoding.UTF8.GetString(buffer);
        }

        public static string Encode(string plainText)
        {
            var buffer = Encoding.UTF8.GetBytes(plainText);
            var compressedBuffer = Compress(buffer);
            return Convert.ToBase64String(compressedBuffer);
        }

        public static byte[] Decompress(byte[] bytes)
        {

            using (var iStream = new MemoryStream(bytes))
            {
                using (var decompressionStream = new GZipStream(iStream, CompressionMode.Decompress))
                {
                    return ToByteArray(decompressionStream);
                }
            }
        }

        private static byte[] ToByteArray(Stream stream)
        {
            using (var ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }

        public static byte[] Compress(byte[] bytes)
        {
            using (var ms = new MemoryStream())
            {
                using (var gzip = new GZipStream(ms, CompressionMode.Compress))
                {
                    gzip.Write(bytes, 0, bytes.Length);
                }
                // The gzip stream must be disposed before ToArray, because disposing writes the
                // final block and trailer; reading earlier would give a truncated archive. ToArray
                // still works after the MemoryStream is closed.
                return ms.ToArray();
            }
        }
    }


}
