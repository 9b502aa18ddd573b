using System;
using System.Text;

namespace MIME
{
    /// <summary>
    /// A specific subclass of MimeCode that handles Base64.
    /// </summary>
    public class MimeCodeBase64 : MimeCode
    {
        /// <summary>
        /// Create a MimeCodeBase64.
        /// </summary>
        public MimeCodeBase64()
        {
        }

        /// <summary>
        /// Decode a string to a byte array.
        /// </summary>
        /// <param name="s">The string to be decoded.</param>
        /// <returns>The decoded string.</returns>
        public override byte[] DecodeToBytes(string s)
        {
            if (s == null)
                throw new ArgumentNullException();
            return Convert.FromBase64String(s);
        }

        /// <summary>
        /// Encode the portion of the byte array as a string.
        /// </summary>
        /// <param name="inArray">Source array of bytes.</param>
        /// <param name="offset">The starting index of the portion of byte array to be encoded.</param>
        /// <param name="length">The length of the portion of byte array to be encoded.</param>
        /// <returns>A MIME-encoded string.</returns>
        public override string EncodeFromBytes(byte[] inArray, int offset, int length)
        {
            if (inArray == null)
                throw new ArgumentNullException();
            return breakUp(Convert.ToBase64String(inArray, offset, length));
        }

        /// <summary>
        /// An encoding method that breaks lines of the base64-encoded string after every 76 characters.
        /// </summary>
        /// <param name="str">The string to be encoded.</param>
        /// <returns>The input string with line breaks added after every 76 characters.</returns>
        private string breakUp(string str)
        {
            if (str == null)
                throw new ArgumentNullException();

            int i = 0;
            StringBuilder sb = new StringBuilder();
            while (i + 76 < str.Length)
            {
                sb.AppendFormat("{0}\r\n", str.Substring(i, 76));
                i += 76;
            }
            sb.AppendFormat("{0}\r\n", str.Substring(i, str.Length - i));

            return sb.ToString();
        } // breakUp()
    }
}
