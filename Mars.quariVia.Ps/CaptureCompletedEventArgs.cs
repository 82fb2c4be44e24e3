/*
 * Immutable result of one capture: the captured file name and an exception, both fixed at
 * construction.
 */
using System;

namespace Mars.quariVia.Ps
{
	public class CaptureCompletedEventArgs : EventArgs
	{
		public string FileName { get; private set; }

		public Exception Error { get; private set; }

		public CaptureCompletedEventArgs(string fileName, Exception error)
		{
			FileName = fileName;
			Error = error;
		}
	}
}
