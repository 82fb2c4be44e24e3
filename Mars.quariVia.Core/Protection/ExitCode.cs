namespace Mars.quariVia.Core.Protection
{
    /// <summary>
    /// Класс предоставляет коды ошибок верификации.
    /// </summary>
    public enum ExitCode
    {
        TimeoutStartingService = -3,
        CouldNotStartService = -2,
        UnknownError = -1,
        /// <summary>
        /// Error codes are negative and None is 0, so a negative value marks a failure.
        /// </summary>
        None = 0,
    }
}
