/*
 * Exposes a native drive-communication library as managed methods: most public methods pass their
 * channel, drive, group and parameter indexes straight to a Module1 function of the same name and
 * return its status or value unchanged. Where the native side takes arrays or text, the wrapper
 * copies managed data into pointers returned by Module1.ne, makes the call, copies any results
 * back, and passes each pointer to Module1.nd afterwards. Most outgoing strings are encoded as
 * zero-terminated UTF-8 by UnicodeToUTF8, and most returned strings are decoded by UTF8ToUnicode,
 * which turns a null pointer into an empty string. One block, m_pInfo, is set in the constructor
 * and shared by every GetDeviceInfo call, which unpacks a fixed byte layout from it into a
 * DeviceInfo. Dispose(true) passes that block to Module1.nd and destroys the channels, while the
 * finalizer only destroys the channels.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace PhloemCommWrapper
{
    public partial class PhloemWrapper : IDisposable
    {
        public unsafe PhloemWrapper()
        {
            // The pointer kept here is what every later GetDeviceInfo call hands to the native
            // side and then reads back. The 200 given to Module1.nc is the same figure
            // GetDeviceInfo uses to cap its reads at 16 + 184 = 200 bytes from the start of the
            // block.
            this.m_pInfo = Module1.nc(200);
        }

        /// <summary>
        /// The info block is handled before the channels are destroyed. Clearing the field means a
        /// second call passes null to Module1.nd instead of the same pointer a second time.
        /// </summary>
        private unsafe void ReleaseNativeResources()
        {
            Module1.nd(this.m_pInfo);
            this.m_pInfo = null;
            Module1._DestroyChannels();
        }

        /// <summary>
        /// Reads no instance field, so its work does not depend on what state the object is in when
        /// the finalizer runs.
        /// </summary>
        private void FinalizeNativeResources()
        {
            Module1._DestroyChannels();
        }

        /// <summary>
        /// The channel list is state held by the native library, not by this object. The wrapper
        /// keeps no list, count or index of its own, so every channel count and index comes
        /// straight from Module1.
        /// </summary>
        public int BrowseChannels()
        {
            return Module1._BrowseChannels();
        }

        /// <summary>
        /// Public counterpart of the call that both dispose paths make; a later Dispose still calls
        /// _DestroyChannels again.
        /// </summary>
        public void DestroyChannels()
        {
            Module1._DestroyChannels();
        }

        public int Refresh()
        {
            return Module1._Refresh();
        }

        /// <summary>
        /// This count is the only bound on iChannel for the Channel_ methods below. The wrapper
        /// checks no index range, so an out-of-range index reaches the native call unchanged.
        /// </summary>
        public int GetNumberOfChannels()
        {
            return Module1._GetNumberOfChannels();
        }

        public uint Channel_GetPortType(int iChannel)
        {
            return Module1._Channel_GetPortType(iChannel);
        }

        public unsafe string Channel_GetPortTypeName(int iChannel)
        {
            // The three channel strings (port type name, port address, channel name) are built by
            // the string constructor directly from the returned pointer, not through UTF8ToUnicode
            // like the Drive_, Group_ and Param_ names.
            return new string(Module1._Channel_GetPortTypeName(iChannel));
        }

        public unsafe string Channel_GetPortAddress(int iChannel)
        {
            return new string(Module1._Channel_GetPortAddress(iChannel));
        }

        /// <summary>
        /// U1 marshals the result as a single byte when the method is called across an interop
        /// boundary; inside managed code it is an ordinary bool.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Channel_IsDynamic(int iChannel)
        {
            return Module1._Channel_IsDynamic(iChannel);
        }

        /// <summary>
        /// BrowseDrives, GetNumberOfDrives and DestroyDriveList all take the same channel index.
        /// The wrapper keeps no drive list, so it neither checks nor remembers which channels have
        /// been browsed.
        /// </summary>
        public int Channel_BrowseDrives(int iChannel)
        {
            return Module1._Channel_BrowseDrives(iChannel);
        }

        public int Channel_DestroyDriveList(int iChannel)
        {
            return Module1._Channel_DestroyDriveList(iChannel);
        }

        public int Channel_GetNumberOfDrives(int iChannel)
        {
            return Module1._Channel_GetNumberOfDrives(iChannel);
        }

        public unsafe string Channel_GetName(int iChannel)
        {
            return new string(Module1._Channel_GetName(iChannel));
        }

        /// <summary>
        /// Returns the native status unchanged; the wrapper keeps no record of whether
        /// communication on a channel is open.
        /// </summary>
        public int InitCommunication(int iChannel)
        {
            return Module1._InitCommunication(iChannel);
        }

        public int CloseCommunication(int iChannel)
        {
            return Module1._CloseCommunication(iChannel);
        }

        /// <summary>
        /// Group lists follow the same pattern as drive lists, addressed by channel and drive
        /// together; the count from Drive_GetNumberOfGroups is the caller's only bound for group
        /// indexes.
        /// </summary>
        public int Drive_BrowseGroups(int iChannel, int iDrive)
        {
            return Module1._Drive_BrowseGroups(iChannel, iDrive);
        }

        public int Drive_DestroyGroupList(int iChannel, int iDrive)
        {
            return Module1._Drive_DestroyGroupList(iChannel, iDrive);
        }

        public int Drive_GetNumberOfGroups(int iChannel, int iDrive)
        {
            return Module1._Drive_GetNumberOfGroups(iChannel, iDrive);
        }

        public unsafe string Drive_GetName(int iChannel, int iDrive)
        {
            // Decoded through UTF8ToUnicode, so a null name pointer arrives as an empty string
            // instead of raising an exception.
            return UTF8ToUnicode(Module1._Drive_GetName(iChannel, iDrive));
        }

        public int ReadStatusAndReference(int iChannel, int iDrive)
        {
            return Module1._ReadStatusAndReference(iChannel, iDrive);
        }

        public uint ReadAuxStatusWord(int iChannel, int iDrive, uint type)
        {
            // The type selector is forwarded as given; the returned word is raw and not
            // interpreted here.
            return Module1._ReadAuxStatusWord(iChannel, iDrive, type);
        }

        public int WriteCommandReference(int iChannel, int iDrive, uint command, uint reference)
        {
            return Module1._WriteCommandReference(iChannel, iDrive, command, reference);
        }

        public uint GetCmdRefStatus(int iChannel, int iDrive, int iStatusword)
        {
            // The GetCmdRef getters return native values as raw uint or ushort. No scaling is
            // applied here, not even with the value GetCmdRefActualReferenceScale returns.
            return Module1._GetCmdRefStatus(iChannel, iDrive, iStatusword);
        }

        public uint GetCmdRefActualReference(int iChannel, int iDrive)
        {
            return Module1._GetCmdRefActualReference(iChannel, iDrive);
        }

        public uint GetCmdRefActualReferenceMin(int iChannel, int iDrive)
        {
            return Module1._GetCmdRefActualReferenceMin(iChannel, iDrive);
        }

        public uint GetCmdRefActualReferenceMax(int iChannel, int iDrive)
        {
            return Module1._GetCmdRefActualReferenceMax(iChannel, iDrive);
        }

        public ushort GetCmdRefActualReferenceScale(int iChannel, int iDrive)
        {
            return Module1._GetCmdRefActualReferenceScale(iChannel, iDrive);
        }

        public ushort GetCmdRefActualReferenceUnit(int iChannel, int iDrive)
        {
            return Module1._GetCmdRefActualReferenceUnit(iChannel, iDrive);
        }

        public int ReadCommand(int iChannel, int iDrive, int numberOfCommands)
        {
            return Module1._ReadCommand(iChannel, iDrive, numberOfCommands);
        }

        public uint WriteCommand(int iChannel, int iDrive, uint iCommand)
        {
            // Unlike most writes in this class, the native result comes back as a uint rather than
            // an int.
            return Module1._WriteCommand(iChannel, iDrive, iCommand);
        }

        public uint GetCommand(int iChannel, int iDrive, int iCommand)
        {
            return Module1._GetCommand(iChannel, iDrive, iCommand);
        }

        public int WriteReference(int iChannel, int iDrive, uint @ref)
        {
            return Module1._WriteReference(iChannel, iDrive, @ref);
        }

        public int Group_Exists(int iChannel, int iDrive, int iGroupIndex)
        {
            // Takes a group index rather than a list position; the result is the native int
            // unchanged.
            return Module1._Group_Exists(iChannel, iDrive, iGroupIndex);
        }

        public unsafe int ReadDeviceInfo(int iChannel, int iDrive, int numberOfIds, ushort[] pInfoEnumNumber)
        {
            // A count below 1 returns 1 at once, with no native call and nothing passed to
            // Module1.ne or Module1.nd.
            if (numberOfIds < 1)
            {
                return 1;
            }
            // Two bytes per id: shifting the count left by 1 doubles it, so 3 ids ask Module1.ne
            // for 6 bytes. pInfoEnumNumber must hold at least numberOfIds entries, or the managed
            // array read below throws IndexOutOfRangeException.
            ushort* pIds = (ushort*)Module1.ne((uint)numberOfIds << 1);
            for (int index = 0; index < numberOfIds; index++)
            {
                pIds[index] = pInfoEnumNumber[index];
            }
            // Only the first numberOfIds entries are sent, and any further array items are
            // ignored. The result is held in a local so the pointer can go to Module1.nd before
            // returning.
            int result = Module1._ReadDeviceInfo(iChannel, iDrive, numberOfIds, pIds);
            Module1.nd(pIds);
            return result;
        }

        public uint GetAdaptiveProgramEngineInterfaceVersion(int iChannel, int iDrive)
        {
            return Module1._GetAdaptiveProgramEngineInterfaceVersion(iChannel, iDrive);
        }

        public uint GetNumberOfDeviceInfoStructures(int iChannel, int iDrive)
        {
            return (uint)Module1._GetNumberOfDeviceInfoStructures(iChannel, iDrive);
        }

        public unsafe int GetDeviceInfo(int iChannel, int iDrive, int i, DeviceInfo pDeviceInfo)
        {
            // The native side writes into m_pInfo, the one block shared by every call on this
            // object, so each call overwrites the previous contents. The status is kept to return
            // at the end, and the fields below are unpacked whatever status comes back.
            int result = Module1._GetDeviceInfo(iChannel, iDrive, i, this.m_pInfo);
            // Layout read below: ushort at offset 4, ushort at 6, a flag byte at 8, a type byte at
            // 9, a uint length at 12, and data from 16 on. Bytes 0 to 3 and 10 to 11 are not read.
            byte* pRaw = (byte*)this.m_pInfo;
            pDeviceInfo.InterfaceVersion = *(ushort*)(pRaw + 4);
            pDeviceInfo.InfoEnumNumber = *(ushort*)(pRaw + 6);
            // Any nonzero flag byte counts as true, not only 1.
            pDeviceInfo.InformationAvailable = pRaw[8] > 0;
            byte type = pRaw[9];
            uint dataLen = *(uint*)(pRaw + 12);
            // Caps the length at 184 so reads stop at offset 16 + 184 = 200. A reported length of
            // 300 reads 184 bytes, and a length of 20 reads 20.
            if (dataLen > 200U - 16U)
            {
                dataLen = 200U - 16U;
            }
            // Type 0 is turned into text. Each data byte becomes two uppercase hex digits, and the
            // DeviceInfo receives type 35 together with those digit bytes instead of the raw
            // bytes.
            if (type == 0)
            {
                StringBuilder hexText = new StringBuilder();
                for (uint index = 0U; index < dataLen; index++)
                {
                    // X2 pads to two digits, so 0x0A gives "0A", and the bytes 0x1A 0x2B 0x0A give
                    // "1A2B0A".
                    hexText.AppendFormat("{0:X2}", pRaw[16U + index]);
                }
                // Hex digits are ASCII, so UTF-8 gives one byte per digit and DataLen becomes
                // twice the raw length. Three raw bytes give 6, and the 184-byte cap gives at most
                // 368.
                byte[] bytes = Encoding.UTF8.GetBytes(hexText.ToString());
                pDeviceInfo.Type = 35;
                pDeviceInfo.DataLen = (uint)bytes.Length;
                for (int index = 0; index < bytes.Length; index++)
                {
                    pDeviceInfo.SetData((uint)index, bytes[index]);
                }
            }
            else
            {
                // Any other type keeps its own code and gets the capped raw bytes copied
                // unchanged.
                pDeviceInfo.Type = type;
                pDeviceInfo.DataLen = dataLen;
                for (uint index = 0U; index < pDeviceInfo.DataLen; index++)
                {
                    pDeviceInfo.SetData(index, pRaw[16U + index]);
                }
            }
            return result;
        }

        public unsafe int WriteDeviceInfo(int iChannel, int iDrive, ushort infoEnumNumber, string sData)
        {
            // Stays null for an empty string, so the native call gets a null pointer with length
            // 0. A null sData throws NullReferenceException at sData.Length before any native
            // call.
            byte* pData = null;
            if (sData.Length > 0)
            {
                pData = (byte*)Module1.ne((uint)sData.Length);
                for (int index = 0; index < sData.Length; index++)
                {
                    // Each char is narrowed to its low 8 bits with no encoding step, so 'A'
                    // (U+0041) gives 0x41 and 'é' (U+00E9) gives 0xE9. The length sent is the char
                    // count, at one byte per char.
                    pData[index] = (byte)sData[index];
                }
            }
            int result = Module1._WriteDeviceInfo(iChannel, iDrive, infoEnumNumber, sData.Length, pData);
            Module1.nd(pData);
            return result;
        }

        public unsafe int WriteDeviceInfo(int iChannel, int iDrive, ushort infoEnumNumber, byte[] data)
        {
            // Bytes are copied unchanged. Unlike the string overload, this one always gets a
            // pointer from Module1.ne, even for an empty array, and a null array throws at
            // data.Length.
            int length = data.Length;
            byte* pData = (byte*)Module1.ne((uint)length);
            for (int index = 0; index < length; index++)
            {
                pData[index] = data[index];
            }
            int result = Module1._WriteDeviceInfo(iChannel, iDrive, infoEnumNumber, length, pData);
            Module1.nd(pData);
            return result;
        }

        public int RequestConnection(int iChannel, int iDrive, uint connectionIdentifier, uint versionNumber)
        {
            return Module1._RequestConnection(iChannel, iDrive, connectionIdentifier, versionNumber);
        }

        public int DCP_ChannelOpen(int iChannel, int iDrive, [MarshalAs(UnmanagedType.U1)] bool bOpen, uint profile)
        {
            // U1 sends the flag to the native call as a single byte; the profile value is
            // forwarded unchanged.
            return Module1._DCP_ChannelOpen(iChannel, iDrive, bOpen, profile);
        }

        public unsafe int LogIn(int iChannel, int iDrive, string userName, string password)
        {
            // Both strings become zero-terminated UTF-8. A null or empty user name or password is
            // sent as a null pointer rather than as an empty string.
            sbyte* pUserName = this.UnicodeToUTF8(userName);
            sbyte* pPassword = this.UnicodeToUTF8(password);
            int result = Module1._Login(iChannel, iDrive, pUserName, pPassword);
            // UnicodeToUTF8 leaves each converted string to its caller, so both are passed to
            // Module1.nd here once the native call has returned.
            Module1.nd(pUserName);
            Module1.nd(pPassword);
            return result;
        }

        public int LogOut(int iChannel, int iDrive)
        {
            return Module1._Logout(iChannel, iDrive);
        }

        public int ReadFaultsAndWarnings(int iChannel, int iDrive, int type)
        {
            // The type selector is forwarded unchanged. The fault counts and codes are then read
            // through the getters below, which take no type argument.
            return Module1._ReadFaultsAndWarnings(iChannel, iDrive, type);
        }

        public int GetNumberOfBasicFaultItems(int iChannel, int iDrive)
        {
            // Basic and aux fault items each have their own count. The getters pass i through
            // unchecked, so these counts are the caller's only bounds.
            return Module1._GetNumberOfBasicFaultItems(iChannel, iDrive);
        }

        public uint GetBasicFaultCode(int iChannel, int iDrive, int i)
        {
            return Module1._GetBasicFaultCode(iChannel, iDrive, i);
        }

        public uint GetBasicFaultCodeTextID(int iChannel, int iDrive, int i)
        {
            return Module1._GetBasicFaultCodeTextID(iChannel, iDrive, i);
        }

        public int GetNumberOfAuxFaultItems(int iChannel, int iDrive)
        {
            return Module1._GetNumberOfAuxFaultItems(iChannel, iDrive);
        }

        public uint GetAuxFaultCode(int iChannel, int iDrive, int i)
        {
            return Module1._GetAuxFaultCode(iChannel, iDrive, i);
        }

        public uint GetAuxFaultCodeTextID(int iChannel, int iDrive, int i)
        {
            return Module1._GetAuxFaultCodeTextID(iChannel, iDrive, i);
        }

        public int FaultLogger_ReadFaultNumberAndLatestIndex(int iChannel, int iDrive)
        {
            return Module1._FaultLogger_ReadFaultNumberAndLatestIndex(iChannel, iDrive);
        }

        public int FaultLogger_ReadFaultInterfaceItems(int iChannel, int iDrive)
        {
            return Module1._FaultLogger_ReadFaultInterfaceItems(iChannel, iDrive);
        }

        public int FaultLogger_ReadBasicFaultData(int iChannel, int iDrive, uint latestIndex, uint offset, int size)
        {
            // Narrowed to the native 16-bit types: latestIndex and offset keep their low 16 bits
            // and size becomes a short. So 70000 arrives as 4464 and a size of 40000 as -25536;
            // values must fit in 16 bits to pass unchanged.
            return Module1._FaultLogger_ReadBasicFaultData(iChannel, iDrive, (ushort)latestIndex, (ushort)offset, (short)size);
        }

        public int FaultLogger_ReadFullFaultData(int iChannel, int iDrive, ushort latestIndex, ushort offset, short size)
        {
            // Already takes the 16-bit types, so no narrowing happens in this overload.
            return Module1._FaultLogger_ReadFullFaultData(iChannel, iDrive, latestIndex, offset, size);
        }

        public uint FaultLogger_GetNumberOfFaultsInLogger(int iChannel, int iDrive)
        {
            return Module1._FaultLogger_GetNumberOfFaultsInLogger(iChannel, iDrive);
        }

        public uint FaultLogger_GetLatestIndex(int iChannel, int iDrive)
        {
            return Module1._FaultLogger_GetLatestIndex(iChannel, iDrive);
        }

        public uint FaultLogger_GetNumberOfFaultInterfaceItems(int iChannel, int iDrive)
        {
            return Module1._FaultLogger_GetNumberOfFaultInterfaceItems(iChannel, iDrive);
        }

        public uint FaultLogger_GetNumberOfFaultDataItems(int iChannel, int iDrive)
        {
            return Module1._FaultLogger_GetNumberOfFaultDataItems(iChannel, iDrive);
        }

        public unsafe string FaultLogger_GetNameOfFaultId(int iChannel, int iDrive, uint id)
        {
            // Decoded through UTF8ToUnicode, so an unknown id whose native result is a null
            // pointer gives an empty string.
            return UTF8ToUnicode(Module1._FaultLogger_GetNameOfFaultId(iChannel, iDrive, id));
        }

        public int GetNumberOfEventLoggers(int iChannel, int iDrive)
        {
            // This count is the caller's bound for iLogger in the EventLogger_ methods; none of
            // them checks it.
            return Module1._GetNumberOfEventLoggers(iChannel, iDrive);
        }

        public int EventLogger_ReadEventNumberAndLatestIndex(int iChannel, int iDrive, int iLogger)
        {
            return Module1._EventLogger_ReadEventNumberAndLatestIndex(iChannel, iDrive, iLogger);
        }

        public int EventLogger_ReadEventInterfaceItems(int iChannel, int iDrive, int iLogger)
        {
            return Module1._EventLogger_ReadEventInterfaceItems(iChannel, iDrive, iLogger);
        }

        public int EventLogger_ReadBasicEventData(int iChannel, int iDrive, int iLogger, uint latestIndex, uint offset, int size)
        {
            // Same narrowing as FaultLogger_ReadBasicFaultData: latestIndex and offset keep their
            // low 16 bits and size becomes a short.
            return Module1._EventLogger_ReadBasicEventData(iChannel, iDrive, iLogger, (ushort)latestIndex, (ushort)offset, (short)size);
        }

        public uint EventLogger_GetNumberOfEventsInLogger(int iChannel, int iDrive, int iLogger)
        {
            return Module1._EventLogger_GetNumberOfEventsInLogger(iChannel, iDrive, iLogger);
        }

        public uint EventLogger_GetLatestIndex(int iChannel, int iDrive, int iLogger)
        {
            return Module1._EventLogger_GetLatestIndex(iChannel, iDrive, iLogger);
        }

        public uint EventLogger_GetNumberOfEventInterfaceItems(int iChannel, int iDrive, int iLogger)
        {
            return Module1._EventLogger_GetNumberOfEventInterfaceItems(iChannel, iDrive, iLogger);
        }

        public uint EventLogger_GetNumberOfEventDataItems(int iChannel, int iDrive, int iLogger)
        {
            return Module1._EventLogger_GetNumberOfEventDataItems(iChannel, iDrive, iLogger);
        }

        public int SetTime(int iChannel, int iDrive, DRIVE_TIME_STRUCT driveTime)
        {
            // The conversion must run first. The native call receives only the days and ticks
            // fields, never year, month or the other date and time fields.
            this.ConvertDateToTicks(driveTime);
            return Module1._SetTime(iChannel, iDrive, driveTime.days, driveTime.ticks);
        }

        public int RequestStartInhibit(int iChannel, int iDrive)
        {
            return Module1._RequestStartInhibit(iChannel, iDrive);
        }

        public int ReleaseStartInhibit(int iChannel, int iDrive)
        {
            return Module1._ReleaseStartInhibit(iChannel, iDrive);
        }

        public int Reboot(int iChannel, int iDrive, ushort command)
        {
            // The command is forwarded as a ushort unchanged; the wrapper gives no meaning to its
            // values.
            return Module1._Reboot(iChannel, iDrive, command);
        }

        public int ClearNotificationMessage(int iChannel, int iDrive, uint notification)
        {
            return Module1._ClearNotificationMessage(iChannel, iDrive, notification);
        }

        public unsafe int ReadParamValues(int iChannel, int iDrive, int size, ushort[] pGroupIndex, uint[] pValue)
        {
            // Two bytes per group index. The test keeps the shift from overflowing: up to
            // 2147483647 the count is doubled, and anything larger, including a negative size read
            // as uint, asks for uint.MaxValue bytes. A size of 5 asks for 10.
            uint groupIndexBytes = (uint)size <= 2147483647U ? (uint)size << 1 : uint.MaxValue;
            ushort* pGroupIndexes = (ushort*)Module1.ne(groupIndexBytes);
            // Four bytes per value with the same guard: 1073741823 * 4 = 4294967292 still fits in
            // a uint, while one more would wrap. A size of 5 asks for 20.
            uint valueBytes = (uint)size <= 1073741823U ? (uint)size << 2 : uint.MaxValue;
            uint* pValues = (uint*)Module1.ne(valueBytes);
            // Both managed arrays must hold at least size entries. Values start at zero, so any
            // slot the native call leaves alone reads back as 0.
            for (int index = 0; index < size; index++)
            {
                pGroupIndexes[index] = pGroupIndex[index];
                pValues[index] = 0U;
            }
            int result = Module1._ReadParamValues(iChannel, iDrive, size, pGroupIndexes, pValues);
            // Both arrays are copied back, so the native call can rewrite the group indexes as
            // well as fill in the values. With size 0 the native call still runs and nothing is
            // copied.
            for (int index = 0; index < size; index++)
            {
                pGroupIndex[index] = pGroupIndexes[index];
                pValue[index] = pValues[index];
            }
            Module1.nd(pValues);
            Module1.nd(pGroupIndexes);
            return result;
        }

        public int ReadSupportedLanguages(int iChannel, int iDrive)
        {
            return Module1._ReadSupportedLanguages(iChannel, iDrive);
        }

        public int GetNumberOfSupportedLanguages(int iChannel, int iDrive)
        {
            // This count bounds i for GetSupportedLanguage. Language codes are passed to
            // ChangeLanguage and UploadAndParseLanguageFiles as raw uint values.
            return Module1._GetNumberOfSupportedLanguages(iChannel, iDrive);
        }

        public uint GetSupportedLanguage(int iChannel, int iDrive, int i)
        {
            return Module1._GetSupportedLanguage(iChannel, iDrive, i);
        }

        public int ChangeLanguage(int iChannel, int iDrive, uint langCode)
        {
            return Module1._ChangeLanguage(iChannel, iDrive, langCode);
        }

        public int UploadAndParseLanguageFiles(int iChannel, int iDrive, uint langCode)
        {
            return Module1._UploadAndParseLanguageFiles(iChannel, iDrive, langCode);
        }

        public unsafe int ReadAndParseOfflineLanguageFiles(List<string> fileNames, List<ConditionalParameter> parameterList)
        {
            int fileCount = fileNames.Count;
            // With no files the method returns -1 before anything goes to Module1.ne. An empty
            // parameter list is allowed and sends a count of 0.
            if (fileCount < 1)
            {
                return -1;
            }
            // One pointer slot per file. sizeof(sbyte*) is 4 in a 32-bit process and 8 in a 64-bit
            // one, so 3 files take 12 or 24 bytes.
            sbyte** pFileNames = (sbyte**)Module1.ne((uint)fileCount * (uint)sizeof(sbyte*));
            for (int index = 0; index < fileCount; index++)
            {
                // Each name is converted separately, and a null or empty name leaves a null
                // pointer in its slot.
                pFileNames[index] = this.UnicodeToUTF8(fileNames[index]);
            }
            // Group, index and value are split into three parallel arrays of 4-byte entries, so
            // entry k of each array comes from parameterList[k].
            int* pGroups = (int*)Module1.ne((uint)parameterList.Count * 4U);
            int* pIndexes = (int*)Module1.ne((uint)parameterList.Count * 4U);
            uint* pValues = (uint*)Module1.ne((uint)parameterList.Count * 4U);
            for (int index = 0; index < parameterList.Count; index++)
            {
                pGroups[index] = parameterList[index].Group;
                pIndexes[index] = parameterList[index].Index;
                pValues[index] = parameterList[index].Value;
            }
            int result = Module1._ReadAndParseOfflineLanguageFiles(pFileNames, fileCount, pGroups, pIndexes, pValues, parameterList.Count);
            // The name strings go to Module1.nd before the slot array that holds their pointers,
            // because the pointers are read from that array.
            for (int index = 0; index < fileCount; index++)
            {
                Module1.nd(pFileNames[index]);
            }
            Module1.nd(pFileNames);
            Module1.nd(pGroups);
            Module1.nd(pIndexes);
            Module1.nd(pValues);
            return result;
        }

        public void DestroyOffLineTexts(int phloemID)
        {
            // Takes an id rather than a channel and drive; DestroyAllOffLineTexts takes no id at
            // all.
            Module1._DestroyOfflineTexts(phloemID);
        }

        public void DestroyAllOffLineTexts()
        {
            Module1._DestroyAllOfflineTexts();
        }

        public unsafe int SafetyManagement_LogIn(int iChannel, int iDrive, byte[] password)
        {
            // The password is a fixed 8 bytes: only password[0] to password[7] are copied, and a
            // shorter array throws IndexOutOfRangeException.
            byte* pPassword = (byte*)Module1.ne(8U);
            for (int index = 0; index < 8; index++)
            {
                pPassword[index] = password[index];
            }
            int result = Module1._SafetyManagement_LogIn(iChannel, iDrive, pPassword);
            Module1.nd(pPassword);
            return result;
        }

        public unsafe int SafetyManagement_ChangePassword(int iChannel, int iDrive, byte[] oldPassword, byte[] newPassword)
        {
            byte* pOldPassword = (byte*)Module1.ne(8U);
            byte* pNewPassword = (byte*)Module1.ne(8U);
            // Both arrays are read in the same loop, so each needs at least 8 bytes; any bytes
            // past the eighth are ignored.
            for (int index = 0; index < 8; index++)
            {
                pOldPassword[index] = oldPassword[index];
                pNewPassword[index] = newPassword[index];
            }
            int result = Module1._SafetyManagement_ChangePassword(iChannel, iDrive, pOldPassword, pNewPassword);
            Module1.nd(pOldPassword);
            Module1.nd(pNewPassword);
            return result;
        }

        public int SafetyManagement_ResetModule(int iChannel, int iDrive)
        {
            return Module1._SafetyManagement_ResetModule(iChannel, iDrive);
        }

        public int SafetyManagement_InvalidateConfiguration(int iChannel, int iDrive)
        {
            return Module1._SafetyManagement_InvalidateConfiguration(iChannel, iDrive);
        }

        public int Group_BrowseParameters(int iChannel, int iDrive, int iGroup)
        {
            // BrowseParameters, GetNumberOfParams and DestroyParamList share the same iGroup. The
            // wrapper keeps no parameter list, so iParam values below are bounded only by the
            // native count.
            return Module1._Group_BrowseParameters(iChannel, iDrive, iGroup);
        }

        public int Group_DestroyParamList(int iChannel, int iDrive, int iGroup)
        {
            return Module1._Group_DestroyParamList(iChannel, iDrive, iGroup);
        }

        public int Group_GetNumberOfParams(int iChannel, int iDrive, int iGroup)
        {
            return Module1._Group_GetNumberOfParams(iChannel, iDrive, iGroup);
        }

        public int Group_GetIndex(int iChannel, int iDrive, int iGroup)
        {
            return Module1._Group_GetIndex(iChannel, iDrive, iGroup);
        }

        public int Param_Exists(int iChannel, int iDrive, int iGroupIndex, int iParamIndex)
        {
            // Takes group and parameter indexes in the same form as Group_Exists, not the list
            // positions iGroup and iParam used by the Param_ getters.
            return Module1._Param_Exists(iChannel, iDrive, iGroupIndex, iParamIndex);
        }

        public unsafe string Group_GetName(int iChannel, int iDrive, int iGroup)
        {
            // Decoded through UTF8ToUnicode, so a null pointer gives an empty string.
            return UTF8ToUnicode(Module1._Group_GetName(iChannel, iDrive, iGroup));
        }

        public int Group_ReadParameterInterfaces(int iChannel, int iDrive, int iGroup, byte interfaceMask)
        {
            // The mask is forwarded as one byte unchanged; its bits are not interpreted here.
            return Module1._Group_ReadParameterInterfaces(iChannel, iDrive, iGroup, interfaceMask);
        }

        public ushort Group_GetStatusWord(int iChannel, int iDrive, int iGroup)
        {
            return Module1._Group_GetStatusWord(iChannel, iDrive, iGroup);
        }

        public int Param_GetIndex(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetIndex(iChannel, iDrive, iGroup, iParam);
        }

        public unsafe string Param_GetName(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return UTF8ToUnicode(Module1._Param_GetName(iChannel, iDrive, iGroup, iParam));
        }

        public unsafe string Param_GetUnitName(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return UTF8ToUnicode(Module1._Param_GetUnitName(iChannel, iDrive, iGroup, iParam));
        }

        public int Param_ReadValue(int iChannel, int iDrive, int iGroup, int iParam, ushort u16Datatype)
        {
            // Two overloads reach the native read. This one forwards u16Datatype, and the one
            // below calls the four-argument native overload.
            return Module1._Param_ReadValue(iChannel, iDrive, iGroup, iParam, u16Datatype);
        }

        public int Param_ReadValue(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_ReadValue(iChannel, iDrive, iGroup, iParam);
        }

        public int Param_ReadInterfaces(int iChannel, int iDrive, int iGroup, int iParam, byte mask)
        {
            return Module1._Param_ReadInterfaces(iChannel, iDrive, iGroup, iParam, mask);
        }

        public uint Param_GetValue(int iChannel, int iDrive, int iGroup, int iParam)
        {
            // Values, limits and defaults come back as raw uint words. The wrapper applies no
            // datatype, sign or unit handling, so any such reading is left to the caller.
            return Module1._Param_GetValue(iChannel, iDrive, iGroup, iParam);
        }

        public ushort Param_GetStatusWord(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetStatusWord(iChannel, iDrive, iGroup, iParam);
        }

        public uint Param_GetMinimum(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetMinimum(iChannel, iDrive, iGroup, iParam);
        }

        public uint Param_GetMaximum(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetMaximum(iChannel, iDrive, iGroup, iParam);
        }

        public uint Param_GetDefaultValue(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetDefaultValue(iChannel, iDrive, iGroup, iParam);
        }

        public ushort Param_GetDatainfo(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetDatainfo(iChannel, iDrive, iGroup, iParam);
        }

        public byte Param_GetDisplayFormat(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetDisplayFormat(iChannel, iDrive, iGroup, iParam);
        }

        public byte Param_GetUnitID(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetUnitID(iChannel, iDrive, iGroup, iParam);
        }

        public int Param_WriteValue(int iChannel, int iDrive, int iGroup, int iParam, uint value)
        {
            return Module1._Param_WriteValue(iChannel, iDrive, iGroup, iParam, value);
        }

        public uint Param_GetReadingStatus(int iChannel, int iDrive, int iGroup, int iParam)
        {
            // The reading and writing status words are raw uint values; the three bool methods
            // below report their results through U1 marshalling.
            return Module1._Param_GetReadingStatus(iChannel, iDrive, iGroup, iParam);
        }

        public uint Param_GetWritingStatus(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetWritingStatus(iChannel, iDrive, iGroup, iParam);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Param_InterfaceReadingFailed(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_InterfaceReadingFailed(iChannel, iDrive, iGroup, iParam);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Param_ValueReadingFailed(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_ValueReadingFailed(iChannel, iDrive, iGroup, iParam);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Param_ValueWritingFailed(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_ValueWritingFailed(iChannel, iDrive, iGroup, iParam);
        }

        public int Param_ReadDiscreteList(int iChannel, int iDrive, int iGroup, int iParam)
        {
            // Read, length and item form one sequence on the same parameter. The wrapper checks i
            // against nothing, so the length is the caller's bound.
            return Module1._Param_ReadDiscreteList(iChannel, iDrive, iGroup, iParam);
        }

        public int Param_GetLengthOfDiscreteList(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetLengthOfDiscreteList(iChannel, iDrive, iGroup, iParam);
        }

        public uint Param_GetDiscreteListItem(int iChannel, int iDrive, int iGroup, int iParam, int i)
        {
            return Module1._Param_GetDiscreteListItem(iChannel, iDrive, iGroup, iParam, i);
        }

        private unsafe sbyte* UnicodeToUTF8(string str)
        {
            // Null and empty both give a null pointer, never a one-byte empty string; callers pass
            // the result to Module1.nd either way.
            if (string.IsNullOrEmpty(str))
            {
                return null;
            }
            byte[] bytes = new UTF8Encoding().GetBytes(str);
            // One extra byte holds the terminator. "Aé" encodes to 0x41 0xC3 0xA9, so 4 bytes are
            // requested and the last is set to 0.
            sbyte* pResult = (sbyte*)Module1.ne((uint)(bytes.Length + 1));
            for (int index = 0; index < bytes.Length; index++)
            {
                // Each byte is reinterpreted as an sbyte, so 0xC3 is stored as -61 with the same
                // bit pattern.
                pResult[index] = (sbyte)bytes[index];
            }
            pResult[bytes.Length] = 0;
            return pResult;
        }

        /// <summary>
        /// The inverse of UnicodeToUTF8: reads zero-terminated UTF-8 into a managed string. A null
        /// pointer gives an empty string.
        /// </summary>
        private unsafe string UTF8ToUnicode(sbyte* str)
        {
            if (str == null)
            {
                return "";
            }
            int length = 0;
            // Counts bytes up to the first zero, not characters: "é" is 2 bytes, so length is 2
            // and the decode below yields one char.
            while (str[length] != 0)
            {
                length++;
            }
            // The Encoding.UTF8 decoder replaces invalid byte sequences with U+FFFD instead of
            // throwing.
            return Encoding.UTF8.GetString((byte*)str, length);
        }

        /// <summary>
        /// Fills days with the whole days since 1 January 1980 and ticks with the milliseconds
        /// since midnight; the date and time fields are left as they are.
        /// </summary>
        private void ConvertDateToTicks(DRIVE_TIME_STRUCT driveTime)
        {
            // The DateTime constructor throws ArgumentOutOfRangeException for an impossible date
            // such as month 13 or day 30 of February. The time fields are not checked here.
            DateTime date = new DateTime(driveTime.year, driveTime.month, driveTime.day);
            // Counts whole days only, and the ushort holds 0 to 65535 days from the base. The day
            // after the base gives 1.
            driveTime.days = (ushort)(date - new DateTime(1980, 1, 1)).Days;
            // Example: 12:34:56.789 gives ((12*60+34)*60+56)*1000+789 = 45296789. The arithmetic
            // is done in int, and the largest time of day, 86399999, fits easily.
            driveTime.ticks = (uint)(((driveTime.hour * 60 + driveTime.minute) * 60 + driveTime.second) * 1000 + driveTime.millsecond);
        }

        public unsafe string Param_GetValueName(int iChannel, int iDrive, int iGroup, int iParam, uint itemValue)
        {
            // Turns one value of the parameter into its name text; a null native result gives an
            // empty string.
            return UTF8ToUnicode(Module1._Param_GetValueName(iChannel, iDrive, iGroup, iParam, itemValue));
        }

        public unsafe string Param_GetBitPointerValueName(int iChannel, int iDrive, int iGroup, int iParam, uint bitPointerValue)
        {
            return UTF8ToUnicode(Module1._Param_GetBitPointerValueName(iChannel, iDrive, iGroup, iParam, bitPointerValue));
        }

        public int Param_RestoreParamDefault(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_RestoreParamDefault(iChannel, iDrive, iGroup, iParam);
        }

        public uint Param_GetDataType(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetDataType(iChannel, iDrive, iGroup, iParam);
        }

        public int Param_GetEDSDataType(int iChannel, int iDrive, int iGroup, int iParam)
        {
            return Module1._Param_GetEDSDataType(iChannel, iDrive, iGroup, iParam);
        }

        public int Param_GetNumberOfValueNames(int iChannel, int iDrive, int iGroup, int iParam)
        {
            // The native count is cast to int before it is returned.
            return (int)Module1._Param_GetNumberOfValueNames(iChannel, iDrive, iGroup, iParam);
        }

        public unsafe string GetTextItem(int mapid, ulong id)
        {
            // Each text lookup has a mapid overload and a channel-and-drive overload with the same
            // native name, and the argument list alone decides which is called. Every result goes
            // through UTF8ToUnicode, so a null pointer comes back as an empty string.
            return UTF8ToUnicode(Module1._GetTextItem(mapid, id));
        }

        public unsafe string GetTextItem(int iChannel, int iDrive, ulong id)
        {
            return UTF8ToUnicode(Module1._GetTextItem(iChannel, iDrive, id));
        }

        public unsafe string GetTextItem32(int mapid, uint id)
        {
            // The 32 variants take a uint id, while the plain and 64 variants take a ulong. The
            // suffix chooses the native function, not just the id width.
            return UTF8ToUnicode(Module1._GetTextItem32(mapid, id));
        }

        public unsafe string GetTextItem32(int iChannel, int iDrive, uint id)
        {
            return UTF8ToUnicode(Module1._GetTextItem32(iChannel, iDrive, id));
        }

        public unsafe string GetTextItem64(int mapid, ulong id)
        {
            return UTF8ToUnicode(Module1._GetTextItem64(mapid, id));
        }

        public unsafe string GetTextItem64(int iChannel, int iDrive, ulong id)
        {
            return UTF8ToUnicode(Module1._GetTextItem64(iChannel, iDrive, id));
        }

        public unsafe string GetDefaultTextItem(int iChannel, int iDrive, ulong id)
        {
            // The default-text lookups exist only in channel-and-drive form, with the same id
            // widths as GetTextItem, GetTextItem32 and GetTextItem64.
            return UTF8ToUnicode(Module1._GetDefaultTextItem(iChannel, iDrive, id));
        }

        public unsafe string GetDefaultTextItem32(int iChannel, int iDrive, uint id)
        {
            return UTF8ToUnicode(Module1._GetDefaultTextItem32(iChannel, iDrive, id));
        }

        public unsafe string GetDefaultTextItem64(int iChannel, int iDrive, ulong id)
        {
            return UTF8ToUnicode(Module1._GetDefaultTextItem64(iChannel, iDrive, id));
        }

        public unsafe string GetParameterValueName(int mapid, uint group, uint parameter, uint value)
        {
            // These lookups take group and parameter as uint values together with a mapid or a
            // channel and drive, rather than the iGroup and iParam list positions of the Param_
            // methods.
            return UTF8ToUnicode(Module1._GetParameterValueName(mapid, group, parameter, value));
        }

        public unsafe string GetParameterValueName(int iChannel, int iDrive, uint group, uint parameter, uint value)
        {
            return UTF8ToUnicode(Module1._GetParameterValueName(iChannel, iDrive, group, parameter, value));
        }

        public unsafe string GetBitPointerValueName(int mapid, uint group, uint parameter, uint value)
        {
            return UTF8ToUnicode(Module1._GetBitPointerValueName(mapid, group, parameter, value));
        }

        public unsafe string GetBitPointerValueName(int iChannel, int iDrive, uint group, uint parameter, uint value)
        {
            return UTF8ToUnicode(Module1._GetBitPointerValueName(iChannel, iDrive, group, parameter, value));
        }

        public unsafe string GetParameterGroupName(int mapid, uint group)
        {
            return UTF8ToUnicode(Module1._GetParameterGroupName(mapid, group));
        }

        public unsafe string GetParameterGroupName(int iChannel, int iDrive, uint group)
        {
            return UTF8ToUnicode(Module1._GetParameterGroupName(iChannel, iDrive, group));
        }

        public unsafe string GetParameterName(int mapid, uint group, uint parameter)
        {
            return UTF8ToUnicode(Module1._GetParameterName(mapid, group, parameter));
        }

        public unsafe string GetParameterName(int iChannel, int iDrive, uint group, uint parameter)
        {
            return UTF8ToUnicode(Module1._GetParameterName(iChannel, iDrive, group, parameter));
        }

        public unsafe string GetUnitName(int mapid, uint unit)
        {
            return UTF8ToUnicode(Module1._GetUnitName(mapid, unit));
        }

        public unsafe string GetUnitName(int iChannel, int iDrive, uint unit)
        {
            return UTF8ToUnicode(Module1._GetUnitName(iChannel, iDrive, unit));
        }

        public unsafe string GetParameterBitName(int mapid, uint group, uint parameter, uint bit)
        {
            return UTF8ToUnicode(Module1._GetParameterBitName(mapid, group, parameter, bit));
        }

        public unsafe string GetParameterBitName(int iChannel, int iDrive, uint group, uint parameter, uint bit)
        {
            return UTF8ToUnicode(Module1._GetParameterBitName(iChannel, iDrive, group, parameter, bit));
        }

        public unsafe string GetParameterBitValueName(int mapid, uint group, uint parameter, uint bitValueName)
        {
            return UTF8ToUnicode(Module1._GetParameterBitValueName(mapid, group, parameter, bitValueName));
        }

        public unsafe string GetParameterBitValueName(int iChannel, int iDrive, uint group, uint parameter, uint bitValueName)
        {
            return UTF8ToUnicode(Module1._GetParameterBitValueName(iChannel, iDrive, group, parameter, bitValueName));
        }

        public unsafe string GetParameterHidingLevelName(int mapid, uint LevelID_0, uint LevelID_1)
        {
            // Multi-part ids such as LevelID_0 and LevelID_1 are forwarded in the order given; the
            // wrapper never combines them into a single value.
            return UTF8ToUnicode(Module1._GetParameterHidingLevelName(mapid, LevelID_0, LevelID_1));
        }

        public unsafe string GetParameterHidingLevelName(int iChannel, int iDrive, uint LevelID_0, uint LevelID_1)
        {
            return UTF8ToUnicode(Module1._GetParameterHidingLevelName(iChannel, iDrive, LevelID_0, LevelID_1));
        }

        public unsafe string GetParameterInfoHeader(int mapid, uint ParInfoID_0, uint ParInfoID_1)
        {
            return UTF8ToUnicode(Module1._GetParameterInfoHeader(mapid, ParInfoID_0, ParInfoID_1));
        }

        public unsafe string GetParameterInfoHeader(int iChannel, int iDrive, uint ParInfoID_0, uint ParInfoID_1)
        {
            return UTF8ToUnicode(Module1._GetParameterInfoHeader(iChannel, iDrive, ParInfoID_0, ParInfoID_1));
        }

        public unsafe string GetIOGroupName(int mapid, uint IoGroupID_0, uint IoGroupID_1)
        {
            return UTF8ToUnicode(Module1._GetIOGroupName(mapid, IoGroupID_0, IoGroupID_1));
        }

        public unsafe string GetIOGroupName(int iChannel, int iDrive, uint IoGroupID_0, uint IoGroupID_1)
        {
            return UTF8ToUnicode(Module1._GetIOGroupName(iChannel, iDrive, IoGroupID_0, IoGroupID_1));
        }

        public unsafe string GetIOChannelName(int mapid, uint IoGroupID_0, uint IoChannelID_0, uint IoChannelID_1)
        {
            // The I/O channel name takes one group id part and two channel id parts, all forwarded
            // unchanged.
            return UTF8ToUnicode(Module1._GetIOChannelName(mapid, IoGroupID_0, IoChannelID_0, IoChannelID_1));
        }

        public unsafe string GetIOChannelName(int iChannel, int iDrive, uint IoGroupID_0, uint IoChannelID_0, uint IoChannelID_1)
        {
            return UTF8ToUnicode(Module1._GetIOChannelName(iChannel, iDrive, IoGroupID_0, IoChannelID_0, IoChannelID_1));
        }

        public unsafe string GetParameterLogicalGrpName(int mapid, uint ID_0, uint ID_1, uint ID_2)
        {
            return UTF8ToUnicode(Module1._GetParameterLogicalGrpName(mapid, ID_0, ID_1, ID_2));
        }

        public unsafe string GetParameterLogicalGrpName(int iChannel, int iDrive, uint ID_0, uint ID_1, uint ID_2)
        {
            return UTF8ToUnicode(Module1._GetParameterLogicalGrpName(iChannel, iDrive, ID_0, ID_1, ID_2));
        }

        public unsafe string GetParamerEditHint(int mapid, uint ID_0, uint ID_1, uint ID_2)
        {
            return UTF8ToUnicode(Module1._GetParamerEditHint(mapid, ID_0, ID_1, ID_2));
        }

        public unsafe string GetParamerEditHint(int iChannel, int iDrive, uint ID_0, uint ID_1, uint ID_2)
        {
            return UTF8ToUnicode(Module1._GetParamerEditHint(iChannel, iDrive, ID_0, ID_1, ID_2));
        }

        public unsafe string GetAssistantFileNameText(int mapid, uint FileID_0, uint FileID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantFileNameText(mapid, FileID_0, FileID_1));
        }

        public unsafe string GetAssistantFileNameText(int iChannel, int iDrive, uint FileID_0, uint FileID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantFileNameText(iChannel, iDrive, FileID_0, FileID_1));
        }

        public unsafe string GetAssistantChoicedialogPrompt(int mapid, uint PromptID_0, uint PromptID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantChoicedialogPrompt(mapid, PromptID_0, PromptID_1));
        }

        public unsafe string GetAssistantChoicedialogPrompt(int iChannel, int iDrive, uint PromptID_0, uint PromptID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantChoicedialogPrompt(iChannel, iDrive, PromptID_0, PromptID_1));
        }

        public unsafe string GetAssistantMessage(int mapid, uint MsgID_0, uint MsgID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantMessage(mapid, MsgID_0, MsgID_1));
        }

        public unsafe string GetAssistantMessage(int iChannel, int iDrive, uint MsgID_0, uint MsgID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantMessage(iChannel, iDrive, MsgID_0, MsgID_1));
        }

        public unsafe string GetAssistantMessageHeader(int mapid, uint HeaderID_0, uint HeaderID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantMessageHeader(mapid, HeaderID_0, HeaderID_1));
        }

        public unsafe string GetAssistantMessageHeader(int iChannel, int iDrive, uint HeaderID_0, uint HeaderID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantMessageHeader(iChannel, iDrive, HeaderID_0, HeaderID_1));
        }

        public unsafe string GetAssistantChoicedialogChoice(int mapid, uint ChoiceID_0, uint ChoiceID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantChoicedialogChoice(mapid, ChoiceID_0, ChoiceID_1));
        }

        public unsafe string GetAssistantChoicedialogChoice(int iChannel, int iDrive, uint ChoiceID_0, uint ChoiceID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantChoicedialogChoice(iChannel, iDrive, ChoiceID_0, ChoiceID_1));
        }

        public unsafe string GetAssistantCode(int mapid, uint ScriptID_0, uint ScriptID_1)
        {
            // Script code, icons and animations come back through the same UTF-8 decoding as plain
            // text.
            return UTF8ToUnicode(Module1._GetAssistantCode(mapid, ScriptID_0, ScriptID_1));
        }

        public unsafe string GetAssistantCode(int iChannel, int iDrive, uint ScriptID_0, uint ScriptID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantCode(iChannel, iDrive, ScriptID_0, ScriptID_1));
        }

        public unsafe string GetAssistantIcon(int mapid, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantIcon(mapid, ID_0, ID_1));
        }

        public unsafe string GetAssistantIcon(int iChannel, int iDrive, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantIcon(iChannel, iDrive, ID_0, ID_1));
        }

        public unsafe string GetAssistantAnimation(int mapid, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantAnimation(mapid, ID_0, ID_1));
        }

        public unsafe string GetAssistantAnimation(int iChannel, int iDrive, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetAssistantAnimation(iChannel, iDrive, ID_0, ID_1));
        }

        public unsafe string GetFaultText(int mapid, uint FaultID_0, uint FaultID_1)
        {
            return UTF8ToUnicode(Module1._GetFaultText(mapid, FaultID_0, FaultID_1));
        }

        public unsafe string GetFaultText(int iChannel, int iDrive, uint FaultID_0, uint FaultID_1)
        {
            return UTF8ToUnicode(Module1._GetFaultText(iChannel, iDrive, FaultID_0, FaultID_1));
        }

        public unsafe string GetAlarmText(int mapid, uint AlarmID_0, uint AlarmID_1)
        {
            return UTF8ToUnicode(Module1._GetAlarmText(mapid, AlarmID_0, AlarmID_1));
        }

        public unsafe string GetAlarmText(int iChannel, int iDrive, uint AlarmID_0, uint AlarmID_1)
        {
            return UTF8ToUnicode(Module1._GetAlarmText(iChannel, iDrive, AlarmID_0, AlarmID_1));
        }

        public unsafe string GetNoticeText(int mapid, uint NoticeID_0, uint NoticeID_1)
        {
            return UTF8ToUnicode(Module1._GetNoticeText(mapid, NoticeID_0, NoticeID_1));
        }

        public unsafe string GetNoticeText(int iChannel, int iDrive, uint NoticeID_0, uint NoticeID_1)
        {
            return UTF8ToUnicode(Module1._GetNoticeText(iChannel, iDrive, NoticeID_0, NoticeID_1));
        }

        public unsafe string GetFaultDataName(int mapid, uint DataID_0, uint DataID_1)
        {
            return UTF8ToUnicode(Module1._GetFaultDataName(mapid, DataID_0, DataID_1));
        }

        public unsafe string GetFaultDataName(int iChannel, int iDrive, uint DataID_0, uint DataID_1)
        {
            return UTF8ToUnicode(Module1._GetFaultDataName(iChannel, iDrive, DataID_0, DataID_1));
        }

        public unsafe string GetShortFaultName(int mapid, uint FaultID_0, uint FaultID_1)
        {
            return UTF8ToUnicode(Module1._GetShortFaultName(mapid, FaultID_0, FaultID_1));
        }

        public unsafe string GetShortFaultName(int iChannel, int iDrive, uint FaultID_0, uint FaultID_1)
        {
            return UTF8ToUnicode(Module1._GetShortFaultName(iChannel, iDrive, FaultID_0, FaultID_1));
        }

        public unsafe string GetFaultHandlerID(int mapid, uint ID_0, uint ID_1, uint ID_2)
        {
            // Three id parts here; a null native result gives an empty string, as with every other
            // lookup.
            return UTF8ToUnicode(Module1._GetFaultHandlerID(mapid, ID_0, ID_1, ID_2));
        }

        public unsafe string GetFaultHandlerID(int iChannel, int iDrive, uint ID_0, uint ID_1, uint ID_2)
        {
            return UTF8ToUnicode(Module1._GetFaultHandlerID(iChannel, iDrive, ID_0, ID_1, ID_2));
        }

        public unsafe string GetIcon(int mapid, uint Icon_ID0, uint Icon_ID1)
        {
            return UTF8ToUnicode(Module1._GetIcon(mapid, Icon_ID0, Icon_ID1));
        }

        public unsafe string GetIcon(int iChannel, int iDrive, uint Icon_ID0, uint Icon_ID1)
        {
            return UTF8ToUnicode(Module1._GetIcon(iChannel, iDrive, Icon_ID0, Icon_ID1));
        }

        public unsafe string GetAnimation(int mapid, uint Animation_ID_0, uint Animation_ID_1)
        {
            return UTF8ToUnicode(Module1._GetAnimation(mapid, Animation_ID_0, Animation_ID_1));
        }

        public unsafe string GetAnimation(int iChannel, int iDrive, uint Animation_ID_0, uint Animation_ID_1)
        {
            return UTF8ToUnicode(Module1._GetAnimation(iChannel, iDrive, Animation_ID_0, Animation_ID_1));
        }

        public unsafe string GetPanelLabel(int mapid, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetPanelLabel(mapid, ID_0, ID_1));
        }

        public unsafe string GetPanelLabel(int iChannel, int iDrive, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetPanelLabel(iChannel, iDrive, ID_0, ID_1));
        }

        public unsafe string GetPanelGUIcode(int mapid, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetPanelGUIcode(mapid, ID_0, ID_1));
        }

        public unsafe string GetPanelGUIcode(int iChannel, int iDrive, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetPanelGUIcode(iChannel, iDrive, ID_0, ID_1));
        }

        public unsafe string GetPanelGUIcodeLayout(int mapid, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetPanelGUIcodeLayout(mapid, ID_0, ID_1));
        }

        public unsafe string GetPanelGUIcodeLayout(int iChannel, int iDrive, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetPanelGUIcodeLayout(iChannel, iDrive, ID_0, ID_1));
        }

        public unsafe string GetGeneralPurposeText(int mapid, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetGeneralPurposeText(mapid, ID_0, ID_1));
        }

        public unsafe string GetGeneralPurposeText(int iChannel, int iDrive, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetGeneralPurposeText(iChannel, iDrive, ID_0, ID_1));
        }

        public unsafe string GetMessageText(int mapid, uint MessageID_0, uint MessageID_1)
        {
            return UTF8ToUnicode(Module1._GetMessageText(mapid, MessageID_0, MessageID_1));
        }

        public unsafe string GetMessageText(int iChannel, int iDrive, uint MessageID_0, uint MessageID_1)
        {
            return UTF8ToUnicode(Module1._GetMessageText(iChannel, iDrive, MessageID_0, MessageID_1));
        }

        public unsafe string GetRestoreActivityDetailName(int mapid, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetRestoreActivityDetailName(mapid, ID_0, ID_1));
        }

        public unsafe string GetRestoreActivityDetailName(int iChannel, int iDrive, uint ID_0, uint ID_1)
        {
            return UTF8ToUnicode(Module1._GetRestoreActivityDetailName(iChannel, iDrive, ID_0, ID_1));
        }

        public unsafe string GetRestoreActivityOutcomeName(int mapid, uint ID_0, uint ID_1, uint ID_2)
        {
            return UTF8ToUnicode(Module1._GetRestoreActivityOutcomeName(mapid, ID_0, ID_1, ID_2));
        }

        public unsafe string GetRestoreActivityOutcomeName(int iChannel, int iDrive, uint ID_0, uint ID_1, uint ID_2)
        {
            return UTF8ToUnicode(Module1._GetRestoreActivityOutcomeName(iChannel, iDrive, ID_0, ID_1, ID_2));
        }

        public unsafe string GetTextFile(int mapid, uint File_ID)
        {
            // The file id is a single uint in both overloads.
            return UTF8ToUnicode(Module1._GetTextFile(mapid, File_ID));
        }

        public unsafe string GetTextFile(int iChannel, int iDrive, uint File_ID)
        {
            return UTF8ToUnicode(Module1._GetTextFile(iChannel, iDrive, File_ID));
        }

        public unsafe int GetLanguageParsingInfo(int iChannel, int iDrive, ref byte[] buffer)
        {
            // Emptied first, so the caller gets an empty array and never stale contents when the
            // length is zero or negative or the fetch returns nonzero.
            Array.Resize<byte>(ref buffer, 0);
            // The length is queried first, then the fetch fills a buffer of exactly that many
            // bytes.
            int length = Module1._GetLanguageParsingInfoLength(iChannel, iDrive);
            // Stays 0 when the length is zero or negative, so that case reports success with an
            // empty buffer and no fetch.
            int result = 0;
            if (length > 0)
            {
                byte* pBuffer = (byte*)Module1.ne((uint)length);
                result = Module1._GetLanguageParsingInfo(iChannel, iDrive, pBuffer);
                // Copied only when the fetch returns 0, and the pointer goes to Module1.nd on both
                // paths.
                if (result == 0)
                {
                    Array.Resize<byte>(ref buffer, length);
                    for (int index = 0; index < length; index++)
                    {
                        buffer[index] = pBuffer[index];
                    }
                }
                Module1.nd(pBuffer);
            }
            return result;
        }

        public unsafe int SetLanguageParsingInfo(int iChannel, int iDrive, ref byte[] buffer)
        {
            int length = buffer.Length;
            // An empty buffer sends a null pointer with length 0. The buffer is passed by ref but
            // is never reassigned.
            byte* pBuffer = null;
            if (length > 0)
            {
                pBuffer = (byte*)Module1.ne((uint)length);
                for (int index = 0; index < length; index++)
                {
                    pBuffer[index] = buffer[index];
                }
            }
            int result = Module1._SetLanguageParsingInfo(iChannel, iDrive, pBuffer, length);
            Module1.nd(pBuffer);
            return result;
        }

        public int ReadUserAuthenticationLogOnDataEncryptionSalt(int driveChannel, int driveNode, ref byte[] buffer)
        {
            Array.Resize<byte>(ref buffer, 0);
            return 0;
        }

        public int SendAuthenticationDataProcessCommand(int driveChannel, int driveNode, ushort processCmd)
        {
            // The process command is forwarded as a ushort unchanged.
            return Module1._SendAuthenticationDataProcessCommand(driveChannel, driveNode, processCmd);
        }

        public int ReadUserAuthenticationSharedSecretEncryptionSalt(int driveChannel, int driveNode, ref byte[] buffer)
        {
            Array.Resize<byte>(ref buffer, 0);
            return 0;
        }

        public unsafe int WriteDataLoggerConfiguration(int iChannel, int iDrive, ushort loggerID, ushort mode, uint interval, ushort multiplier, uint postTriggerCount, DLOG_SIGNAL[] signalTable)
        {
            // Stays null when there are no signals, and the native call then gets a count of 0.
            DATA_LOGGER_SIGNAL_STRUCT* pSignals = null;
            int signalCount = signalTable.Length;
            if (signalCount > 0)
            {
                // Twelve bytes per signal, guarded like ReadParamValues: 357913941 * 12 =
                // 4294967292 fits in a uint, while one more would wrap, so larger counts ask for
                // uint.MaxValue. Two signals ask for 24 bytes.
                uint tableBytes = (uint)signalCount <= 357913941U ? (uint)signalCount * 12U : uint.MaxValue;
                pSignals = (DATA_LOGGER_SIGNAL_STRUCT*)Module1.ne(tableBytes);
                for (int index = 0; index < signalCount; index++)
                {
                    // Entry layout: a ushort type at offset 0, id at 4 and dataformat at 8, with
                    // bytes 2 and 3 left unwritten. Entry 2 starts at byte 24. id and dataformat
                    // are written through int casts, which keep their bit patterns.
                    byte* pEntry = (byte*)pSignals + index * 12;
                    *(ushort*)pEntry = signalTable[index].type;
                    *(int*)(pEntry + 4) = (int)signalTable[index].id;
                    *(int*)(pEntry + 8) = (int)signalTable[index].dataformat;
                }
            }
            // The count goes out as a ushort, so it matches the table only up to 65535 signals.
            int result = Module1._WriteDataLoggerConfiguration(iChannel, iDrive, loggerID, mode, interval, multiplier, postTriggerCount, (ushort)signalCount, pSignals);
            Module1.nd(pSignals);
            return result;
        }

        public unsafe int WriteDataLoggerTriggerConfiguration(int iChannel, int iDrive, ushort triggerID, uint timeLevel, ushort multiplier, uint mode, DLOG_TRIGGER_SIGNAL[] signal, ushort[] loggerId, ushort[] activeFunctionId)
        {
            TRIGGER_SIGNAL_STRUCT* pSignals = null;
            if (signal.Length > 0)
            {
                uint signalCount = (uint)signal.Length;
                // Twenty bytes per signal: 214748364 * 20 = 4294967280 is the largest count that
                // fits, and larger counts ask for uint.MaxValue.
                uint signalBytes = signalCount <= 214748364U ? signalCount * 20U : uint.MaxValue;
                pSignals = (TRIGGER_SIGNAL_STRUCT*)Module1.ne(signalBytes);
                for (int index = 0; index < signal.Length; index++)
                {
                    // Entry layout: a ushort type at 0, then id, dataformat, level and hysteresis
                    // as 4-byte values at 4, 8, 12 and 16, with bytes 2 and 3 left unwritten.
                    // Entry 1 starts at byte 20.
                    byte* pEntry = (byte*)pSignals + index * 20;
                    *(ushort*)pEntry = signal[index].type;
                    *(int*)(pEntry + 4) = (int)signal[index].id;
                    *(int*)(pEntry + 8) = (int)signal[index].dataformat;
                    *(int*)(pEntry + 12) = (int)signal[index].level;
                    *(int*)(pEntry + 16) = (int)signal[index].hysteresis;
                }
            }
            // Each optional list stays null when empty. Logger ids take two bytes each, so 3 ids
            // ask for 6 bytes.
            ushort* pLoggerIds = null;
            if (loggerId.Length > 0)
            {
                pLoggerIds = (ushort*)Module1.ne((uint)loggerId.Length << 1);
                for (int index = 0; index < loggerId.Length; index++)
                {
                    pLoggerIds[index] = loggerId[index];
                }
            }
            ushort* pActiveFunctionIds = null;
            if (activeFunctionId.Length > 0)
            {
                pActiveFunctionIds = (ushort*)Module1.ne((uint)activeFunctionId.Length << 1);
                for (int index = 0; index < activeFunctionId.Length; index++)
                {
                    pActiveFunctionIds[index] = activeFunctionId[index];
                }
            }
            // Counts go out in different widths: signals and active function ids as ushort, logger
            // ids as uint. Each pointer goes to Module1.nd afterwards, whether null or not.
            int result = Module1._WriteDataLoggerTriggerConfiguration(iChannel, iDrive, triggerID, timeLevel, multiplier, mode, (ushort)signal.Length, pSignals, (uint)loggerId.Length, pLoggerIds, (ushort)activeFunctionId.Length, pActiveFunctionIds);
            Module1.nd(pSignals);
            Module1.nd(pLoggerIds);
            Module1.nd(pActiveFunctionIds);
            return result;
        }

        public int WriteDataLoggerCommand(int iChannel, int iDrive, ushort loggerID, uint command)
        {
            // The command is forwarded as a raw uint for the logger given by loggerID.
            return Module1._WriteDataLoggerCommand(iChannel, iDrive, loggerID, command);
        }

        public unsafe int DataLoggerActiveFunctionConfig(int iChannel, int iDrive, ushort functionID, ushort function, uint interval, ushort multiplier, ushort signalType, uint signalID, uint dataFormat, ushort[] argument)
        {
            // With no arguments the count stays 0 and the pointer stays null.
            ushort argumentCount = 0;
            uint* pArguments = null;
            if (argument.Length > 0)
            {
                // The count is narrowed to ushort before use, and the byte size and the copy loop
                // both use that narrowed count, so they always agree. For example, 65537 arguments
                // become 1.
                argumentCount = (ushort)argument.Length;
                pArguments = (uint*)Module1.ne((uint)argumentCount << 2);
                for (int index = 0; index < argumentCount; index++)
                {
                    // Each 16-bit argument is widened to a 4-byte entry, so 3 arguments take 12
                    // bytes.
                    pArguments[index] = argument[index];
                }
            }
            int result = Module1._DataLoggerActiveFunctionConfig(iChannel, iDrive, functionID, function, interval, multiplier, signalType, signalID, dataFormat, argumentCount, pArguments);
            Module1.nd(pArguments);
            return result;
        }

        public int SetTimeout(int iChannel, int iDrive, uint timeout)
        {
            // The timeout is reinterpreted as an int: values up to 2147483647 pass unchanged, and
            // 4294967295 arrives as -1.
            return Module1._SetTimeout(iChannel, iDrive, (int)timeout);
        }

        public int GetTimeout(int iChannel, int iDrive)
        {
            return Module1._GetTimeout(iChannel, iDrive);
        }

        public unsafe int PartitionDelete(int iChannel, int iDrive, byte partitionType, string partitionName)
        {
            // A null or empty name is sent as a null pointer, because UnicodeToUTF8 returns null
            // for both.
            sbyte* pPartitionName = this.UnicodeToUTF8(partitionName);
            int result = Module1._PartitionDelete(iChannel, iDrive, partitionType, pPartitionName);
            Module1.nd(pPartitionName);
            return result;
        }

        public unsafe int StartPartitionCreation(int iChannel, int iDrive, byte slot, string partitionName, uint partitionStart, uint partitionSize, ushort partitionProperties)
        {
            // Only the name is converted; slot, start, size and properties are forwarded
            // unchanged.
            sbyte* pPartitionName = this.UnicodeToUTF8(partitionName);
            int result = Module1._StartPartitionCreation(iChannel, iDrive, slot, pPartitionName, partitionStart, partitionSize, partitionProperties);
            Module1.nd(pPartitionName);
            return result;
        }

        public int CreatePartitionProperty(int iChannel, int iDrive, uint propertyValue, ushort propertyID)
        {
            // Value and property id are forwarded unchanged; the wrapper keeps no partition state
            // between this call, StartPartitionCreation and CreatePartition.
            return Module1._CreatePartitionProperty(iChannel, iDrive, propertyValue, propertyID);
        }

        public int CreatePartition(int iChannel, int iDrive)
        {
            return Module1._CreatePartition(iChannel, iDrive);
        }

        public unsafe int ErasePartition(int iChannel, int iDrive, string partitionName)
        {
            // The converted name goes to Module1.nd after the call, as in the other partition
            // methods.
            sbyte* pPartitionName = this.UnicodeToUTF8(partitionName);
            int result = Module1._ErasePartition(iChannel, iDrive, pPartitionName);
            Module1.nd(pPartitionName);
            return result;
        }

        protected virtual unsafe void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing true, ReleaseNativeResources releases both the device info block and
            // the channels. With disposing false, only the channels are destroyed.
            if (disposing)
            {
                // Returns right away, so the disposing path never runs FinalizeNativeResources as
                // well.
                this.ReleaseNativeResources();
                return;
            }
            this.FinalizeNativeResources();
        }

        ~PhloemWrapper()
        {
            // Runs only when Dispose() was not called, since Dispose() suppresses finalization.
            // Passing false leaves m_pInfo untouched.
            this.Dispose(false);
        }

        public void Dispose()
        {
            // Cleanup runs before finalization is suppressed, so if ReleaseNativeResources throws,
            // the finalizer is still registered and can destroy the channels later.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Block passed to every GetDeviceInfo call; set in the constructor, and released and set
        /// to null only in ReleaseNativeResources, which Dispose(true) calls.
        /// </summary>
        private unsafe DEVICE_INFO_STRUCT* m_pInfo;
    }
}
