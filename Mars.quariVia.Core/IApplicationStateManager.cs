namespace Mars.quariVia.Core
{
    /// <summary>
    /// Интерфейс для управления состоянием приложения.
    /// </summary>
    public interface IApplicationStateManager
    {
        /// <summary>
        /// Выход из приложения.
        /// </summary>
        void Exit();
    }
}
