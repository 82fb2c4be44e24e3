using System.Drawing;
using System.Threading;
using Mars.quariVia.Core.Processing;

namespace Mars.quariVia.Core.Processors
{
	public class RotateProcessor : ProcessorBase
	{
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

		internal Rotation Rotation { get { return rotation; } }

		public override void Process(ProcessorContext context)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(SyncRoot, ref lockTaken);
				if (rotation == Rotation.None)
					return;
				RotateFlipType rft = RotateFlipType.RotateNoneFlipNone;
				switch (rotation)
				{
					case Rotation.Rotate90:
						rft = RotateFlipType.Rotate90FlipNone;
						break;
					case Rotation.Rotate180:
						rft = RotateFlipType.Rotate180FlipNone;
						break;
					case Rotation.Rotate270:
						rft = RotateFlipType.Rotate270FlipNone;
						break;
				}
				context.Source.RotateFlip(rft);
				context.Preview.RotateFlip(rft);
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
			var sink = Rotation.None;
			switch (direction)
			{
				case RotationDirection.Left:
					sink = (Rotation)(((int)rotation - 1 + RotationsCount) % RotationsCount);
					break;
				case RotationDirection.Right:
					sink = (Rotation)(((int)rotation + 1) % RotationsCount);
					break;
			}

			bool lockTaken = false;
			try
			{
				Monitor.Enter(SyncRoot, ref lockTaken);
				rotation = sink;
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(SyncRoot);
			}
		}
	}
}
