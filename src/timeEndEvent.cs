/*
 * Holds an end time as ticks, days and a source value. Its constructors and op_Assign copy these
 * three fields between instances.
 */
namespace PhloemCommWrapper
{
    public class timeEndEvent
    {
        public uint ticks;
        public ushort days;

        public ushort src;

        public timeEndEvent(timeEndEvent ts)
        {
            ticks = ts.ticks;
            days = ts.days;
            src = ts.src;
        }

        public timeEndEvent(uint _ticks, ushort _days, ushort _src)
        {
            ticks = _ticks;
            days = _days;
            src = _src;
        }

        public timeEndEvent()
        {
            ticks = 0U;
            days = 0;
            src = 0;
        }

        /// <summary>
        /// Copies the fields in place and returns this object, so an owner can keep one instance
        /// and refresh its values.
        /// </summary>
        public timeEndEvent op_Assign(timeEndEvent ts)
        {
            ticks = ts.ticks;
            days = ts.days;
            src = ts.src;
            return this;
        }
    }
}
