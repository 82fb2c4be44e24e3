// Stand-in for LibUsbDotNet written for quariVia: its device list holds one simulated Canon PowerShot.
// No USB device is driven: this is a plain simulation that lets the camera layer run.
using System;
using System.Collections.Generic;

namespace LibUsbDotNet.Simulation
{
	/// <summary>
	/// The camera's side of PTP over USB: takes the command containers the host writes to the OUT endpoint,
	/// runs them and queues the data and response containers for the host to read from the IN endpoint.
	/// </summary>
	internal class PtpEngine
	{
		#region Codes

		internal const ushort Ok = 0x2001;
		internal const ushort SessionNotOpen = 0x2003;
		internal const ushort OperationNotSupported = 0x2005;
		internal const ushort ParameterNotSupported = 0x2006;
		internal const ushort InvalidStorageId = 0x2008;
		internal const ushort InvalidObjectHandle = 0x2009;
		internal const ushort DeviceBusy = 0x2019;
		internal const ushort SessionAlreadyOpen = 0x201E;

		private const ushort OpenSession = 0x1002;
		private const ushort CloseSession = 0x1003;
		private const ushort GetStorageIDs = 0x1004;
		private const ushort GetObjectHandles = 0x1007;
		private const ushort GetObjectInfo = 0x1008;
		private const ushort GetObject = 0x1009;
		private const ushort DeleteObject = 0x100B;
		private const ushort AkCmd = 0x9999;

		private const ushort CommandBlock = 1;
		private const ushort DataBlock = 2;
		private const ushort ResponseBlock = 3;

		#endregion

		private readonly Queue<byte[]> toHost = new Queue<byte[]>();
		private int sentOfFirst;	// bytes of the first queued container already read
		private bool sessionOpen;

		internal readonly ObjectStore Store;
		internal readonly PsmHandler Psm;

		internal PtpEngine()
		{
			Scene scene = new Scene();
			Store = new ObjectStore(scene);
			Psm = new PsmHandler(Store, scene);
		}

		#region Transport

		internal bool HasData
		{
			get { return toHost.Count > 0; }
		}

		/// <summary>
		/// Copies the next part of the first queued container into the buffer; returns its length.
		/// </summary>
		internal int Send(byte[] buffer)
		{
			byte[] first = toHost.Peek();
			int length = Math.Min(buffer.Length, first.Length - sentOfFirst);
			Buffer.BlockCopy(first, sentOfFirst, buffer, 0, length);
			sentOfFirst += length;
			if (sentOfFirst == first.Length)
			{
				toHost.Dequeue();
				sentOfFirst = 0;
			}
			return length;
		}

		/// <summary>
		/// Takes one container from the host. Only commands are acted on: no operation here has a data phase
		/// from the host, so data containers are dropped.
		/// </summary>
		internal void Receive(byte[] buffer)
		{
			if (buffer.Length < 12) return;
			int length = Math.Min(buffer.Length, (int)Math.Min(BitConverter.ToUInt32(buffer, 0), int.MaxValue));
			ushort type = BitConverter.ToUInt16(buffer, 4);
			ushort code = BitConverter.ToUInt16(buffer, 6);
			uint transactionId = BitConverter.ToUInt32(buffer, 8);
			if (type != CommandBlock) return;
			toHost.Clear();	// a new command: unread answers belong to a transaction the host gave up
			sentOfFirst = 0;

			uint[] parameters = new uint[5];
			for (int i = 0; i < 5 && 12 + 4 * i + 4 <= length; i++)
			{
				parameters[i] = BitConverter.ToUInt32(buffer, 12 + 4 * i);
			}
			Psm.Update(DateTime.Now);
			byte[] data;
			ushort response = Execute(code, parameters, out data);
			if (data != null) toHost.Enqueue(Container(DataBlock, code, transactionId, data));
			toHost.Enqueue(Container(ResponseBlock, response, transactionId, new byte[0]));
		}

		/// <summary>
		/// The camera was unplugged: the session ends and unread answers are lost.
		/// </summary>
		internal void Reset()
		{
			toHost.Clear();
			sentOfFirst = 0;
			sessionOpen = false;
		}

		private static byte[] Container(ushort type, ushort code, uint transactionId, byte[] payload)
		{
			byte[] container = new byte[12 + payload.Length];
			BitConverter.GetBytes(container.Length).CopyTo(container, 0);
			BitConverter.GetBytes(type).CopyTo(container, 4);
			BitConverter.GetBytes(code).CopyTo(container, 6);
			BitConverter.GetBytes(transactionId).CopyTo(container, 8);
			payload.CopyTo(container, 12);
			return container;
		}

		#endregion

		#region Operations

		private ushort Execute(ushort code, uint[] p, out byte[] data)
		{
			data = null;
			if (code == OpenSession)
			{
				if (sessionOpen) return SessionAlreadyOpen;
				sessionOpen = true;
				return Ok;
			}
			if (!sessionOpen) return SessionNotOpen;

			switch (code)
			{
				case CloseSession:
					sessionOpen = false;
					return Ok;
				case GetStorageIDs:
					data = Ints(1, (int)ObjectStore.StorageId);
					return Ok;
				case GetObjectHandles:
					if (p[0] != ObjectStore.StorageId && p[0] != 0xFFFFFFFF) return InvalidStorageId;
					data = Store.Handles();
					return Ok;
				case GetObjectInfo:
					data = Store.Info(p[0]);
					return data != null ? Ok : InvalidObjectHandle;
				case GetObject:
					data = Store.Data(p[0]);
					return data != null ? Ok : InvalidObjectHandle;
				case DeleteObject:
					return Store.Delete(p[0]) ? Ok : InvalidObjectHandle;
				case AkCmd:
					return Psm.Execute(p, out data);
				default:
					return OperationNotSupported;
			}
		}

		/// <summary>
		/// Little-endian int32s.
		/// </summary>
		internal static byte[] Ints(params int[] values)
		{
			byte[] bytes = new byte[values.Length * 4];
			Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
			return bytes;
		}

		#endregion
	}
}
