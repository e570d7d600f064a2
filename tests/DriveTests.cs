/*
 * Sends commands to drive 0 of channel 0, and to the faulted drive 1, and reads back status,
 * reference, command history, device information, connections and fault lists. Status is read in
 * two steps. ReadStatusAndReference fetches the words, and GetCmdRefStatus returns the fetched
 * word, index 0 for status and index 1 for the heartbeat. Calls answer 0 on success and 1 on
 * refusal.
 */
using System.Text;
using Xunit;

namespace PhloemCommWrapper.Tests
{
    /// <summary>
    /// Drive control, device information and connections on drive 0, active faults on drive 1.
    /// </summary>
    public class DriveTests : DriveFixture
    {
        /// <summary>
        /// Fetches first, because GetCmdRefStatus alone only returns the word from the last fetch,
        /// as the start inhibit test shows.
        /// </summary>
        private StatusBitField Status(int drive)
        {
            Assert.Equal(0, W.ReadStatusAndReference(0, drive));
            return new StatusBitField { Word = W.GetCmdRefStatus(0, drive, 0) };
        }

        [Fact]
        public void RunEnabledDriveModulatesWithTheWrittenReference()
        {
            CommandBitField command = new CommandBitField { BIT_Start = true, BIT_RunEnable = true, BIT_RequestControl = true, BIT_RequestReference = true };
            // With run enabled the drive modulates at the written reference 2500 and grants
            // control and reference; the reference comes back with its range 10 to 10000, scale
            // 100 and unit 4.
            Assert.Equal(0, W.WriteCommandReference(0, 0, command.Word, 2500));
            StatusBitField status = Status(0);
            Assert.True(status.BIT_Modulating && status.BIT_ControlGranted && status.BIT_ReferenceGranted && status.BIT_Started);
            Assert.Equal(2500U, W.GetCmdRefActualReference(0, 0));
            Assert.Equal(10U, W.GetCmdRefActualReferenceMin(0, 0));
            Assert.Equal(10000U, W.GetCmdRefActualReferenceMax(0, 0));
            Assert.Equal(100, W.GetCmdRefActualReferenceScale(0, 0));
            Assert.Equal(4, W.GetCmdRefActualReferenceUnit(0, 0));

            // Clearing only BIT_RunEnable leaves the drive ready to run but not modulating, and
            // the actual reference drops to 0.
            command.BIT_RunEnable = false;
            W.WriteCommandReference(0, 0, command.Word, 2500);
            status = Status(0);
            Assert.True(status.BIT_ReadyToRun);
            Assert.False(status.BIT_Modulating);
            Assert.Equal(0U, W.GetCmdRefActualReference(0, 0));
        }

        [Fact]
        public void StartInhibitRebootAndTheAuxStatusWord()
        {
            Assert.Equal(0, W.RequestStartInhibit(0, 0));
            // The aux status word is read directly and shows the inhibit at once, while the
            // fetched status word keeps its old value until Status fetches again.
            Assert.True(new StatusBitField { Word = W.ReadAuxStatusWord(0, 0, 0) }.BIT_Inhibit);
            Assert.False(new StatusBitField { Word = W.GetCmdRefStatus(0, 0, 0) }.BIT_Inhibit);
            StatusBitField status = Status(0);
            Assert.True(status.BIT_Inhibit);
            Assert.False(status.BIT_ReadyToRun);
            Assert.Equal(0, W.ReleaseStartInhibit(0, 0));
            Assert.True(Status(0).BIT_ReadyToRun);

            W.WriteReference(0, 0, 70);
            W.WriteCommandReference(0, 0, new CommandBitField { BIT_Start = true }.Word, 70);
            Assert.True(Status(0).BIT_Started);
            // Reboot clears the fetched status word to 0, and the next fetch shows BIT_Started
            // cleared.
            Assert.Equal(0, W.Reboot(0, 0, 1));
            Assert.Equal(0U, W.GetCmdRefStatus(0, 0, 0));
            Assert.False(Status(0).BIT_Started);
        }

