/*
 * Checks group and parameter records, value reads and writes, log in for a parameter above the
 * access level, drive time and timeout on drive 0 of channel 0. Most lookups take list positions.
 * Group_GetIndex maps a position to the drive's group index, so position 0 is group 1 and position
 * 1 is group 2. Param_GetValue and the status getters return what the last read or write left
 * behind.
 */
using Xunit;

namespace PhloemCommWrapper.Tests
{
    public class ParameterTests : DriveFixture
    {
        [Fact]
        public void GroupsAndParametersCarryTheirRecords()
        {
            Assert.Equal(2, W.Drive_GetNumberOfGroups(0, 0));
            Assert.Equal(2, W.Group_GetIndex(0, 0, 1));
            Assert.Equal("Monitor", W.Group_GetName(0, 0, 0));
            Assert.Equal(3, W.Group_GetStatusWord(0, 0, 0));
            Assert.Equal(2, W.Group_GetNumberOfParams(0, 0, 0));
            Assert.Equal(7, W.Param_GetIndex(0, 0, 1, 0));
            Assert.Equal("Speed", W.Param_GetName(0, 0, 0, 0));
            Assert.Equal("rpm", W.Param_GetUnitName(0, 0, 0, 0));
            Assert.Equal(3000U, W.Param_GetMaximum(0, 0, 0, 0));
            Assert.Equal(7, W.Param_GetEDSDataType(0, 0, 0, 0));
            Assert.Equal(9, W.Param_GetUnitID(0, 0, 0, 0));

            // Exists takes drive indexes, not positions. Group 2 and its parameter 7 exist; group
            // 3, and parameter 1 of group 2, do not.
            Assert.Equal(1, W.Group_Exists(0, 0, 2));
            Assert.Equal(0, W.Group_Exists(0, 0, 3));
            Assert.Equal(1, W.Param_Exists(0, 0, 2, 7));
            Assert.Equal(0, W.Param_Exists(0, 0, 2, 1));

            // Destroying the parameter list of group position 0 leaves zero parameters, and a
            // lookup on the removed parameter answers empty text.
            Assert.Equal(0, W.Group_DestroyParamList(0, 0, 0));
            Assert.Equal(0, W.Group_GetNumberOfParams(0, 0, 0));
            Assert.Equal("", W.Param_GetName(0, 0, 0, 0));
        }

        [Fact]
        public void ValueNamesBitPointerNamesAndTheDiscreteList()
        {
            // This parameter has three value names, so position 3 is past the end and answers
            // empty text.
            Assert.Equal(3, W.Param_GetNumberOfValueNames(0, 0, 0, 1));
            Assert.Equal("Hand", W.Param_GetValueName(0, 0, 0, 1, 2));
            Assert.Equal("", W.Param_GetValueName(0, 0, 0, 1, 3));
            Assert.Equal("DigIn A.1", W.Param_GetBitPointerValueName(0, 0, 0, 1, 0x101));

            // The discrete list is empty until Param_ReadDiscreteList fetches it.
            Assert.Equal(0, W.Param_GetLengthOfDiscreteList(0, 0, 0, 1));
            Assert.Equal(0, W.Param_ReadDiscreteList(0, 0, 0, 1));
            Assert.Equal(3, W.Param_GetLengthOfDiscreteList(0, 0, 0, 1));
            Assert.Equal(2U, W.Param_GetDiscreteListItem(0, 0, 0, 1, 2));
        }

        [Fact]
        public void ValuesAreReadWrittenCheckedAndRestored()
        {
            // Before the first read the cached value is 0.
            Assert.Equal(0U, W.Param_GetValue(0, 0, 0, 0));
            Assert.Equal(0, W.Param_ReadValue(0, 0, 0, 0));
            Assert.Equal(1500U, W.Param_GetValue(0, 0, 0, 0));

            Assert.Equal(0, W.Param_WriteValue(0, 0, 0, 0, 2500));
            Assert.Equal(0, W.Param_ReadValue(0, 0, 0, 0));
            Assert.Equal(2500U, W.Param_GetValue(0, 0, 0, 0));

            // 3001 is above the maximum 3000, so the write is refused and the writing status
            // records the failure; 99 is refused as well.
            Assert.Equal(1, W.Param_WriteValue(0, 0, 0, 0, 3001));
            Assert.Equal(1U, W.Param_GetWritingStatus(0, 0, 0, 0));
            Assert.True(W.Param_ValueWritingFailed(0, 0, 0, 0));
            Assert.Equal(1, W.Param_WriteValue(0, 0, 0, 0, 99));

            // Restoring the default takes effect on the drive; the next read gives 1000.
            Assert.Equal(0, W.Param_RestoreParamDefault(0, 0, 0, 0));
            Assert.Equal(0, W.Param_ReadValue(0, 0, 0, 0));
            Assert.Equal(1000U, W.Param_GetValue(0, 0, 0, 0));

            Assert.Equal(1, W.Param_ReadValue(0, 0, 0, 0, 1));
            Assert.True(W.Param_ValueReadingFailed(0, 0, 0, 0));
            Assert.Equal(0, W.Param_ReadValue(0, 0, 0, 0, 2));
            Assert.Equal(0U, W.Param_GetReadingStatus(0, 0, 0, 0));
        }

