namespace Print3d
{
    /// <summary>
    ///   Base of the thread-safe logs that a device hands to its wrappers.
    /// </summary>
    public abstract class LogBase
    {
    }
}
