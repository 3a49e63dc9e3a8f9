/*
 * Checks Utility's packed-decimal, hex and code-page helpers by writing values into byte buffers
 * and reading them back. Packed decimal stores two digits per byte with the sign in the last
 * nibble: -12.345 with three implied decimals in 3 bytes is digits 12345 and sign D, giving 12 34
 * 5D, and a positive zero gets sign C.
 */
using System;
using LansaTra.DBToolsLib;
using Xunit;

namespace Tests
{
    public class UtilityTests
    {
        [Fact]
        public void PackedDecimalRoundTripsWithSignAndImpliedDecimals()
        {
            byte[] buff = new byte[3];
            Utility.decimalToBcd(-12.345m, buff, 0, 3, 3);
            Assert.Equal(new byte[] { 0x12, 0x34, 0x5D }, buff);
            Assert.Equal(-12.345m, Utility.bcdToDecimal(buff, 0, 3, 3));

            Utility.decimalToBcd(0m, buff, 0, 3, 2);
            Assert.Equal(new byte[] { 0, 0, 0x0C }, buff);
            Assert.Equal(0m, Utility.bcdToDecimal(buff, 0, 3, 2));
        }

        [Fact]
        public void PackedDecimalTruncatesExtraPlacesAndRejectsTooManyDigits()
        {
            byte[] buff = new byte[3];
            // Extra places are cut, not rounded: 1.239 at two decimals reads back 1.23.
            Utility.decimalToBcd(1.239m, buff, 0, 3, 2);
            Assert.Equal(1.23m, Utility.bcdToDecimal(buff, 0, 3, 2));

            // Three bytes hold five digits plus the sign, so six digits overflow for decimals and
            // integers alike.
            Assert.Throws<OverflowException>(() => Utility.decimalToBcd(123456m, buff, 0, 3, 0));
            Assert.Throws<OverflowException>(() => Utility.Int32ToBcd(-123456, buff, 0, 3));
            Assert.Throws<ArgumentException>(() => Utility.decimalToBcd(1m, new byte[11], 0, 11, 0));
        }

        [Fact]
        public void PackedIntegersReadBackWhatIsWritten()
        {
            byte[] buff = new byte[10];
            // Six bytes from offset 4 hold eleven digits and the sign, read back the same as Int32
            // or Int64.
            Utility.Int32ToBcd(-98765, buff, 4, 6);
            Assert.Equal(-98765, Utility.bcdToInt32(buff, 4, 6));
            Assert.Equal(-98765L, Utility.bcdToInt64(buff, 4, 6));
        }

        [Fact]
        public void HexAndCodePage1252Conversions()
        {
            byte[] bytes = Utility.HexStringToBytes("0AFF10");
            Assert.Equal("FF10", Utility.BytesToHexString(bytes, 1, 2));

            byte[] text = Utility.StringToBytes("caf\u00e9 \u20ac");
            // Code page 1252 gives é as E9 and € as 80.
            Assert.Equal(new byte[] { 0x63, 0x61, 0x66, 0xE9, 0x20, 0x80 }, text);
            Assert.Equal("f\u00e9", Utility.BytesToString(text, 2, 2));
        }
    }
}
