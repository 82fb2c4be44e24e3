namespace Mars.quariVia.Core
{
    /// <summary>
    /// Режимы работы приложения. 
    /// </summary>
    public enum ApplicationMode
    {
        /// <summary>
        /// Режим работы приложения "по умолчанию" или "главный" или "стандартный".
        /// </summary>
        Standalone,

        /// <summary>
        /// Режим работы, когда вместо основного окна отображается TWAIN-интерфейс.
        /// </summary>
        TWAIN,

        /// <summary>
        /// Third member with underlying value 2; reordering the members would change that stored
        /// number.
        /// </summary>
        Terminating
    }
}
