using System;
using System.Text;

namespace LansaTra.DBToolsLib
{
    /// <summary>
    /// This class provides some utility methods used in various places.
    /// </summary>
    public class Utility
    {
        /// <summary>
        /// Powers of ten indexed by the number of implied decimal places. Valid counts are 0 to 10,
        /// and a larger count throws IndexOutOfRangeException.
        /// </summary>
        private static decimal[] _scaleFactors = {
                                                     1, 
                                                     10,
                                                     100,
                                                     1000,
                                                     10000,
                                                     100000,
                                                     1000000,
                                                     10000000,
                                                     100000000,
                                                     1000000000,
                                                     10000000000
                                                 };

        /// <summary>
        /// The last byte has digit 0 in its high nibble and the positive sign 12 in its low nibble.
        /// Zero of length len copies the last len bytes, so len 3 gives 00 00 0C.
        /// </summary>
        private static byte[] _bcdZero = {
                                                0,0,0,0,0,0,0,0,0,12
                                             };
        /// <summary>
        /// Convert a string to bytes using the output file codepage.
        /// </summary>
        /// <param name="str">The string to convert.</param>
        /// <returns>The array of bytes created from the string.</returns>
        public static byte[] StringToBytes(string str)
        {
            // we have to use 1252 to ensure ANSI ASCII code page which is what Synergy expects
            return Encoding.GetEncoding(1252).GetBytes(str);
        }

        /// <summary>
        /// Convert a byte array to a string using the output file codepage.
        /// </summary>
        /// <param name="bytes">The array of bytes to convert.</param>
        /// <returns>The string created from the array of bytes.</returns>
        public static string BytesToString(byte[] bytes)
        {
            // we have to use 1252 to ensure ANSI ASCII code page which is what Synergy expects
            return Encoding.GetEncoding(1252).GetString(bytes);
        }

        /// <summary>
        /// Convert a subset of a byte array to a string using the output file codepage.
        /// </summary>
        /// <param name="bytes"></param>
        /// <param name="offset"></param>
        /// <param name="len"></param>
        /// <returns></returns>
        public static string BytesToString(byte[] bytes, Int32 offset, Int32 len)
        {
            // Code page 1252 maps each byte to one character, so the string length equals len.
            return Encoding.GetEncoding(1252).GetString(bytes, offset, len);
        }

