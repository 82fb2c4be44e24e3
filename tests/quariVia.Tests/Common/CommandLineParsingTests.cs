/*
 * Checks the two-step command-line parsing: CommandLineDictionary.FromArguments splits the
 * switches, and CommandLineParser.ParseArguments writes them into the CLI parameter object's
 * properties by name. Malformed input throws ArgumentException at either step.
 */
using System;
using Mars.Common.CommandLineParsing;
using Mars.quariVia.Core.CommandLine;
using Xunit;
using CliParameters = Mars.quariVia.Core.Cli.CommandLineParameters;

namespace quariVia.Tests.Common
{
    public class CommandLineParsingTests
    {
        [Fact]
        public void SwitchesFillTheParametersByName()
        {
            var parameters = new CliParameters();
            // Both '/' and '-' prefixes are accepted, "windowmode" matches WindowMode regardless
            // of case, and a bare switch such as -Twain sets a flag.
            CommandLineDictionary args = CommandLineDictionary.FromArguments(
                new[] { "/Profile=Studio", "/windowmode=Compact", "-Twain", "/SaveAs=x.jpg" });

            CommandLineParser.ParseArguments(parameters, args);

            Assert.Equal("Studio", parameters.Profile);
            Assert.Equal(WindowMode.Compact, parameters.WindowMode);
            Assert.True(parameters.Twain);
            Assert.Equal("x.jpg", parameters.SaveAs);
            // A switch that is not given leaves its property at its default.
            Assert.False(parameters.Shutdown);
        }

        [Fact]
        public void MalformedArgumentsUnknownSwitchesAndBadValuesThrow()
        {
            // An argument without a prefix already fails when splitting; the unknown switch and
            // the value outside the enum fail only when parsed into the parameters.
            Assert.Throws<ArgumentException>(() => CommandLineDictionary.FromArguments(new[] { "/Twain", "Studio" }));
            Assert.Throws<ArgumentException>(() => Parse("/Colour=red"));
            Assert.Throws<ArgumentException>(() => Parse("/WindowMode=Huge"));
        }

        /// <summary>
        /// Parses a single argument into fresh parameters, so any exception comes from that
        /// argument alone.
        /// </summary>
        private static void Parse(string arg)
        {
            CommandLineParser.ParseArguments(new CliParameters(), CommandLineDictionary.FromArguments(new[] { arg }));
        }
    }
}
