using System.Text;

namespace Phoenix.Core.Security
{
    internal static partial class HexString
    {
        /// <summary>
        /// The bytes as lower-case hex, two digits a byte.
        /// </summary>
        public static string From(byte[] bytes)
        {
            var builder = new StringBuilder(bytes.Length * 2);
            foreach (var b in bytes)
            {
                builder.Append(b.ToString("x2"));
            }
            return builder.ToString();
        }
    }
}