        /// <summary>
        /// Convert bytes to hex string.
        /// </summary>
        /// <param name="bytes">The bytes array.</param>
        /// <param name="offset">The index of the first byte to convert.</param>
        /// <param name="len">The number of bytes to convert.</param>
        /// <returns>The hex string.</returns>
        public static string BytesToHexString(byte[] bytes, Int32 offset, Int32 len)
        {
            // This only sets the starting capacity. Only len bytes from offset are converted.
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            for (int i = 0; i < len; i++)
            {
                sb.Append(bytes[offset + i].ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Convert a string of decimal digits to a byte array (length must be even).
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static byte[] HexStringToBytes(string s)
        {
            // Expects hex digits only, with no 0x prefix. An odd length throws when the last pair
            // is read.
            int strlen = s.Length;
            byte[] bytes = new byte[strlen / 2];
            for (int i = 0; i < strlen; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
            }
            return bytes;
        }

        /// <summary>
        /// Convert a BCD byte array of digits into a decimal value.
        /// </summary>
        /// <param name="bcd">The array containing the BCD data.</param>
        /// <param name="offset">The index of the first byte to convert.</param>
        /// <param name="len">The number of bytes to convert.</param>
        /// <param name="dec">The number of implied decimal places.</param>
        /// <returns>The decimal data.</returns>
        public static decimal bcdToDecimal(byte[] bcd, Int32 offset, Int32 len, Int32 dec)
        {
            // Each byte holds two digits, high nibble first. The last byte holds the final digit
            // in its high nibble and the sign in its low nibble, where 13 means negative. For
            // example, 12 3D with dec 1 reads as -123, then -12.3.
            Int64 l = 0L;
            Int32 seg = 0;

            // Leading zero bytes are skipped. They do not change the value, and an all-zero field
            // gives 0.
            while (seg < len && bcd[offset + seg] == 0)
                seg++;

            while (seg < len)
            {
                l *= 10L;
                l += bcd[offset + seg] >> 4;

                if (seg == len - 1)
                {
                    // Any sign nibble other than 13 is read as positive.
                    if ((bcd[offset + seg] & 0x0f) == 13)
                        l *= -1L;
                }
                else
                {
                    l *= 10L;
                    l += bcd[offset + seg] & 0x0f;
                }
                seg++;
            }

            decimal d = l;
            if (dec > 0)
                d /= _scaleFactors[dec];

            return d;
        }

        /// <summary>
        /// Convert a BCD byte array of digits into a 32-bit integer.
        /// </summary>
        /// <param name="bcd">The array containing the BCD data.</param>
        /// <param name="offset">The index of the first byte to convert.</param>
        /// <param name="len">The number of bytes to convert.</param>
        /// <returns>The integer data.</returns>
        public static Int32 bcdToInt32(byte[] bcd, Int32 offset, Int32 len)
        {
            // Arithmetic is unchecked by default, so digits beyond the Int32 range wrap instead of
            // throwing.
            Int32 n = 0;
            Int32 seg = 0;

            while (seg < len && bcd[offset + seg] == 0)
                seg++;

            while (seg < len)
            {
                n *= 10;
                n += bcd[offset + seg] >> 4;

                if (seg == len - 1)
                {
                    if ((bcd[offset + seg] & 0x0f) == 13)
                        n *= -1;
                }
                else
                {
                    n *= 10;
                    n += bcd[offset + seg] & 0x0f;
                }
                seg++;
            }
            return n;
        }

        /// <summary>
        /// Convert a BCD byte array of digits into a 64-bit integer.
        /// </summary>
        /// <param name="bcd">The array containing the BCD data.</param>
        /// <param name="offset">The index of the first byte to convert.</param>
        /// <param name="len">The number of bytes to convert.</param>
        /// <returns>The 64-bit integer data.</returns>
        public static Int64 bcdToInt64(byte[] bcd, Int32 offset, Int32 len)
        {
            // Same layout and rules as bcdToDecimal, using 64-bit arithmetic that also wraps on
            // overflow.
            Int64 n = 0L;
            Int32 seg = 0;

            while (seg < len && bcd[offset + seg] == 0)
                seg++;

            while (seg < len)
            {
                n *= 10L;
                n += bcd[offset + seg] >> 4;

                if (seg == len - 1)
                {
                    if ((bcd[offset + seg] & 0x0f) == 13)
                        n *= -1L;
                }
                else
                {
                    n *= 10L;
                    n += bcd[offset + seg] & 0x0f;
                }
                seg++;
            }
            return n;
        }

        /// <summary>
        /// Convert a decimal value into a BCD byte array of digits.
        /// </summary>
        /// <param name="dval">The decimal value to convert.</param>
        /// <param name="buff">The bcd byte array to store the data in.</param>
        /// <param name="offset">The offset into the target array at which to begin writing.</param>
        /// <param name="len">The number of bytes of BCD data to write.</param>
        /// <param name="dec">The number of implied decimal places.</param>
        public static void decimalToBcd(decimal dval, byte[] buff, Int32 offset, Int32 len, Int32 dec)
        {
            // bcd array size is 10 bytes -- see _bcdZero
            if (len > _bcdZero.Length)
                throw new ArgumentException("bcd len cannot be greater than 10");

            // Zero is copied from _bcdZero, so it is always stored with the positive sign.
            if (dval == Decimal.Zero)
            {
                Buffer.BlockCopy(_bcdZero, _bcdZero.Length - len, buff, offset, len);
                return;
            }

            // remove any decimal places if any, and convert value to Int64
            if (dec > 0)
                dval *= _scaleFactors[dec];

            byte seg;
            // Any fraction left after scaling is truncated toward zero. For example, 1.239 with
            // dec 2 becomes 123.9 and is stored as 123.
            long l = Decimal.ToInt64(dval);
            bool neg = l < 0L;
            if (neg) l *= -1L;

            for (Int32 i = 0; i < len; i++)
            {
                // The buffer is filled from its last byte backward, so len bytes hold 2*len-1
                // digits. For example, 12345 with len 3 gives 12 34 5C.
                if (i == 0)      // process the left-most two digits first
                {
                    seg = (byte)((l % 10L) << 4 | (neg ? 13 : 12));
                    l /= 10L;
                }
                else
                {
                    seg = (byte)(((l % 100L) / 10L) << 4 | (l % 100L) % 10L);
                    l /= 100L;
                }

                buff[offset + len - i - 1] = seg;
            }
            // Digits left over mean the value did not fit. By this point the len bytes have
            // already been overwritten.
            if (l != 0)
                throw new OverflowException("value is too large for size of bcd specified");
        }

        /// <summary>
        /// Convert a 32-bit integer into a BCD byte array of digits.
        /// </summary>
        /// <param name="val">The value to convert.</param>
        /// <param name="buff">The byte array to receive the data.</param>
        /// <param name="offset">The offset into the target array at which to begin writing.</param>
        /// <param name="len">The number of bytes of data to write.</param>
        public static void Int32ToBcd(Int32 val, byte[] buff, Int32 offset, Int32 len)
        {
            // Uses the same layout and zero handling as decimalToBcd, with no implied decimals.
            if (len > _bcdZero.Length)
                throw new ArgumentException("bcd len cannot be greater than 10");

            if (val == 0)
            {
                Buffer.BlockCopy(_bcdZero, _bcdZero.Length - len, buff, offset, len);
                return;
            }

            byte seg;
            bool neg = val < 0;
            if (neg) val *= -1;

            for (Int32 i = 0; i < len; i++)
            {
                if (i == 0)      // process the left-most two digits first
                {
                    seg = (byte)((val % 10) << 4 | (neg ? 13 : 12));
                    val /= 10;
                }
                else
                {
                    seg = (byte)(((val % 100) / 10) << 4 | (val % 100) % 10);
                    val /= 100;
                }

                buff[offset + len - i - 1] = seg;
            }
            if (val != 0)
                throw new OverflowException("value is too large for size of bcd specified");
        }


    }
}
