namespace Mars.quariVia.Core.Protection
{
    /// <summary>
    /// Класс предназначен для возврата информации об результатах проверки лицензионного ключа.
    /// </summary>
    internal enum CheckActivationDataResult
    {
        /// <summary>
        /// None is 0 and comes before Ok, so an unset result never reads as Ok.
        /// </summary>
        None = 0,
        Ok,
        InvalidSerialNumber,
        InvalidActivationCode,
        InvalidAuthenticationCode,
        InvalidHardwareId,
    }
}