        [Fact]
        public void ReadParamValuesLeavesAnUnknownEntryAndAnswersOne()
        {
            // The high byte is the group index and the low byte the parameter index. 0x0101 reads
            // Speed as 1500 and 0x0207 reads 42. 0x0105 names no parameter, so its slot stays 0
            // and the call answers 1. A count of 1 reads only the first entry and succeeds.
            ushort[] groupIndexes = { 0x0101, 0x0105, 0x0207 };
            uint[] values = new uint[3];
            Assert.Equal(1, W.ReadParamValues(0, 0, 3, groupIndexes, values));
            Assert.Equal(new uint[] { 1500, 0, 42 }, values);
            Assert.Equal(0, W.ReadParamValues(0, 0, 1, groupIndexes, values));
        }

        [Fact]
        public void ParameterAboveTheLevelNeedsTheRightLogIn()
        {
            // The parameter at group position 1 is refused for read, write and interface read
            // until the right log in.
            Assert.Equal(1, W.Param_ReadValue(0, 0, 1, 0));
            Assert.Equal(1, W.Param_WriteValue(0, 0, 1, 0, 7));
            Assert.Equal(1, W.Param_ReadInterfaces(0, 0, 1, 0, 1));
            Assert.True(W.Param_InterfaceReadingFailed(0, 0, 1, 0));

            // A wrong password or an empty user name is refused and grants no access.
            Assert.Equal(1, W.LogIn(0, 0, "service", "4321"));
            Assert.Equal(1, W.LogIn(0, 0, "", "1234"));
            Assert.Equal(1, W.Param_ReadValue(0, 0, 1, 0));

            Assert.Equal(0, W.LogIn(0, 0, "service", "1234"));
            Assert.Equal(0, W.Param_ReadValue(0, 0, 1, 0));
            Assert.Equal(42U, W.Param_GetValue(0, 0, 1, 0));
            Assert.Equal(0, W.Group_ReadParameterInterfaces(0, 0, 1, 1));
            Assert.False(W.Param_InterfaceReadingFailed(0, 0, 1, 0));

            // Logging out removes the access again, so restoring the default is refused.
            Assert.Equal(0, W.LogOut(0, 0));
            Assert.Equal(1, W.Param_RestoreParamDefault(0, 0, 1, 0));
        }

        [Theory]
        [InlineData(1980, 1, 2, 0, 0, 1, 500, 1, 1500U)]
        [InlineData(1984, 3, 1, 23, 59, 59, 999, 1521, 86399999U)]
        public void SetTimeCountsDaysSince1980AndMillisecondsSinceMidnight(int year, int month, int day, int hour, int minute, int second, int millsecond, int days, uint ticks)
        {
            // Example: for 1984-03-01 23:59:59.999, the years 1980 to 1983 give 1461 days, plus 31
            // for January and 29 for February, so 1521 days; the time gives 86399999 ms, one less
            // than a whole day. The source stays as set.
            DRIVE_TIME_STRUCT time = new DRIVE_TIME_STRUCT { source = 3, year = year, month = month, day = day, hour = hour, minute = minute, second = second, millsecond = millsecond };
            Assert.Equal(0, W.SetTime(0, 0, time));
            Assert.Equal(days, time.days);
            Assert.Equal(ticks, time.ticks);
            Assert.Equal(3, time.source);
        }

        [Fact]
        public void TimeoutRoundTripsAndAnUnsignedMaximumGoesOutNegative()
        {
            Assert.Equal(300, W.GetTimeout(0, 0));
            Assert.Equal(0, W.SetTimeout(0, 0, 700));
            Assert.Equal(700, W.GetTimeout(0, 0));
            // uint.MaxValue goes out as -1, so it is refused and the timeout stays 700.
            Assert.Equal(1, W.SetTimeout(0, 0, uint.MaxValue));
            Assert.Equal(700, W.GetTimeout(0, 0));
        }
    }
}
