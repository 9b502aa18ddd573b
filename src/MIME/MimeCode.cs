using System;
using System.Text;

namespace MIME
{
    /// <summary>
    /// The base MimeCode: the identity coding ("binary", 7bit, 8bit); subclasses encode and decode.
    /// </summary>
    public class MimeCode
    {
        /// <summary>
        /// Create a MimeCode.
        /// </summary>
        public MimeCode()
        {
        }

        /// <summary>
        /// Decode a string to a byte array.
        /// </summary>
        /// <param name="s">The string to be decoded.</param>
        /// <returns>The decoded bytes.</returns>
        public virtual byte[] DecodeToBytes(string s)
        {
            if (s == null)
                throw new ArgumentNullException();
            return Encoding.GetEncoding(28591).GetBytes(s);
        }

        /// <summary>
        /// Encode the portion of the byte array as a string.
        /// </summary>
        /// <param name="inArray">Source array of bytes.</param>
        /// <param name="offset">The starting index of the portion of byte array to be encoded.</param>
        /// <param name="length">The length of the portion of byte array to be encoded.</param>
        /// <returns>The encoded string.</returns>
        public virtual string EncodeFromBytes(byte[] inArray, int offset, int length)
        {
            if (inArray == null)
                throw new ArgumentNullException();
            return Encoding.GetEncoding(28591).GetString(inArray, offset, length);
        }
    }

    /// <summary>
    /// The coding of header fields.
    /// </summary>
    public class MimeFieldCodeBase : MimeCode
    {
    }

    /// <summary>
    /// The coding of address header fields.
    /// </summary>
    public class MimeFieldCodeAddress : MimeFieldCodeBase
    {
    }

    /// <summary>
    /// The coding of header fields with parameters.
    /// </summary>
    public class MimeFieldCodeParameter : MimeFieldCodeBase
    {
    }
}
