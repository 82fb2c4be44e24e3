/*
 * Keeps the current rotation as a number of quarter turns and applies it in place to both the
 * source and the preview of every frame. RotateLeft, RotateRight and ResetRotation step or clear
 * it, and RotateFlip sets it directly. Writes and Process take SyncRoot, so a change made between
 * frames cannot land halfway through rotating the two bitmaps.
 */
using System.Drawing;
using System.Threading;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.Processors
{
	public class RotateProcessor : ProcessorBase
	{
		/// <summary>
		/// Rotation values are treated as integers 0 to 3 and wrap around modulo this count.
		/// </summary>
		private const int RotationsCount = 4;

		private Rotation rotation;

		public Rotation RotateFlip
		{
			get
			{
				bool lockTaken = false;
				Rotation result;
				try
				{
					Monitor.Enter(SyncRoot, ref lockTaken);
					result = rotation;
				}
				finally
				{
					if (lockTaken)
						Monitor.Exit(SyncRoot);
				}
				return result;
			}
			set
			{
				bool lockTaken = false;
				try
				{
					Monitor.Enter(SyncRoot, ref lockTaken);
					rotation = value;
				}
				finally
				{
					if (lockTaken)
						Monitor.Exit(SyncRoot);
				}
			}
		}

		/// <summary>
		/// Unlike RotateFlip, this getter reads the field without taking the lock.
		/// </summary>
		internal Rotation Rotation { get { return rotation; } }

		public override void Process(ProcessorContext context)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(SyncRoot, ref lockTaken);
				if (rotation == Rotation.None)
					return;
				RotateFlipType rotateFlipType = RotateFlipType.RotateNoneFlipNone;
				// Any value other than the three listed leaves RotateNoneFlipNone.
				switch (rotation)
				{
					case Rotation.Rotate90:
						rotateFlipType = RotateFlipType.Rotate90FlipNone;
						break;
					case Rotation.Rotate180:
						rotateFlipType = RotateFlipType.Rotate180FlipNone;
						break;
					case Rotation.Rotate270:
						rotateFlipType = RotateFlipType.Rotate270FlipNone;
						break;
				}
				context.Source.RotateFlip(rotateFlipType);
				context.Preview.RotateFlip(rotateFlipType);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(SyncRoot);
			}
		}

		public void ResetRotation()
		{
			RotateImage(RotationDirection.None);
		}

		public void RotateLeft()
		{
			RotateImage(RotationDirection.Left);
		}

		public void RotateRight()
		{
			RotateImage(RotationDirection.Right);
		}

		private void RotateImage(RotationDirection direction)
		{
			// RotationDirection.None keeps Rotation.None, which is how ResetRotation clears the
			// rotation.
			var newRotation = Rotation.None;
			switch (direction)
			{
				case RotationDirection.Left:
					// Adding the count keeps the remainder non-negative, so left from 0 gives (0 -
					// 1 + 4) % 4 = 3, and right from 3 gives (3 + 1) % 4 = 0. The current value is
					// read before the lock is taken; only the write is locked.
					newRotation = (Rotation)(((int)rotation - 1 + RotationsCount) % RotationsCount);
					break;
				case RotationDirection.Right:
					newRotation = (Rotation)(((int)rotation + 1) % RotationsCount);
					break;
			}

			bool lockTaken = false;
			try
			{
				Monitor.Enter(SyncRoot, ref lockTaken);
				rotation = newRotation;
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(SyncRoot);
			}
		}
	}
}
