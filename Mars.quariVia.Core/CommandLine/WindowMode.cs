/*
 * Window display modes chosen from the command line; Default is the zero value.
 */
namespace Mars.quariVia.Core.CommandLine
{
    public enum WindowMode
    {
        Default = 0,
        Normal = 1,
        Compact = 2,
    }
}
