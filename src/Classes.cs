/*
 * Holds managed data records for the wrapper: an event-log record, a device-information byte
 * buffer with typed readers, 32-bit flag words with named bit views, and plain field records for
 * logging signals, time, parameters, directory entries and device status. BitField stores one
 * uint, and every named flag property in its subclasses goes through SetBitStatus or GetBitStatus.
 * Word therefore always shows named and unnamed bits together. EventLoggerDataItem keeps its three
 * time objects for its whole life and copies incoming values into them instead of replacing them.
 * DeviceInfo sizes its buffer from DataLen, so DataLen must be set before bytes are written.
 */
using System;
using System.Runtime.InteropServices;

namespace PhloemCommWrapper
{
    /// <summary>
    /// The three time objects are created once per instance and the readonly fields are never
    /// reassigned. The getters hand out those live objects, so changes made through a returned
    /// reference change this record.
    /// </summary>
    public class EventLoggerDataItem : IDisposable
    {
        private uint event_type;
        private ushort base_code;
        private ushort fbus_code;
        private uint aux_code;
        private readonly onTimeStartEvent on_time_start;
        private readonly timeStartEvent time_start;
        private readonly timeEndEvent time_end;
        /// <summary>
        /// Stored as a uint but exposed through a ushort property, so the getter yields only the
        /// low 16 bits of whatever was stored.
        /// </summary>
        private uint event_status;

        /// <summary>
        /// Allocates fresh time objects and copies the source's values into them with op_Assign, so
        /// the new record shares no time object with the source. A null argument throws on the
        /// first field read.
        /// </summary>
        public EventLoggerDataItem(EventLoggerDataItem eventLoggerDataItem)
        {
            on_time_start = new onTimeStartEvent();
            time_start = new timeStartEvent();
            time_end = new timeEndEvent();
            event_status = eventLoggerDataItem.event_status;
            event_type = eventLoggerDataItem.event_type;
            base_code = eventLoggerDataItem.base_code;
            fbus_code = eventLoggerDataItem.fbus_code;
            aux_code = eventLoggerDataItem.aux_code;
            on_time_start.op_Assign(eventLoggerDataItem.on_time_start);
            time_start.op_Assign(eventLoggerDataItem.time_start);
            time_end.op_Assign(eventLoggerDataItem.time_end);
        }

        /// <summary>
        /// Starts with every code at zero and default-constructed time objects.
        /// </summary>
        public EventLoggerDataItem()
        {
            on_time_start = new onTimeStartEvent();
            time_start = new timeStartEvent();
            time_end = new timeEndEvent();
            event_status = 0U;
            event_type = 0U;
            base_code = 0;
            fbus_code = 0;
            aux_code = 0U;
        }

        public uint EventType
        {
            get { return event_type; }
            set { event_type = value; }
        }

        public ushort EventStatus
        {
            get { return (ushort)event_status; }
            set { event_status = value; }
        }

        public ushort BaseCode
        {
            get { return base_code; }
            set { base_code = value; }
        }

        public ushort FBusCode
        {
            get { return fbus_code; }
            set { fbus_code = value; }
        }

        public uint AuxCode
        {
            get { return aux_code; }
            set { aux_code = value; }
        }

        /// <summary>
        /// The setter writes into the owned instance through op_Assign rather than replacing the
        /// field, so references obtained earlier from the getter stay attached to this record.
        /// </summary>
        public onTimeStartEvent OnTimeStart
        {
            get { return on_time_start; }
            set { on_time_start.op_Assign(value); }
        }

        public timeStartEvent TimeStart
        {
            get { return time_start; }
            set { time_start.op_Assign(value); }
        }

