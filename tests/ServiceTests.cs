/*
 * Runs the service functions of drive 0: fault and event loggers, safety management, data logger
 * configuration and partitions. Each logger pairs a read call that fetches data into the wrapper
 * with getters that return what the last read fetched, so counts are 0 before the first read.
 * Refused calls answer 1.
 */
using Xunit;

namespace PhloemCommWrapper.Tests
{
    /// <summary>
    /// Fault and event loggers, safety management, data logger and partitions on drive 0.
    /// </summary>
    public class ServiceTests : DriveFixture
    {
        [Fact]
        public void FaultLoggerCountsRecordsItemsAndDataItems()
        {
            // The count stays 0 until the read; the logger then reports five faults with latest
            // index 4.
            Assert.Equal(0U, W.FaultLogger_GetNumberOfFaultsInLogger(0, 0));
            Assert.Equal(0, W.FaultLogger_ReadFaultNumberAndLatestIndex(0, 0));
            Assert.Equal(5U, W.FaultLogger_GetNumberOfFaultsInLogger(0, 0));
            Assert.Equal(4U, W.FaultLogger_GetLatestIndex(0, 0));
            Assert.Equal(0, W.FaultLogger_ReadFaultInterfaceItems(0, 0));
            Assert.Equal(2U, W.FaultLogger_GetNumberOfFaultInterfaceItems(0, 0));
            // Fault id 2 has a name; the unknown id 3 answers empty text.
            Assert.Equal("Current", W.FaultLogger_GetNameOfFaultId(0, 0, 2));
            Assert.Equal("", W.FaultLogger_GetNameOfFaultId(0, 0, 3));

            // Each read replaces the previous data items: first 4 items, then 2 for the read with
            // a count of 2, then 4 for the full read.
            Assert.Equal(0, W.FaultLogger_ReadBasicFaultData(0, 0, 4, 1, 10));
            Assert.Equal(4U, W.FaultLogger_GetNumberOfFaultDataItems(0, 0));
            Assert.Equal(0, W.FaultLogger_ReadBasicFaultData(0, 0, 4, 0, 2));
            Assert.Equal(2U, W.FaultLogger_GetNumberOfFaultDataItems(0, 0));
            Assert.Equal(0, W.FaultLogger_ReadFullFaultData(0, 0, 4, 3, 10));
            Assert.Equal(4U, W.FaultLogger_GetNumberOfFaultDataItems(0, 0));

            // Index 5 is past the latest index 4 and is refused, as is a count of 40000.
            Assert.Equal(1, W.FaultLogger_ReadBasicFaultData(0, 0, 5, 0, 1));
            Assert.Equal(1, W.FaultLogger_ReadBasicFaultData(0, 0, 4, 0, 40000));
        }

        [Fact]
        public void EventLoggersAnswerEachForItself()
        {
            Assert.Equal(2, W.GetNumberOfEventLoggers(0, 0));
            // Each logger keeps its own counts and lists. Logger 0 holds three events and logger 1
            // holds one, and interface items read for logger 1 leave logger 0 at 0.
            W.EventLogger_ReadEventNumberAndLatestIndex(0, 0, 0);
            Assert.Equal(0, W.EventLogger_ReadEventNumberAndLatestIndex(0, 0, 1));
            Assert.Equal(3U, W.EventLogger_GetNumberOfEventsInLogger(0, 0, 0));
            Assert.Equal(1U, W.EventLogger_GetNumberOfEventsInLogger(0, 0, 1));
            Assert.Equal(0U, W.EventLogger_GetLatestIndex(0, 0, 1));
            Assert.Equal(0, W.EventLogger_ReadEventInterfaceItems(0, 0, 1));
            Assert.Equal(2U, W.EventLogger_GetNumberOfEventInterfaceItems(0, 0, 1));
            Assert.Equal(0U, W.EventLogger_GetNumberOfEventInterfaceItems(0, 0, 0));

            // Basic event data read for logger 0 gives three items and leaves logger 1 empty.
            // Index 1 is past logger 1's latest index 0, so that read is refused.
            Assert.Equal(0, W.EventLogger_ReadBasicEventData(0, 0, 0, 2, 0, 5));
            Assert.Equal(3U, W.EventLogger_GetNumberOfEventDataItems(0, 0, 0));
            Assert.Equal(0U, W.EventLogger_GetNumberOfEventDataItems(0, 0, 1));
            Assert.Equal(1, W.EventLogger_ReadBasicEventData(0, 0, 1, 1, 0, 5));
        }

