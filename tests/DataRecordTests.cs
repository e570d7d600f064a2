/*
 * Exercises the plain data records without a drive: bit packing in BitField, StatusBitField and
 * CommandBitField, the byte buffer of DeviceInfo and the copy constructor of EventLoggerDataItem.
 */
using Xunit;

namespace PhloemCommWrapper.Tests
{
    public class DataRecordTests
    {
        [Fact]
        public void BitFieldIgnoresBitNumbersOutside0To31()
        {
            BitField bits = new BitField(0x80000001U);
            // Bit numbers 32 and -1 lie outside the 32-bit word, so both writes leave 0x80000001
            // unchanged and both reads answer false.
            bits.SetBitStatus(32, true);
            bits.SetBitStatus(-1, true);
            Assert.Equal(0x80000001U, bits.Word);
            Assert.True(bits.GetBitStatus(31));
            Assert.False(bits.GetBitStatus(32));
            Assert.False(bits.GetBitStatus(-1));
            bits.SetBitStatus(0, false);
            Assert.Equal(0x80000000U, bits.Word);
        }

        [Fact]
        public void StatusAndCommandNamesSitOnTheirBitsAndStopModePacksIntoBits1To3()
        {
            // Bits 3, 9 and 29 are the three flags asserted true; BIT_ReferenceGranted sits on
            // none of them.
            StatusBitField status = new StatusBitField { Word = (1U << 3) | (1U << 9) | (1U << 29) };
            Assert.True(status.BIT_Modulating);
            Assert.True(status.BIT_Fault);
            Assert.True(status.BIT_ControlGranted);
            Assert.False(status.BIT_ReferenceGranted);

            // StopMode keeps three bits. 13 is binary 1101, so 101, which is 5, lands in bits 1 to
            // 3, beside BIT_Start in bit 0 and BIT_RequestReference in bit 31.
            CommandBitField command = new CommandBitField { BIT_Start = true, BIT_RequestReference = true, StopMode = 13 };
            Assert.Equal(1U | (5U << 1) | (1U << 31), command.Word);
            Assert.Equal(5, command.StopMode);
            command.StopMode = 2;
            Assert.Equal(1U | (2U << 1) | (1U << 31), command.Word);
        }

        [Fact]
        public void DeviceInfoDataLenReallocatesAndTheDataReadsAsNumberOrText()
        {
            DeviceInfo info = new DeviceInfo { DataLen = 5 };
            byte[] bytes = { 0x78, 0x56, 0x34, 0x12, 0x41 };
            for (uint i = 0; i < 5; i++)
            {
                info.SetData(i, bytes[i]);
            }
            // The first four bytes are read low byte first: 78 56 34 12 gives 0x12345678.
            Assert.Equal(0x12345678U, info.GetDataAsUInt32());
            // With the default type the bytes give no text (null); type 34 turns each of the five
            // bytes into one character.
            Assert.Null(info.GetDataAsString());
            info.Type = 34;
            Assert.Equal("xV4\u0012A", info.GetDataAsString());

            // Setting DataLen replaces the buffer with zeros. With three bytes, GetDataAsUInt32
            // answers 0 even after byte 0 is set, and an empty buffer reads as empty text.
            info.DataLen = 3;
            Assert.Equal(0, info.GetData(0));
            info.SetData(0, 0x78);
            Assert.Equal(0U, info.GetDataAsUInt32());
            info.DataLen = 0;
            Assert.Equal("", info.GetDataAsString());
        }

        [Fact]
        public void EventLoggerDataItemCopySharesNoTimeObject()
        {
            EventLoggerDataItem item = new EventLoggerDataItem();
            item.TimeStart = new timeStartEvent { ticks = 10, days = 2 };
            item.OnTimeStart = new onTimeStartEvent { ticks = 20 };
            item.TimeEnd = new timeEndEvent(30, 3, 1);
            // The copy must own new time objects, so changing the original's ticks afterwards
            // leaves the copy at 10, 20 and 30.
            EventLoggerDataItem copy = new EventLoggerDataItem(item);
            item.TimeStart.ticks = 11;
            item.OnTimeStart.ticks = 21;
            item.TimeEnd.ticks = 31;
            Assert.Equal(10U, copy.TimeStart.ticks);
            Assert.Equal(2, copy.TimeStart.days);
            Assert.Equal(20U, copy.OnTimeStart.ticks);
            Assert.Equal(30U, copy.TimeEnd.ticks);
        }
    }
}
