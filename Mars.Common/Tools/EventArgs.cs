namespace Mars.Common.Tools
{
    /// <summary>
    /// Event data that carries one value.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public T Data { get; set; }
    }
}
