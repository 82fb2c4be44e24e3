/*
 * Shows background-correction options, taking an action used to apply settings.
 */
using System;
using Mars.Common;

namespace Mars.quariVia.Core.Processors
{
    public interface IBackgroundCorrectionOptions : IService
    {
        void Show(Action applySettings);
    }
}
