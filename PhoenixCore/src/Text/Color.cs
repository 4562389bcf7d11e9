/*
 * Holds an immutable ARGB colour and converts between channel values, "RRGGBB" or "AARRGGBB" hex
 * text, a packed 32-bit integer and "#AARRGGBB" display text. Every way of making a colour goes
 * through the four-argument FromArgb, which checks each channel with ToChannel before the private
 * constructor stores it, so the four properties always hold in-range bytes. Equality compares all
 * four channels, and the hash code reuses the packed value.
 */
using System;
using System.Globalization;

namespace Phoenix.Core
{
    /// <summary>
    /// A colour as 8-bit alpha, red, green and blue channels. Platform views turn it into their
    /// own colour type; ToString gives "#AARRGGBB".
    /// </summary>
    public partial struct Color : IEquatable<Color>
    {
        public static readonly Color Transparent = FromArgb(0, 0, 0, 0);
        public static readonly Color Black = FromArgb(0, 0, 0);
        public static readonly Color White = FromArgb(255, 255, 255);
        public static readonly Color Red = FromArgb(255, 0, 0);
        public static readonly Color Orange = FromArgb(255, 165, 0);
        public static readonly Color Gray = FromArgb(128, 128, 128);

        private Color(byte a, byte r, byte g, byte b)
        {
            A = a;
            R = r;
            G = g;
            B = b;
        }

        public byte A { get; }

        public byte R { get; }

        public byte G { get; }

        public byte B { get; }

        /// <summary>
        /// An opaque colour.
        /// </summary>
        public static Color FromArgb(int red, int green, int blue)
        {
            return FromArgb(255, red, green, blue);
        }

        /// <summary>
        /// Each channel must be in 0..255.
        /// </summary>
        public static Color FromArgb(int alpha, int red, int green, int blue)
        {
            return new Color(ToChannel(alpha, nameof(alpha)), ToChannel(red, nameof(red)), ToChannel(green, nameof(green)), ToChannel(blue, nameof(blue)));
        }

        /// <summary>
        /// Reads "RRGGBB" or "AARRGGBB", with or without a leading '#'. Six digits give an opaque
        /// colour.
        /// </summary>
        public static Color FromHex(string hex)
        {
            if (hex == null)
            {
                throw new ArgumentNullException(nameof(hex));
            }

            var digits = hex.Trim().TrimStart('#');
            // Trim removes surrounding whitespace and TrimStart removes every leading '#', so "
            // ##FF0000" also reads as six digits. HexNumber rejects signs and non-hex characters,
            // so eight digits always fit in a uint.
            if ((digits.Length != 6 && digits.Length != 8) || !uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
            {
                throw new FormatException($"'{hex}' is not a colour in RRGGBB or AARRGGBB form.");
            }

            if (digits.Length == 6)
            {
                // Six digits fill only the low 24 bits, so the alpha byte is forced to 0xFF:
                // "FF8000" becomes 0xFFFF8000, with alpha 255.
                value |= 0xFF000000;
            }

            // Each channel is a single byte taken from the packed value, so ToChannel never
            // rejects it here. For 0x80FF0000 this gives alpha 128, red 255, green 0 and blue 0.
            return FromArgb((int)(value >> 24), (int)((value >> 16) & 0xFF), (int)((value >> 8) & 0xFF), (int)(value & 0xFF));
        }

        /// <summary>
        /// The colour packed as 0xAARRGGBB, the form Android colours take.
        /// </summary>
        public int ToArgb()
        {
            // A sits in the top byte, so an alpha of 128 or more sets the sign bit and the result
            // is negative: opaque white packs to 0xFFFFFFFF, which is -1.
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        public bool Equals(Color other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }

        public override bool Equals(object obj)
        {
            return obj is Color other && Equals(other);
        }

        public override int GetHashCode()
        {
            // The packed value is a distinct 32-bit key for each colour, so two colours share a
            // hash only when all four channels match.
            return ToArgb();
        }

        public static bool operator ==(Color left, Color right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(Color left, Color right)
        {
            return !left.Equals(right);
        }

        public override string ToString()
        {
            // X2 pads each byte to two upper-case digits, so the text is always nine characters
            // long and FromHex reads it back to the same colour.
            return string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }

        private static byte ToChannel(int value, string name)
        {
            if (value < 0 || value > 255)
            {
                throw new ArgumentOutOfRangeException(name, value, "A colour channel must be in 0..255.");
            }
            return (byte)value;
        }
    }
}
