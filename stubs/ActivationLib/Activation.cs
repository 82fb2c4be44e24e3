// Stand-in for ActivationLib, the activation library of quariVia, written for this build: its licence server
// can't be had, so the stand-in's server refuses every activation and no copy leaves demo mode.
namespace ActivationLib
{
    /// <summary>
    /// Where and how a copy asks the activation server.
    /// </summary>
    public class ActivationParams
    {
        public ActivationParams(string[] activateUrls, string url, string requestParam, string key)
        {
        }
    }

    /// <summary>
    /// The activation server.
    /// </summary>
    public static class ActivationServer
    {
        /// <summary>
        /// Asks the server to confirm the activation code of the serial number for the program.
        /// The stand-in's server refuses every request.
        /// </summary>
        public static bool Confirm(ActivationParams parameters, byte programId, string serialNumber, string activationCode)
        {
            return false;
        }
    }
}