        [Fact]
        public void CommandHistoryComesBackNewestFirst()
        {
            foreach (uint command in new uint[] { 1, 2, 3 })
            {
                Assert.Equal(0U, W.WriteCommand(0, 0, command));
            }
            // Reading two commands returns them newest first, 3 then 2; a slot beyond the read
            // count answers 0.
            Assert.Equal(0, W.ReadCommand(0, 0, 2));
            Assert.Equal(3U, W.GetCommand(0, 0, 0));
            Assert.Equal(2U, W.GetCommand(0, 0, 1));
            Assert.Equal(0U, W.GetCommand(0, 0, 2));
        }

        [Fact]
        public void DeviceInfoComesBackByIdWithHexTextForTypeZeroAndAClampedLength()
        {
            // A count of 0 with an empty id list is refused with 1.
            Assert.Equal(1, W.ReadDeviceInfo(0, 0, 0, new ushort[0]));
            // Structures come back in request order. Id 1 is type 35 with its data shown as hex
            // text. Id 2 carries 184 bytes whose byte i reads i. Id 9 is not available and has no
            // data.
            Assert.Equal(0, W.ReadDeviceInfo(0, 0, 3, new ushort[] { 1, 2, 9 }));
            Assert.Equal(3U, W.GetNumberOfDeviceInfoStructures(0, 0));
            DeviceInfo info = new DeviceInfo();
            Assert.Equal(0, W.GetDeviceInfo(0, 0, 0, info));
            Assert.Equal(2, info.InterfaceVersion);
            Assert.True(info.InformationAvailable);
            Assert.Equal(35, info.Type);
            Assert.Equal("1FA0", info.GetDataAsString());
            W.GetDeviceInfo(0, 0, 1, info);
            Assert.Equal(184U, info.DataLen);
            Assert.Equal(183, info.GetData(183));
            W.GetDeviceInfo(0, 0, 2, info);
            Assert.Equal(9, info.InfoEnumNumber);
            Assert.False(info.InformationAvailable);
            Assert.Equal(0U, info.DataLen);
            Assert.Equal(3U, W.GetAdaptiveProgramEngineInterfaceVersion(0, 0));
        }

        [Fact]
        public void DeviceInfoWrittenFromTextAndBytesReadsBack()
        {
            DeviceInfo info = new DeviceInfo();
            W.ReadDeviceInfo(0, 0, 1, new ushort[] { 3 });
            W.GetDeviceInfo(0, 0, 0, info);
            Assert.Equal("Pump v1.2", info.GetDataAsString());

            // After text is written to id 3 and the bytes 0x12 and 0xAB to id 4, reading back
            // gives the new text and the four ASCII hex characters 12AB.
            Assert.Equal(0, W.WriteDeviceInfo(0, 0, 3, "Pump v2"));
            Assert.Equal(0, W.WriteDeviceInfo(0, 0, 4, new byte[] { 0x12, 0xAB }));
            W.ReadDeviceInfo(0, 0, 2, new ushort[] { 3, 4 });
            W.GetDeviceInfo(0, 0, 0, info);
            Assert.Equal("Pump v2", info.GetDataAsString());
            W.GetDeviceInfo(0, 0, 1, info);
            Assert.Equal("12AB", Encoding.ASCII.GetString(new[] { info.GetData(0), info.GetData(1), info.GetData(2), info.GetData(3) }));
        }

