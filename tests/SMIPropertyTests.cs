/*
 * Checks the bit decoding of both SMI table records by setting their raw bytes directly and
 * reading the fields back.
 */
using Xunit;

namespace PrisaTix.Tests
{
    public class SMIPropertyTests
    {
        [Fact]
        public void AddressRecordDecodesSignedFields()
        {
            // Connected 1, Output -1 (0b111), OutputResult 2, Manufacturer -1 (0x1F),
            // Type 0b10101 = 21 - 32 = -11, ID all ones = -1.
            byte[] raw = { 0x01 | 0x1C | 0x40, 0x1F | 0xA0, 0x02 | 0xFC, 0xFF, 0xFF, 0xFF, 0x07 };
            // The asserts imply this layout: Connected in bits 0–1 of byte 0, Output in bits 2–4,
            // OutputResult in bits 5–7; Manufacturer in bits 0–4 of byte 1; Type from bit 5 of
            // byte 1 to bit 1 of byte 2; ID from bit 2 of byte 2 on; each field is read as signed.
            SMITableAddressProperty record = new SMITableAddressProperty { raw = raw };

            Assert.Equal(1, record.Connected);
            Assert.Equal(-1, record.Output);
            Assert.Equal(2, record.OutputResult);
            Assert.Equal(-1, record.Manufacturer);
            Assert.Equal(-11, record.Type);
            Assert.Equal(-1L, record.ID);

            // Connected 0b10 = -2, Type 0b00011 = 3, ID 0x12345678.
            long id = 0x12345678;
            raw = new byte[]
            {
                0x02, 0x60, (byte)((id & 0x3F) << 2), (byte)(id >> 6), (byte)(id >> 14), (byte)(id >> 22), (byte)(id >> 30)
            };
            record = new SMITableAddressProperty { raw = raw };

            Assert.Equal(-2, record.Connected);
            Assert.Equal(3, record.Type);
            Assert.Equal(id, record.ID);
        }

        [Fact]
        public void RatioRecordIsLittleEndianWithItsStep()
        {
            SMITableRatioProperty record = new SMITableRatioProperty { raw = new byte[] { 0x10, 0x02, 0x05 } };

            // Bytes 0x10 then 0x02 give 0x0210 = 528 with the low byte first; the third byte is
            // the step.
            Assert.Equal(0x0210, record.Value);
            Assert.Equal(5, record.Step);
        }
    }
}
