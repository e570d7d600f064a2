namespace PhloemCommWrapper
{
    /// <summary>
    /// Start timestamp of an event; copied by value like timeEndEvent.
    /// </summary>
    public class timeStartEvent : timeEndEvent
    {
    }
}