        [Fact]
        public void ConnectionsAreCheckedByVersionOpenStateAndLogIn()
        {
            // Connection version 2 is accepted and version 3 refused. Closing a DCP channel that
            // was never opened answers 1; opening it and then closing it both answer 0.
            Assert.Equal(0, W.RequestConnection(0, 0, 7, 2));
            Assert.Equal(1, W.RequestConnection(0, 0, 7, 3));
            Assert.Equal(1, W.DCP_ChannelOpen(0, 0, false, 5));
            Assert.Equal(0, W.DCP_ChannelOpen(0, 0, true, 5));
            Assert.Equal(0, W.DCP_ChannelOpen(0, 0, false, 5));
            // The authentication command is refused until a log in. The salt comes back as an
            // empty array in place of the one passed in.
            Assert.Equal(1, W.SendAuthenticationDataProcessCommand(0, 0, 1));
            W.LogIn(0, 0, "service", "1234");
            Assert.Equal(0, W.SendAuthenticationDataProcessCommand(0, 0, 1));
            byte[] salt = { 1 };
            Assert.Equal(0, W.ReadUserAuthenticationSharedSecretEncryptionSalt(0, 0, ref salt));
            Assert.Empty(salt);
        }

        [Fact]
        public void ActiveItemsAreReadByTypeAndNotificationsClearOnce()
        {
            // Drive 1 keeps one list per item type. Type 0 gives two basic faults and one aux
            // fault, type 1 gives other codes, and type 2 gives two basic items and no aux item.
            Assert.Equal(0, W.ReadFaultsAndWarnings(0, 1, 0));
            Assert.Equal(2, W.GetNumberOfBasicFaultItems(0, 1));
            Assert.Equal(8722U, W.GetBasicFaultCode(0, 1, 1));
            Assert.Equal(101U, W.GetBasicFaultCodeTextID(0, 1, 1));
            Assert.Equal(1, W.GetNumberOfAuxFaultItems(0, 1));
            Assert.Equal(5U, W.GetAuxFaultCode(0, 1, 0));
            Assert.Equal(500U, W.GetAuxFaultCodeTextID(0, 1, 0));
            W.ReadFaultsAndWarnings(0, 1, 1);
            Assert.Equal(300U, W.GetBasicFaultCode(0, 1, 0));
            Assert.Equal(700U, W.GetAuxFaultCodeTextID(0, 1, 0));
            W.ReadFaultsAndWarnings(0, 1, 2);
            Assert.Equal(2, W.GetNumberOfBasicFaultItems(0, 1));
            Assert.Equal(0, W.GetNumberOfAuxFaultItems(0, 1));

            // A notification clears only once: the second clear of 51 is refused, and the next
            // type 2 read leaves only code 50.
            Assert.Equal(0, W.ClearNotificationMessage(0, 1, 51));
            Assert.Equal(1, W.ClearNotificationMessage(0, 1, 51));
            W.ReadFaultsAndWarnings(0, 1, 2);
            Assert.Equal(1, W.GetNumberOfBasicFaultItems(0, 1));
            Assert.Equal(50U, W.GetBasicFaultCode(0, 1, 0));
        }

        [Fact]
        public void ResetBitRemovesTheFaultsFromStatusAndHeartbeat()
        {
            StatusBitField status = Status(1);
            // The heartbeat word comes from the same fetch that Status just made.
            HeartBeatInfo heartbeat = new HeartBeatInfo { Word = W.GetCmdRefStatus(0, 1, 1) };
            Assert.True(status.BIT_Fault && status.BIT_Warning && !status.BIT_ReadyToRun);
            Assert.True(heartbeat.BIT_Fault && heartbeat.BIT_Warning && heartbeat.BIT_Notification);

            // The reset bit clears the fault in both words and makes the drive ready, while the
            // warning stays set in the heartbeat.
            W.WriteCommandReference(0, 1, new CommandBitField { BIT_Reset = true }.Word, 0);
            status = Status(1);
            heartbeat.Word = W.GetCmdRefStatus(0, 1, 1);
            Assert.False(status.BIT_Fault);
            Assert.True(status.BIT_ReadyToRun);
            Assert.False(heartbeat.BIT_Fault);
            Assert.True(heartbeat.BIT_Warning);
        }
    }
}