        public timeEndEvent TimeEnd
        {
            get { return time_end; }
            // timeEndEvent.op_Assign copies ticks, days and src, so later changes to the passed
            // object do not reach this record.
            set { time_end.op_Assign(value); }
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// Runs the virtual overload with disposing set to true, then tells the garbage collector
        /// not to finalize this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Holds a typed byte buffer plus metadata, with bounds-checked byte access and two decoders
    /// over the same bytes.
    /// </summary>
    public class DeviceInfo : IDisposable
    {
        private ushort m_interfaceVersion;
        private ushort m_infoEnumNumber;

        private bool m_bInformationAvailable;
        private byte m_type;
        private uint m_dataLen;
        private byte[] m_data;

        public DeviceInfo()
        {
            // Going through the DataLen setter allocates an empty array, so m_data is never null
            // even before a real length is set.
            DataLen = 0U;
            m_interfaceVersion = 0;
            m_infoEnumNumber = 0;
            m_bInformationAvailable = false;
            m_type = 0;
        }

        public ushort InterfaceVersion
        {
            get { return m_interfaceVersion; }
            set { m_interfaceVersion = value; }
        }

        public ushort InfoEnumNumber
        {
            get { return m_infoEnumNumber; }
            set { m_infoEnumNumber = value; }
        }

        /// <summary>
        /// The U1 marshalling attributes make the bool cross native boundaries as a single byte.
        /// </summary>
        public bool InformationAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_bInformationAvailable; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_bInformationAvailable = value; }
        }

        public byte Type
        {
            get { return m_type; }
            set { m_type = value; }
        }

        public uint DataLen
        {
            get { return m_dataLen; }
            // Each assignment allocates a new zeroed buffer of the given length and drops the old
            // contents, even when the length is unchanged. Set the length first, then fill the
            // buffer with SetData.
            set
            {
                m_dataLen = value;
                m_data = new byte[value];
            }
        }

        /// <summary>
        /// Returns 0 for an index at or past DataLen instead of throwing, so a 0 result cannot tell
        /// a stored zero from an out-of-range read.
        /// </summary>
        public byte GetData(uint i)
        {
            if (i >= m_dataLen) return 0;
            return m_data[i];
        }

        /// <summary>
        /// Writes at or past DataLen are silently ignored.
        /// </summary>
        public void SetData(uint i, byte c)
        {
            if (i >= m_dataLen) return;
            m_data[i] = c;
        }

        /// <summary>
        /// Reads the first four bytes as a little-endian unsigned integer and ignores any bytes
        /// after them. A buffer shorter than four bytes gives 0.
        /// </summary>
        public uint GetDataAsUInt32()
        {
            var i = 0U;
            if (m_dataLen > 3U)
            {
                // Walks from byte 3 down to byte 0, multiplying the running total by 256 before
                // adding each byte. Bytes 01 02 03 04 give 04, then 0403, then 040302, and finally
                // 0x04030201.
                for (var c = 3; c >= 0; --c)
                {
                    i = m_data[c] + i * 256U;
                }
            }
            return i;
        }

