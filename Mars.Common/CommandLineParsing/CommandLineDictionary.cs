using System;
using System.Collections.Generic;

namespace Mars.Common.CommandLineParsing
{
    /// <summary>
    /// Command line switches by name (case-insensitive): "/Name=value" gives "value", a bare "/Name" gives an empty string.
    /// </summary>
    public class CommandLineDictionary : Dictionary<string, string>
    {
        private static readonly char[] SwitchChars = { '/', '-' };

        public CommandLineDictionary()
            : base(StringComparer.OrdinalIgnoreCase)
        {
        }

        /// <summary>
        /// Reads "/Name=value", "/Name" (or "-Name...") arguments; a later switch of the same name wins.
        /// </summary>
        /// <exception cref="ArgumentException">An argument is not a switch.</exception>
        public static CommandLineDictionary FromArguments(IEnumerable<string> args)
        {
            var result = new CommandLineDictionary();
            foreach (string arg in args)
            {
                int separator = arg.IndexOf('=');
                string name = separator < 0 ? arg : arg.Substring(0, separator);
                if (name.Length < 2 || Array.IndexOf(SwitchChars, name[0]) < 0)
                {
                    throw new ArgumentException(string.Format("Invalid command line argument: {0}", arg), "args");
                }
                result[name.Substring(1)] = separator < 0 ? "" : arg.Substring(separator + 1);
            }
            return result;
        }
    }
}
