namespace PhloemCommWrapper
{
    /// <summary>
    /// Timestamp at which an event's on time started; copied by value like timeEndEvent.
    /// </summary>
    public class onTimeStartEvent : timeEndEvent
    {
    }
}