        /// <summary>
        /// Type 34, 35 or 36 yields a string built from all DataLen bytes, or an empty string when
        /// the buffer is empty. Any other type yields null.
        /// </summary>
        public unsafe string GetDataAsString()
        {
            switch (m_type)
            {
                case 34:
                case 35:
                case 36:
                    if (m_dataLen < 1U) return "";
                    // The bytes are copied into an unmanaged buffer because this string
                    // constructor takes an sbyte pointer. The buffer is freed right after the
                    // string is built.
                    var dataBuffer = (sbyte*)Marshal.AllocHGlobal((int)m_dataLen);
                    for (var i = 0; i < m_dataLen; ++i)
                    {
                        dataBuffer[i] = (sbyte)m_data[i];
                    }
                    var text = new string(dataBuffer, 0, (int)m_dataLen);
                    Marshal.FreeHGlobal((IntPtr)dataBuffer);
                    return text;
            }
            return null;
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Wraps one 32-bit word and exposes its bits by position 0 to 31. Subclasses give names to
    /// chosen positions.
    /// </summary>
    public class BitField
    {
        private uint m_word32;
        public BitField(uint word) => m_word32 = word;
        public BitField() => m_word32 = 0U;

        /// <summary>
        /// Copies the other object's word into this one and returns this object, so the two objects
        /// stay independent afterwards.
        /// </summary>
        public BitField op_Assign(BitField bitField)
        {
            m_word32 = bitField.m_word32;
            return this;
        }

        /// <summary>
        /// Clears the bit first and sets it again only when status is true, so the call gives the
        /// same result whether the bit was on or off. The cast to uint turns negative positions
        /// into huge values, so both -1 and 32 are ignored.
        /// </summary>
        public void SetBitStatus(int bit, [MarshalAs(UnmanagedType.U1)] bool status)
        {
            if ((uint)bit > 31U) return;
            var mask = 1U << bit;
            m_word32 &= ~mask;
            if (status) m_word32 |= mask;
        }

        /// <summary>
        /// Positions outside 0 to 31 read as false. For example, bit 3 tests against mask 8, so a
        /// word of 0x0A reads true.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool GetBitStatus(int bit)
        {
            if ((uint)bit > 31U) return false;
            return (m_word32 & 1U << bit) != 0;
        }

        public uint Word
        {
            get { return m_word32; }
            set { m_word32 = value; }
        }
    }

    /// <summary>
    /// Names positions 0 to 3, 6, 7, 9, 12, 14, 15, 20, 29, 30 and 31. The other bits are kept in
    /// Word and can be reached only through Word or the base methods.
    /// </summary>
    public class StatusBitField : BitField
    {
        public StatusBitField()
        {
        }

        public bool BIT_Inititialized
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(0); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(0, value); }
        }