        [Fact]
        public void SafetyManagementNeedsTheSafetyPasswordWhichCanBeChanged()
        {
            byte[] password = { 1, 2, 3, 4, 5, 6, 7, 8 };
            byte[] newPassword = { 8, 7, 6, 5, 4, 3, 2, 1 };
            // Reset and invalidate are refused before a safety log in, and a log in with the wrong
            // password is refused too.
            Assert.Equal(1, W.SafetyManagement_ResetModule(0, 0));
            Assert.Equal(1, W.SafetyManagement_InvalidateConfiguration(0, 0));
            Assert.Equal(1, W.SafetyManagement_LogIn(0, 0, newPassword));
            Assert.Equal(0, W.SafetyManagement_LogIn(0, 0, password));
            Assert.Equal(0, W.SafetyManagement_ResetModule(0, 0));
            Assert.Equal(0, W.SafetyManagement_InvalidateConfiguration(0, 0));

            // The change is refused when the first argument is not the current password; after a
            // change only the new password logs in.
            Assert.Equal(1, W.SafetyManagement_ChangePassword(0, 0, newPassword, newPassword));
            Assert.Equal(0, W.SafetyManagement_ChangePassword(0, 0, password, newPassword));
            Assert.Equal(0, W.SafetyManagement_LogIn(0, 0, newPassword));
            Assert.Equal(1, W.SafetyManagement_LogIn(0, 0, password));
        }

        [Fact]
        public void DataLoggerChecksItsSignalsLoggersAndActiveFunctions()
        {
            DLOG_SIGNAL[] signals = { new DLOG_SIGNAL { type = 1, id = 0x0101 }, new DLOG_SIGNAL { type = 1, id = 0x0207, dataformat = 2 } };
            // Ids 0x0101 and 0x0207 name existing parameters, so logger 3 accepts the
            // configuration. With the unknown id 0x0105, logger 5 refuses it, and a command to the
            // unconfigured logger 5 is refused as well.
            Assert.Equal(0, W.WriteDataLoggerConfiguration(0, 0, 3, 0, 10, 1, 0, signals));
            signals[1].id = 0x0105;
            Assert.Equal(1, W.WriteDataLoggerConfiguration(0, 0, 5, 0, 10, 1, 0, signals));
            Assert.Equal(1, W.WriteDataLoggerCommand(0, 0, 5, 1));
            Assert.Equal(0, W.WriteDataLoggerCommand(0, 0, 3, 1));

            DLOG_TRIGGER_SIGNAL[] trigger = { new DLOG_TRIGGER_SIGNAL { type = 1, id = 0x0101, level = 5 }, new DLOG_TRIGGER_SIGNAL { type = 1, id = 0x0207 } };
            // The first two trigger calls are refused. The second succeeds unchanged once
            // DataLoggerActiveFunctionConfig has configured 4, and it is refused again when a
            // trigger signal names the unknown id 0x0105.
            Assert.Equal(1, W.WriteDataLoggerTriggerConfiguration(0, 0, 1, 0, 1, 0, trigger, new ushort[] { 3, 5 }, new ushort[0]));
            Assert.Equal(1, W.WriteDataLoggerTriggerConfiguration(0, 0, 1, 0, 1, 0, trigger, new ushort[] { 3 }, new ushort[] { 4 }));
            Assert.Equal(0, W.DataLoggerActiveFunctionConfig(0, 0, 4, 1, 10, 1, 1, 0x0101, 0, new ushort[] { 1, 2 }));
            Assert.Equal(0, W.WriteDataLoggerTriggerConfiguration(0, 0, 1, 0, 1, 0, trigger, new ushort[] { 3 }, new ushort[] { 4 }));
            trigger[1].id = 0x0105;
            Assert.Equal(1, W.WriteDataLoggerTriggerConfiguration(0, 0, 1, 0, 1, 0, trigger, new ushort[] { 3 }, new ushort[] { 4 }));
        }

        [Fact]
        public void PartitionsAreCreatedFromAPendingOneAndFoundByName()
        {
            // A property is refused before StartPartitionCreation, and a creation with an empty
            // name is refused.
            Assert.Equal(1, W.CreatePartitionProperty(0, 0, 1, 2));
            Assert.Equal(1, W.StartPartitionCreation(0, 0, 1, "", 0, 1024, 0));
            Assert.Equal(0, W.StartPartitionCreation(0, 0, 1, "Daten", 0, 1024, 0));
            Assert.Equal(0, W.CreatePartitionProperty(0, 0, 1, 2));
            // CreatePartition uses up the pending creation, so a second call is refused.
            Assert.Equal(0, W.CreatePartition(0, 0));
            Assert.Equal(1, W.CreatePartition(0, 0));
            Assert.Equal(0, W.ErasePartition(0, 0, "Daten"));
            // Once the partition is deleted its name is gone, so deleting or erasing it again is
            // refused.
            Assert.Equal(0, W.PartitionDelete(0, 0, 1, "Daten"));
            Assert.Equal(1, W.PartitionDelete(0, 0, 1, "Daten"));
            Assert.Equal(1, W.ErasePartition(0, 0, "Daten"));
        }
    }
}
