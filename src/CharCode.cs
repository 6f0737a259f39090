using System.Text;
using UtfUnknown;

namespace DrareLio
{
    /// <summary>
    /// Detects the text encoding of a file's bytes.
    /// </summary>
    class CharCode
    {
        /// <summary>
        /// The name of the bytes' encoding, as Encoding.GetEncoding takes it. Bytes that match no
        /// encoding are read as UTF-8.
        /// </summary>
        public static string DetectOne(byte[] bytes)
        {
            DetectionDetail detected = CharsetDetector.DetectFromBytes(bytes).Detected;
            if (detected == null || detected.Encoding == null)
            {
                return Encoding.UTF8.WebName;
            }
            return detected.Encoding.WebName;
        }
    }
}
