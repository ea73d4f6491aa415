namespace SelviZa.Exceptions
{
    /// <summary>
    /// The members shared by the exceptions of this library: detail strings kept in Data and a way
    /// to send the exception to the registered loggers.
    /// </summary>
    public interface ILGException
    {
        void Log();
        string DebugDetail { get; set; }
        string MachineLocalDetail { get; set; }
    }
}
