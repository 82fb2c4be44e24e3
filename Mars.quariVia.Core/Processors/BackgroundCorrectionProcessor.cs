/*
 * Replaces the preview bitmap with a corrected one, using either automatic normalization or a
 * preset's normalization and white-balance gains. It runs in both preview and capture modes.
 * Process holds the base lock, so actions passed to DoSynchronized, such as changing the mode or
 * preset, never interleave with a correction.
 */
using System;
using System.Drawing;
using BackgroundCorrection;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.Processors
{
    public class BackgroundCorrectionProcessor : ProcessorBase
    {
        public BackgroundCorrectionMode CorrectionMode { get; set; }

        public CorrectionPreset CorrectionPreset { get; set; }

        public BackgroundCorrectionProcessor()
        {
            Mode = ProcessorMode.Preview | ProcessorMode.Capturing;
        }

        public override void Process(ProcessorContext context)
        {
            lock (SyncRoot)
                CorrectBackground(context);
        }

        public void DoSynchronized(Action action)
        {
            lock (SyncRoot)
                action.Invoke();
        }

        void CorrectBackground(ProcessorContext context)
        {
            // The corrector works on the current preview, and its Bitmap is written back as the
            // new preview afterwards.
            var corrector = new BackgroundCorrector { Bitmap = context.Preview };
            switch (CorrectionMode)
            {
                case BackgroundCorrectionMode.Auto:
                    corrector.AutoNormalize(-4, 1.38, true, true);
                    break;
                case BackgroundCorrectionMode.ByPreset:
                    corrector.NormalizeBySidesAvg(CorrectionPreset.NormalizationGain);
                    corrector.Whitebalance(CorrectionPreset.WhitebalanceGain);
                    break;
            }
            context.Preview = corrector.Bitmap;
        }
    }
}
