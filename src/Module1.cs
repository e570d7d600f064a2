/*
 * Declares the native PhloemComm entry points as static extern methods, plus three fixed-size
 * opaque struct types that are used only through pointers. Calls address a hierarchy by integer
 * positions: channel, then drive, then group, then parameter. Each level has a browse call that
 * builds a list, count and item getters, and a destroy call that drops the list. Most Read calls
 * return an int result while Get calls return values, which is why the example pairs
 * Param_ReadValue with Param_GetValue. Texts come back as raw char pointers, and overloads with a
 * leading mapid bind to separate offline entry points.
 */
using System;
using System.Runtime.InteropServices;
using static System.Runtime.InteropServices.CallingConvention;

namespace PhloemCommWrapper
{
    /// <summary>
    /// Binding to the native PhloemComm library: one import per native function that
    /// PhloemWrapper calls, plus the allocation helpers for the blocks handed to it.
    /// </summary>
    internal static unsafe class Module1
    {
        /// <summary>
        /// Every import shares this library name. The runtime resolves it per platform by trying
        /// the usual prefix and extension, such as PhloemComm.dll or libPhloemComm.so, so changing
        /// it retargets all declarations at once.
        /// </summary>
        private const string Lib = "PhloemComm";

        /// <summary>
        /// Allocates the zeroed device info block that GetDeviceInfo fills.
        /// </summary>
        public static DEVICE_INFO_STRUCT* nc(int size)
        {
            // size is used as given: the cast does not compare it with the 200 bytes declared for
            // DEVICE_INFO_STRUCT. If the allocation fails, AllocHGlobal throws
            // OutOfMemoryException.
            byte* pBlock = (byte*)Marshal.AllocHGlobal(size);
            // AllocHGlobal does not clear memory, so every byte from 0 to size minus 1 is set to 0
            // before native code sees the block. Any field the native side leaves unwritten then
            // reads as zero rather than leftover data.
            for (int index = 0; index < size; index++) pBlock[index] = 0;
            // The cast only retypes the address. Pointer arithmetic on the result steps by the
            // struct's 200-byte size, so pBlock + 1 would point 200 bytes further on, not 1.
            return (DEVICE_INFO_STRUCT*)pBlock;
        }

        /// <summary>
        /// Allocates size bytes for the other pointer parameters without clearing them, so the
        /// contents are undefined until the caller fills them.
        /// </summary>
        public static void* ne(uint size)
        {
            // The uint goes through long before IntPtr so that values above int.MaxValue stay
            // positive. In a 32-bit process the IntPtr conversion throws OverflowException for
            // sizes that do not fit, such as 3,000,000,000.
            return (void*)Marshal.AllocHGlobal((IntPtr)(long)size);
        }

        /// <summary>
        /// Frees a block from nc or ne; a null pointer does nothing.
        /// </summary>
        public static void nd(void* p)
        {
            // The garbage collector does not track memory from AllocHGlobal, so each block from nc
            // or ne stays allocated until it is passed here. FreeHGlobal is the release that
            // matches AllocHGlobal.
            if (p != null) Marshal.FreeHGlobal((IntPtr)p);
        }

