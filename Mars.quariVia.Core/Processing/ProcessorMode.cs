/*
 * Flags selecting which Worker stages a processor runs in; they combine, e.g. Preview|Capturing =
 * 3.
 */
using System;

namespace Mars.quariVia.Core.Processing
{
    [Flags]
    public enum ProcessorMode
    {
        None = 0,
        Preview = 1,
        Capturing = 2,
        CapturingPostProcess = 4,
    }
}
