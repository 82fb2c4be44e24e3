/*
 * Options from the command line that are also sent to a running instance: TWAIN mode, profile,
 * window mode, shutdown, activation and thumbnail flags.
 */
using System;

namespace Mars.quariVia.Core.CommandLine
{
    public class CommandLineParameters
    {
        public bool Twain
        {
            get; set;
        }

        public String Profile
        {
            get; set;
        }

        public WindowMode WindowMode
        {
            get; set;
        }

        public bool Shutdown
        {
            get; set;
        }

        /// <summary>
        /// Set by Bootstrapper before sending: true from a secondary instance, false from the
        /// starting one.
        /// </summary>
        public bool Activate
        {
            get; set;
        }
        
        public bool DisableThumbnails
        {
            get; set;
        }
    }
}