        /// <summary>
        /// At the channel level, _BrowseChannels builds the list that _GetNumberOfChannels counts,
        /// and _DestroyChannels releases it. _Refresh takes no index, so it acts on the library as
        /// a whole.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _BrowseChannels();
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern void _DestroyChannels();
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Refresh();
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetNumberOfChannels();
        /// <summary>
        /// _Channel_GetPortType gives the port type as a number, while _Channel_GetPortTypeName and
        /// _Channel_GetPortAddress give text.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Channel_GetPortType(int iChannel);
        /// <summary>
        /// Every sbyte* return is a raw pointer to native chars that the marshaller neither copies
        /// nor frees, so its memory stays with the native side. Convert it with new string(sbyte*)
        /// or Marshal.PtrToStringAnsi; on a null pointer the first gives an empty string and the
        /// second gives null.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Channel_GetPortTypeName(int iChannel);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Channel_GetPortAddress(int iChannel);
        /// <summary>
        /// Without U1, a bool return is marshalled as a 4-byte Win32 BOOL. With U1 a single byte is
        /// read, so stray upper bytes cannot turn false into true.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] [return: MarshalAs(UnmanagedType.U1)] public static extern bool _Channel_IsDynamic(int iChannel);
        /// <summary>
        /// The drive level under one channel works the same way. _Channel_BrowseDrives builds the
        /// list that _Channel_GetNumberOfDrives counts and _Channel_DestroyDriveList drops, and
        /// drive positions run from 0 to that count minus 1.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Channel_BrowseDrives(int iChannel);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Channel_DestroyDriveList(int iChannel);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Channel_GetNumberOfDrives(int iChannel);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Channel_GetName(int iChannel);
        /// <summary>
        /// Communication is opened and closed per channel index. The example opens channel 0 before
        /// browsing its drives.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _InitCommunication(int iChannel);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _CloseCommunication(int iChannel);
        /// <summary>
        /// The group level follows the same browse, count and destroy pattern per channel and
        /// drive. Group positions run from 0 to _Drive_GetNumberOfGroups minus 1.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Drive_BrowseGroups(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Drive_DestroyGroupList(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Drive_GetNumberOfGroups(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Drive_GetName(int iChannel, int iDrive);
        /// <summary>
        /// _ReadStatusAndReference returns only an int result. The values come from the _GetCmdRef
        /// getters: reference, minimum and maximum as uint, and scale and unit as ushort.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ReadStatusAndReference(int iChannel, int iDrive);
        /// <summary>
        /// Unlike most Read calls, _ReadAuxStatusWord returns a uint value directly rather than an
        /// int result.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _ReadAuxStatusWord(int iChannel, int iDrive, uint type);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _WriteCommandReference(int iChannel, int iDrive, uint command, uint reference);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetCmdRefStatus(int iChannel, int iDrive, int iStatusword);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetCmdRefActualReference(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetCmdRefActualReferenceMin(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetCmdRefActualReferenceMax(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern ushort _GetCmdRefActualReferenceScale(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern ushort _GetCmdRefActualReferenceUnit(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ReadCommand(int iChannel, int iDrive, int numberOfCommands);
        /// <summary>
        /// _WriteCommand returns uint, while _WriteReference, _WriteCommandReference and the other
        /// write calls here return int. Its result therefore cannot be handled in the same way.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _WriteCommand(int iChannel, int iDrive, uint iCommand);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetCommand(int iChannel, int iDrive, int iCommand);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _WriteReference(int iChannel, int iDrive, uint reference);
        /// <summary>
        /// _Group_Exists and _Param_Exists take iGroupIndex and iParamIndex, not the iGroup and
        /// iParam positions used by the other group and parameter calls. The example prints those
        /// index values through Group_GetIndex and Param_GetIndex, separately from the positions it
        /// loops over.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Group_Exists(int iChannel, int iDrive, int iGroupIndex);
        /// <summary>
        /// pInfoEnumNumber takes ushort values of 2 bytes each. If it holds numberOfIds entries, 5
        /// ids need a 10-byte block, for example from ne(10) or a fixed ushort array.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ReadDeviceInfo(int iChannel, int iDrive, int numberOfIds, ushort* pInfoEnumNumber);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetAdaptiveProgramEngineInterfaceVersion(int iChannel, int iDrive);
        /// <summary>
        /// _GetDeviceInfo writes into one 200-byte DEVICE_INFO_STRUCT per call, selected by i, and
        /// nc gives it a zeroed target. i runs from 0 to _GetNumberOfDeviceInfoStructures minus 1.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetNumberOfDeviceInfoStructures(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetDeviceInfo(int iChannel, int iDrive, int i, DEVICE_INFO_STRUCT* pInfo);
        /// <summary>
        /// The call takes a length and a byte pointer, so pData has to hold at least length bytes.
        /// infoEnumNumber is a ushort, which limits it to 65535.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _WriteDeviceInfo(int iChannel, int iDrive, ushort infoEnumNumber, int length, byte* pData);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _RequestConnection(int iChannel, int iDrive, uint connectionIdentifier, uint versionNumber);
        /// <summary>
        /// U1 makes bOpen a single byte, like the bool returns. Without it the default would send a
        /// 4-byte BOOL.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _DCP_ChannelOpen(int iChannel, int iDrive, [MarshalAs(UnmanagedType.U1)] bool bOpen, uint profile);
        /// <summary>
        /// _Login takes char pointers with no length argument, while the _SafetyManagement calls
        /// take byte*. A pointer from a fixed block is valid only inside that block, so the call
        /// has to be made there.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Login(int iChannel, int iDrive, sbyte* userName, sbyte* password);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Logout(int iChannel, int iDrive);
        /// <summary>
        /// _ReadFaultsAndWarnings takes a type and returns a result. Basic and aux items are then
        /// counted by their _GetNumberOf calls and fetched by position i, each as a uint code and a
        /// uint text id.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ReadFaultsAndWarnings(int iChannel, int iDrive, int type);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetNumberOfBasicFaultItems(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetBasicFaultCode(int iChannel, int iDrive, int i);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetBasicFaultCodeTextID(int iChannel, int iDrive, int i);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetNumberOfAuxFaultItems(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetAuxFaultCode(int iChannel, int iDrive, int i);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetAuxFaultCodeTextID(int iChannel, int iDrive, int i);
        /// <summary>
        /// Fault logger calls are per drive only. _FaultLogger_GetLatestIndex returns uint while
        /// the data reads take a ushort latestIndex, so an explicit cast keeps only the low 16 bits
        /// in an unchecked context (65536 becomes 0). size is a signed short, capped at 32767.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _FaultLogger_ReadFaultNumberAndLatestIndex(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _FaultLogger_ReadFaultInterfaceItems(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _FaultLogger_ReadBasicFaultData(int iChannel, int iDrive, ushort latestIndex, ushort offset, short size);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _FaultLogger_ReadFullFaultData(int iChannel, int iDrive, ushort latestIndex, ushort offset, short size);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _FaultLogger_GetNumberOfFaultsInLogger(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _FaultLogger_GetLatestIndex(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _FaultLogger_GetNumberOfFaultInterfaceItems(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _FaultLogger_GetNumberOfFaultDataItems(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _FaultLogger_GetNameOfFaultId(int iChannel, int iDrive, uint id);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetNumberOfEventLoggers(int iChannel, int iDrive);
        /// <summary>
        /// Event logger calls add iLogger, whose range comes from _GetNumberOfEventLoggers. Unlike
        /// the fault logger, the event logger has only a basic data read.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _EventLogger_ReadEventNumberAndLatestIndex(int iChannel, int iDrive, int iLogger);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _EventLogger_ReadEventInterfaceItems(int iChannel, int iDrive, int iLogger);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _EventLogger_ReadBasicEventData(int iChannel, int iDrive, int iLogger, ushort latestIndex, ushort offset, short size);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _EventLogger_GetNumberOfEventsInLogger(int iChannel, int iDrive, int iLogger);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _EventLogger_GetLatestIndex(int iChannel, int iDrive, int iLogger);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _EventLogger_GetNumberOfEventInterfaceItems(int iChannel, int iDrive, int iLogger);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _EventLogger_GetNumberOfEventDataItems(int iChannel, int iDrive, int iLogger);
        /// <summary>
        /// days is a ushort, so it cannot exceed 65535, while ticks is a full uint.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _SetTime(int iChannel, int iDrive, ushort days, uint ticks);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _RequestStartInhibit(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ReleaseStartInhibit(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Reboot(int iChannel, int iDrive, ushort command);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ClearNotificationMessage(int iChannel, int iDrive, uint notification);
        /// <summary>
        /// pGroupIndex holds 2-byte ushort entries and pValue holds 4-byte uint entries. If both
        /// hold size entries, a size of 3 needs 6 and 12 bytes respectively.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ReadParamValues(int iChannel, int iDrive, int size, ushort* pGroupIndex, uint* pValue);
        /// <summary>
        /// _ReadSupportedLanguages returns a result, and the list comes from
        /// _GetNumberOfSupportedLanguages and _GetSupportedLanguage(i). _ChangeLanguage and
        /// _UploadAndParseLanguageFiles take a uint code, the same type that getter returns.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ReadSupportedLanguages(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetNumberOfSupportedLanguages(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _GetSupportedLanguage(int iChannel, int iDrive, int i);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ChangeLanguage(int iChannel, int iDrive, uint langCode);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _UploadAndParseLanguageFiles(int iChannel, int iDrive, uint langCode);
        /// <summary>
        /// pFileNames is an array of fileCount char pointers, and each one must stay valid for the
        /// whole call. pGroups, pIndexes and pValues share one parameterCount, so if they are
        /// parallel, 4 parameters need 16 bytes in each array.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ReadAndParseOfflineLanguageFiles(sbyte** pFileNames, int fileCount, int* pGroups, int* pIndexes, uint* pValues, int parameterCount);
        /// <summary>
        /// Offline texts are addressed by mapid. _DestroyOfflineTexts takes one mapid, while
        /// _DestroyAllOfflineTexts takes none, and neither returns a result.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern void _DestroyOfflineTexts(int mapid);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern void _DestroyAllOfflineTexts();
        /// <summary>
        /// The safety management calls take passwords as byte* rather than the sbyte* of _Login,
        /// and none of them takes a length argument.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _SafetyManagement_LogIn(int iChannel, int iDrive, byte* password);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _SafetyManagement_ChangePassword(int iChannel, int iDrive, byte* oldPassword, byte* newPassword);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _SafetyManagement_ResetModule(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _SafetyManagement_InvalidateConfiguration(int iChannel, int iDrive);
        /// <summary>
        /// At the parameter level, _Group_BrowseParameters, _Group_GetNumberOfParams and
        /// _Group_DestroyParamList repeat the browse, count and destroy pattern for one group
        /// position. _Group_ReadParameterInterfaces works on the whole group and takes a byte
        /// interfaceMask.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Group_BrowseParameters(int iChannel, int iDrive, int iGroup);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Group_DestroyParamList(int iChannel, int iDrive, int iGroup);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Group_GetNumberOfParams(int iChannel, int iDrive, int iGroup);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Group_GetIndex(int iChannel, int iDrive, int iGroup);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_Exists(int iChannel, int iDrive, int iGroupIndex, int iParamIndex);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Group_GetName(int iChannel, int iDrive, int iGroup);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Group_ReadParameterInterfaces(int iChannel, int iDrive, int iGroup, byte interfaceMask);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern ushort _Group_GetStatusWord(int iChannel, int iDrive, int iGroup);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_GetIndex(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Param_GetName(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Param_GetUnitName(int iChannel, int iDrive, int iGroup, int iParam);
        /// <summary>
        /// Exported entry names must be unique, so this second _Param_ReadValue binds to
        /// _Param_ReadValueOfType. C# picks it when a fifth ushort datatype argument is given; the
        /// four-argument call goes to _Param_ReadValue itself.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_Param_ReadValueOfType")] public static extern int _Param_ReadValue(int iChannel, int iDrive, int iGroup, int iParam, ushort u16Datatype);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_ReadValue(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_ReadInterfaces(int iChannel, int iDrive, int iGroup, int iParam, byte mask);
        /// <summary>
        /// Value, minimum, maximum and default all come back as raw uint, and _Param_WriteValue
        /// takes a uint too. Reading a signed value means reinterpreting the bits:
        /// unchecked((int)4294967295u) is -1. The example prints the value unconverted.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetValue(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern ushort _Param_GetStatusWord(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetMinimum(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetMaximum(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetDefaultValue(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern ushort _Param_GetDatainfo(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern byte _Param_GetDisplayFormat(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern byte _Param_GetUnitID(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_WriteValue(int iChannel, int iDrive, int iGroup, int iParam, uint value);
        /// <summary>
        /// The reading and writing status calls return uint codes. The three Failed calls below
        /// reduce the interface read, value read or value write to a one-byte bool.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetReadingStatus(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetWritingStatus(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] [return: MarshalAs(UnmanagedType.U1)] public static extern bool _Param_InterfaceReadingFailed(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] [return: MarshalAs(UnmanagedType.U1)] public static extern bool _Param_ValueReadingFailed(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] [return: MarshalAs(UnmanagedType.U1)] public static extern bool _Param_ValueWritingFailed(int iChannel, int iDrive, int iGroup, int iParam);
        /// <summary>
        /// _Param_ReadDiscreteList returns a result and _Param_GetLengthOfDiscreteList gives the
        /// item count. _Param_GetDiscreteListItem takes positions from 0 to that count minus 1, and
        /// _Param_GetValueName takes an item value and returns a char pointer.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_ReadDiscreteList(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_GetLengthOfDiscreteList(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetDiscreteListItem(int iChannel, int iDrive, int iGroup, int iParam, int i);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Param_GetValueName(int iChannel, int iDrive, int iGroup, int iParam, uint itemValue);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _Param_GetBitPointerValueName(int iChannel, int iDrive, int iGroup, int iParam, uint bitPointerValue);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_RestoreParamDefault(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetDataType(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _Param_GetEDSDataType(int iChannel, int iDrive, int iGroup, int iParam);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern uint _Param_GetNumberOfValueNames(int iChannel, int iDrive, int iGroup, int iParam);
        /// <summary>
        /// Text lookups come in pairs. The overload whose first argument is a mapid binds to an
        /// Offline entry point, and the overload with channel and drive binds to the online one. C#
        /// chooses by argument count, so _GetTextItem(map, id) goes offline and _GetTextItem(ch,
        /// dr, id) goes online.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetTextItemOffline")] public static extern sbyte* _GetTextItem(int mapid, ulong id);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetTextItem(int iChannel, int iDrive, ulong id);
        /// <summary>
        /// The 32 variants take a uint id and the 64 variants take a ulong id, while the plain
        /// _GetTextItem also takes a ulong.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetTextItem32Offline")] public static extern sbyte* _GetTextItem32(int mapid, uint id);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetTextItem32(int iChannel, int iDrive, uint id);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetTextItem64Offline")] public static extern sbyte* _GetTextItem64(int mapid, ulong id);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetTextItem64(int iChannel, int iDrive, ulong id);
        /// <summary>
        /// The _GetDefaultTextItem calls have no offline overloads and exist only with channel and
        /// drive.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetDefaultTextItem(int iChannel, int iDrive, ulong id);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetDefaultTextItem32(int iChannel, int iDrive, uint id);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetDefaultTextItem64(int iChannel, int iDrive, ulong id);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParameterValueNameOffline")] public static extern sbyte* _GetParameterValueName(int mapid, uint group, uint parameter, uint value);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParameterValueName(int iChannel, int iDrive, uint group, uint parameter, uint value);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetBitPointerValueNameOffline")] public static extern sbyte* _GetBitPointerValueName(int mapid, uint group, uint parameter, uint value);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetBitPointerValueName(int iChannel, int iDrive, uint group, uint parameter, uint value);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParameterGroupNameOffline")] public static extern sbyte* _GetParameterGroupName(int mapid, uint group);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParameterGroupName(int iChannel, int iDrive, uint group);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParameterNameOffline")] public static extern sbyte* _GetParameterName(int mapid, uint group, uint parameter);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParameterName(int iChannel, int iDrive, uint group, uint parameter);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetUnitNameOffline")] public static extern sbyte* _GetUnitName(int mapid, uint unit);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetUnitName(int iChannel, int iDrive, uint unit);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParameterBitNameOffline")] public static extern sbyte* _GetParameterBitName(int mapid, uint group, uint parameter, uint bit);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParameterBitName(int iChannel, int iDrive, uint group, uint parameter, uint bit);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParameterBitValueNameOffline")] public static extern sbyte* _GetParameterBitValueName(int mapid, uint group, uint parameter, uint bitValueName);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParameterBitValueName(int iChannel, int iDrive, uint group, uint parameter, uint bitValueName);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParameterHidingLevelNameOffline")] public static extern sbyte* _GetParameterHidingLevelName(int mapid, uint LevelID_0, uint LevelID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParameterHidingLevelName(int iChannel, int iDrive, uint LevelID_0, uint LevelID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParameterInfoHeaderOffline")] public static extern sbyte* _GetParameterInfoHeader(int mapid, uint ParInfoID_0, uint ParInfoID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParameterInfoHeader(int iChannel, int iDrive, uint ParInfoID_0, uint ParInfoID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetIOGroupNameOffline")] public static extern sbyte* _GetIOGroupName(int mapid, uint IoGroupID_0, uint IoGroupID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetIOGroupName(int iChannel, int iDrive, uint IoGroupID_0, uint IoGroupID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetIOChannelNameOffline")] public static extern sbyte* _GetIOChannelName(int mapid, uint IoGroupID_0, uint IoChannelID_0, uint IoChannelID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetIOChannelName(int iChannel, int iDrive, uint IoGroupID_0, uint IoChannelID_0, uint IoChannelID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParameterLogicalGrpNameOffline")] public static extern sbyte* _GetParameterLogicalGrpName(int mapid, uint ID_0, uint ID_1, uint ID_2);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParameterLogicalGrpName(int iChannel, int iDrive, uint ID_0, uint ID_1, uint ID_2);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetParamerEditHintOffline")] public static extern sbyte* _GetParamerEditHint(int mapid, uint ID_0, uint ID_1, uint ID_2);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetParamerEditHint(int iChannel, int iDrive, uint ID_0, uint ID_1, uint ID_2);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAssistantFileNameTextOffline")] public static extern sbyte* _GetAssistantFileNameText(int mapid, uint FileID_0, uint FileID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAssistantFileNameText(int iChannel, int iDrive, uint FileID_0, uint FileID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAssistantChoicedialogPromptOffline")] public static extern sbyte* _GetAssistantChoicedialogPrompt(int mapid, uint PromptID_0, uint PromptID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAssistantChoicedialogPrompt(int iChannel, int iDrive, uint PromptID_0, uint PromptID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAssistantMessageOffline")] public static extern sbyte* _GetAssistantMessage(int mapid, uint MsgID_0, uint MsgID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAssistantMessage(int iChannel, int iDrive, uint MsgID_0, uint MsgID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAssistantMessageHeaderOffline")] public static extern sbyte* _GetAssistantMessageHeader(int mapid, uint HeaderID_0, uint HeaderID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAssistantMessageHeader(int iChannel, int iDrive, uint HeaderID_0, uint HeaderID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAssistantChoicedialogChoiceOffline")] public static extern sbyte* _GetAssistantChoicedialogChoice(int mapid, uint ChoiceID_0, uint ChoiceID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAssistantChoicedialogChoice(int iChannel, int iDrive, uint ChoiceID_0, uint ChoiceID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAssistantCodeOffline")] public static extern sbyte* _GetAssistantCode(int mapid, uint ScriptID_0, uint ScriptID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAssistantCode(int iChannel, int iDrive, uint ScriptID_0, uint ScriptID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAssistantIconOffline")] public static extern sbyte* _GetAssistantIcon(int mapid, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAssistantIcon(int iChannel, int iDrive, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAssistantAnimationOffline")] public static extern sbyte* _GetAssistantAnimation(int mapid, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAssistantAnimation(int iChannel, int iDrive, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetFaultTextOffline")] public static extern sbyte* _GetFaultText(int mapid, uint FaultID_0, uint FaultID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetFaultText(int iChannel, int iDrive, uint FaultID_0, uint FaultID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAlarmTextOffline")] public static extern sbyte* _GetAlarmText(int mapid, uint AlarmID_0, uint AlarmID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAlarmText(int iChannel, int iDrive, uint AlarmID_0, uint AlarmID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetNoticeTextOffline")] public static extern sbyte* _GetNoticeText(int mapid, uint NoticeID_0, uint NoticeID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetNoticeText(int iChannel, int iDrive, uint NoticeID_0, uint NoticeID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetFaultDataNameOffline")] public static extern sbyte* _GetFaultDataName(int mapid, uint DataID_0, uint DataID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetFaultDataName(int iChannel, int iDrive, uint DataID_0, uint DataID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetShortFaultNameOffline")] public static extern sbyte* _GetShortFaultName(int mapid, uint FaultID_0, uint FaultID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetShortFaultName(int iChannel, int iDrive, uint FaultID_0, uint FaultID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetFaultHandlerIDOffline")] public static extern sbyte* _GetFaultHandlerID(int mapid, uint ID_0, uint ID_1, uint ID_2);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetFaultHandlerID(int iChannel, int iDrive, uint ID_0, uint ID_1, uint ID_2);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetIconOffline")] public static extern sbyte* _GetIcon(int mapid, uint Icon_ID0, uint Icon_ID1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetIcon(int iChannel, int iDrive, uint Icon_ID0, uint Icon_ID1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetAnimationOffline")] public static extern sbyte* _GetAnimation(int mapid, uint Animation_ID_0, uint Animation_ID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetAnimation(int iChannel, int iDrive, uint Animation_ID_0, uint Animation_ID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetPanelLabelOffline")] public static extern sbyte* _GetPanelLabel(int mapid, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetPanelLabel(int iChannel, int iDrive, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetPanelGUIcodeOffline")] public static extern sbyte* _GetPanelGUIcode(int mapid, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetPanelGUIcode(int iChannel, int iDrive, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetPanelGUIcodeLayoutOffline")] public static extern sbyte* _GetPanelGUIcodeLayout(int mapid, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetPanelGUIcodeLayout(int iChannel, int iDrive, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetGeneralPurposeTextOffline")] public static extern sbyte* _GetGeneralPurposeText(int mapid, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetGeneralPurposeText(int iChannel, int iDrive, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetMessageTextOffline")] public static extern sbyte* _GetMessageText(int mapid, uint MessageID_0, uint MessageID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetMessageText(int iChannel, int iDrive, uint MessageID_0, uint MessageID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetRestoreActivityDetailNameOffline")] public static extern sbyte* _GetRestoreActivityDetailName(int mapid, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetRestoreActivityDetailName(int iChannel, int iDrive, uint ID_0, uint ID_1);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetRestoreActivityOutcomeNameOffline")] public static extern sbyte* _GetRestoreActivityOutcomeName(int mapid, uint ID_0, uint ID_1, uint ID_2);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetRestoreActivityOutcomeName(int iChannel, int iDrive, uint ID_0, uint ID_1, uint ID_2);
        [DllImport(Lib, CallingConvention = Cdecl, EntryPoint = "_GetTextFileOffline")] public static extern sbyte* _GetTextFile(int mapid, uint File_ID);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern sbyte* _GetTextFile(int iChannel, int iDrive, uint File_ID);
        /// <summary>
        /// _GetLanguageParsingInfo takes a buffer but no length, whereas _SetLanguageParsingInfo
        /// takes both. _GetLanguageParsingInfoLength is the call here that reports that info's
        /// length, as an int.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetLanguageParsingInfoLength(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetLanguageParsingInfo(int iChannel, int iDrive, byte* pBuffer);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _SetLanguageParsingInfo(int iChannel, int iDrive, byte* pBuffer, int length);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _SendAuthenticationDataProcessCommand(int iChannel, int iDrive, ushort processCmd);
        /// <summary>
        /// pSignals points to 12-byte DATA_LOGGER_SIGNAL_STRUCT entries, so a signalCount of 4
        /// takes 48 bytes, for example from ne(48). signalCount is a ushort, which caps a call at
        /// 65535 entries.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _WriteDataLoggerConfiguration(int iChannel, int iDrive, ushort loggerID, ushort mode, uint interval, ushort multiplier, uint postTriggerCount, ushort signalCount, DATA_LOGGER_SIGNAL_STRUCT* pSignals);
        /// <summary>
        /// This call carries three counted arrays: 20-byte TRIGGER_SIGNAL_STRUCT entries, ushort
        /// logger ids and ushort function ids. For example, 2 signals, 3 loggers and 1 function
        /// need 40, 6 and 2 bytes. Unlike the other two counts, loggerCount is a uint.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _WriteDataLoggerTriggerConfiguration(int iChannel, int iDrive, ushort triggerID, uint timeLevel, ushort multiplier, uint mode, ushort signalCount, TRIGGER_SIGNAL_STRUCT* pSignals, uint loggerCount, ushort* pLoggerIds, ushort activeFunctionCount, ushort* pActiveFunctionIds);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _WriteDataLoggerCommand(int iChannel, int iDrive, ushort loggerID, uint command);
        /// <summary>
        /// pArguments takes 4-byte uint entries. If it holds argumentCount of them, 3 arguments
        /// take 12 bytes.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _DataLoggerActiveFunctionConfig(int iChannel, int iDrive, ushort functionID, ushort function, uint interval, ushort multiplier, ushort signalType, uint signalID, uint dataFormat, ushort argumentCount, uint* pArguments);
        /// <summary>
        /// The timeout is set and read per channel and drive as a signed int, and no unit is
        /// declared here.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _SetTimeout(int iChannel, int iDrive, int timeout);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _GetTimeout(int iChannel, int iDrive);
        /// <summary>
        /// Partition names are passed as char pointers with no length, and partitionType and slot
        /// are single bytes.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _PartitionDelete(int iChannel, int iDrive, byte partitionType, sbyte* partitionName);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _StartPartitionCreation(int iChannel, int iDrive, byte slot, sbyte* partitionName, uint partitionStart, uint partitionSize, ushort partitionProperties);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _CreatePartitionProperty(int iChannel, int iDrive, uint propertyValue, ushort propertyID);
        /// <summary>
        /// _CreatePartition takes no partition arguments. The name, slot, start, size and
        /// properties it uses must therefore come from native state left by earlier calls on that
        /// drive, such as _StartPartitionCreation and _CreatePartitionProperty.
        /// </summary>
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _CreatePartition(int iChannel, int iDrive);
        [DllImport(Lib, CallingConvention = Cdecl)] public static extern int _ErasePartition(int iChannel, int iDrive, sbyte* partitionName);
    }

    /// <summary>
    /// Native blocks handed through Module1; the wrapper reads and writes them by offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 200)]
    internal struct DEVICE_INFO_STRUCT
    {
    }

    /// <summary>
    /// Like DEVICE_INFO_STRUCT, this struct has no fields. StructLayout's Size alone makes sizeof
    /// 12, so arrays and pointer steps use 12-byte entries whose bytes are reached only through
    /// pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct DATA_LOGGER_SIGNAL_STRUCT
    {
    }

    /// <summary>
    /// sizeof is 20 for the same reason, so pointer arithmetic on TRIGGER_SIGNAL_STRUCT* moves 20
    /// bytes per entry; entry 3, for example, starts at byte 60.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    internal struct TRIGGER_SIGNAL_STRUCT
    {
    }
}