        public bool BIT_ReadyToRun
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(1); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(1, value); }
        }

        public bool BIT_ReadyForReference
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(2); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(2, value); }
        }

        public bool BIT_Modulating
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(3); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(3, value); }
        }

        public bool BIT_Inhibit
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(6); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(6, value); }
        }

        public bool BIT_Warning
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(7); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(7, value); }
        }

        public bool BIT_Fault
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(9); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(9, value); }
        }

        public bool BIT_Limit
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(12); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(12, value); }
        }

        public bool BIT_ExternalEnable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(14); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(14, value); }
        }

        public bool BIT_Remote
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(15); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(15, value); }
        }

        public bool BIT_Started
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(20); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(20, value); }
        }

        public bool BIT_ControlGranted
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(29); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(29, value); }
        }

        public bool BIT_ReferenceGranted
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(30); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(30, value); }
        }

        public bool BIT_SafetyFunctionActive
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(31); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(31, value); }
        }
    }

    /// <summary>
    /// Uses bits 1 to 3 together as the StopMode number instead of as single flags. Bits 0, 7, 9,
    /// 15, 30 and 31 are named flags.
    /// </summary>
    public class CommandBitField : BitField
    {
        public CommandBitField()
        {
        }

        /// <summary>
        /// Copies the low three bits of the value into word bits 1, 2 and 3 and reads them back in
        /// the same order, dropping higher bits of the value. For example, setting 5 (binary 101)
        /// turns on bits 1 and 3, clears bit 2 and reads back as 5. Setting 8 clears all three bits
        /// and reads back as 0.
        /// </summary>
        public int StopMode
        {
            set
            {
                SetBitStatus(1, (value & 1) != 0);
                SetBitStatus(2, (value >> 1 & 1) != 0);
                SetBitStatus(3, (value >> 2 & 1) != 0);
            }
            get
            {
                var stopMode = 0;
                if (GetBitStatus(1)) stopMode |= 1;
                if (GetBitStatus(2)) stopMode |= 2;
                if (GetBitStatus(3)) stopMode |= 4;
                return stopMode;
            }
        }

        public bool BIT_Start
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(0); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(0, value); }
        }

        public bool BIT_Reset
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(7); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(7, value); }
        }

        public bool BIT_RunEnable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(9); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(9, value); }
        }

        public bool BIT_Charging
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(15); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(15, value); }
        }

        public bool BIT_RequestControl
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(30); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(30, value); }
        }

        public bool BIT_RequestReference
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(31); }
            [param: MarshalAs(UnmanagedType.U1)]
            set { SetBitStatus(31, value); }
        }
    }

    /// <summary>
    /// The properties have only getters, so these bits can be loaded only through Word,
    /// SetBitStatus or op_Assign.
    /// </summary>
    public class HeartBeatInfo : BitField
    {
        public HeartBeatInfo()
        {
        }

        public bool BIT_Fault
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(0); }
        }

        public bool BIT_Warning
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(1); }
        }

        public bool BIT_Notification
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(2); }
        }

        public bool BIT_BackGroundBusy
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(4); }
        }

        public bool BIT_PermanentFault
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return GetBitStatus(5); }
        }
    }

    /// <summary>
    /// Plain record with public fields and no checks. Every field starts at zero.
    /// </summary>
    public class DLOG_SIGNAL
    {
        public ushort type;
        public uint id;
        public uint dataformat;
        public DLOG_SIGNAL()
        {
        }
    }

    /// <summary>
    /// Carries the same three fields as DLOG_SIGNAL plus level and hysteresis values.
    /// </summary>
    public class DLOG_TRIGGER_SIGNAL
    {
        public ushort type;
        public uint id;
        public uint dataformat;
        public uint level;
        public uint hysteresis;
        public DLOG_TRIGGER_SIGNAL()
        {
        }
    }

    /// <summary>
    /// Stores time as a tick count plus a day count, both zero until assigned.
    /// </summary>
    public class DLOG_TIME
    {
        public uint ticks;
        public ushort days;
        public DLOG_TIME()
        {
        }
    }

    /// <summary>
    /// Carries raw days and ticks alongside separate calendar fields. Nothing in this class keeps
    /// the two forms consistent.
    /// </summary>
    public class DRIVE_TIME_STRUCT
    {
        public ushort source;
        public ushort days;
        public uint ticks;
        public int year;
        public int month;
        public int day;
        public int hour;
        public int minute;
        public int second;
        public int millsecond;
        public DRIVE_TIME_STRUCT()
        {
        }
    }
    

    /// <summary>
    /// The fields are public and writable after construction, so the values passed to the
    /// constructor are only the starting state.
    /// </summary>
    public class ConditionalParameter
    {
        public int Group;
        public int Index;
        public uint Value;

        public ConditionalParameter(int group, int index, uint value)
        {
            Group = group;
            Index = index;
            Value = value;
        }
    }
    
    public class DirListItem
    {
        public ushort attributes;
        public string name;
        public ushort type;
        public byte[] date;
        public byte[] time;
        public byte[] size;
        public uint crc;
        public ushort virtualFolder;
        public ushort virtualFile;

        /// <summary>
        /// Copies exactly four bytes from each of date, time and size into arrays of 10, 10 and 8
        /// bytes. The remaining array bytes stay zero. Each pointer must address at least four
        /// readable bytes while the call runs.
        /// </summary>
        public unsafe DirListItem(ushort attributes, string itemName, ushort itemType, uint crc, ushort virtualFolder,
            ushort virtualFile, byte* date, byte* time, byte* size)
        {
            this.attributes = attributes;
            name = itemName;
            type = itemType;
            this.crc = crc;
            this.virtualFolder = virtualFolder;
            this.virtualFile = virtualFile;
            this.date = new byte[10];
            this.time = new byte[10];
            this.size = new byte[8];
            for (var i = 0; i < 4; i++)
            {
                this.date[i] = date[i];
                this.time[i] = time[i];
                this.size[i] = size[i];
            }
        }
    }
    
    /// <summary>
    /// Plain record of status codes. Every field starts at zero.
    /// </summary>
    public class DeviceStatus
    {
        public ushort faultCode;
        public uint auxCode;
        public byte swComponent;
        public ushort swComponentState;
        public DeviceStatus()
        {
        }
    }
}
