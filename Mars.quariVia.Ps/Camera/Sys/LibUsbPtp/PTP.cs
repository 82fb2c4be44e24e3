/*
 * Runs PTP transactions over an IPTPTransport. Each public call holds the lock on sync. It writes
 * a command container, plus a data container when sending data, then reads containers until a
 * response container arrives, keeping any data phase that came before it. The session calls check
 * the response code and throw IOException on failure, while PtpAction copies the response
 * parameters and data into caller-supplied unmanaged buffers. All multi-byte fields are
 * little-endian.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using Mars.quariVia.Ps.Camera.Sys.Const;

namespace Mars.quariVia.Ps.Camera.Sys.LibUsbPtp
{
    /// <summary>
    /// PTP initiator: sessions and transactions in PTP-over-USB containers over a transport.
    /// </summary>
    internal class PTP
    {
        #region Constants

        /// <summary>
        /// Container type codes, stored at header offset 4.
        /// </summary>
        private const ushort CommandContainer = 1;
        private const ushort DataContainer = 2;
        private const ushort ResponseContainer = 3;
        /// <summary>
        /// The header holds a 4-byte total length that includes the header, a 2-byte type, a 2-byte
        /// operation or response code and a 4-byte transaction id.
        /// </summary>
        private const int HeaderLength = 12;
        private const int MaxResponseParams = 5;

        private const ushort ResponseOK = 0x2001;
        /// <summary>
        /// OpenSession also accepts this code, so opening a session that is already open does not
        /// throw.
        /// </summary>
        private const ushort ResponseSessionAlreadyOpen = 0x201E;

        #endregion

        private readonly IPTPTransport transport;
        private readonly object sync = new object();
        /// <summary>
        /// The id of the next transaction. Transaction advances it on every call and opensession
        /// resets it. It is only touched under sync.
        /// </summary>
        private uint transactionId;

        public PTP(IPTPTransport transport)
        {
            this.transport = transport;
        }

        #region Session

        public void opensession(uint sessionId)
        {
            lock (sync)
            {
                // Resetting first gives OpenSession transaction id 0.
                transactionId = 0;
                byte[] data;
                uint[] respParams;
                // NODATA writes only the command container, whose single parameter is the session
                // id.
                ushort code = Transaction(PtpActionType.NODATA, (ushort)PTPOpCode.OpenSession, new[] { sessionId }, 1, null, 0, out data, out respParams);
                if (code != ResponseOK && code != ResponseSessionAlreadyOpen)
                {
                    throw new IOException(String.Format("PTP OpenSession failed: code - 0x{0:X4}", code));
                }
            }
        }

        public void closesession()
        {
            lock (sync)
            {
                byte[] data;
                uint[] respParams;
                ushort code = Transaction(PtpActionType.NODATA, (ushort)PTPOpCode.CloseSession, null, 0, null, 0, out data, out respParams);
                if (code != ResponseOK)
                {
                    throw new IOException(String.Format("PTP CloseSession failed: code - 0x{0:X4}", code));
                }
            }
        }

        #endregion

        #region Transactions

        /// <summary>
        /// Runs one transaction (actType as <see cref="PtpActionType"/>). Writes the 5 response parameters
        /// to responseParams (unused ones zero) and up to responseDataLen bytes of the data phase to responseData.
        /// Returns 1 if the camera answered OK, else 0.
        /// </summary>
        public int PtpAction(int actType, ushort opCode, uint[] parms, uint numParms, byte[] writeData, uint writeDataLength,
            out ushort responseCode, IntPtr responseParams, IntPtr responseData, uint responseDataLen)
        {
            lock (sync)
            {
                byte[] data;
                uint[] respParams;
                responseCode = Transaction((PtpActionType)actType, opCode, parms, numParms, writeData, writeDataLength, out data, out respParams);

                // The block is always 20 bytes. A fresh array leaves the slots of parameters that
                // were not returned at zero, so responseParams must have room for 20 bytes.
                byte[] outParams = new byte[4 * MaxResponseParams];
                for (int i = 0; i < respParams.Length; ++i)
                {
                    PutUInt32(outParams, 4 * i, respParams[i]);
                }
                Marshal.Copy(outParams, 0, responseParams, outParams.Length);

                if (data != null)
                {
                    // Data is truncated to responseDataLen. For example, a 100-byte data phase
                    // with a limit of 64 copies 64 bytes and drops the rest.
                    int count = (int)Math.Min((uint)data.Length, responseDataLen);
                    if (count > 0)
                    {
                        Marshal.Copy(data, 0, responseData, count);
                    }
                }

                return responseCode == ResponseOK ? 1 : 0;
            }
        }

        private ushort Transaction(PtpActionType actType, ushort opCode, uint[] parms, uint numParms, byte[] writeData, uint writeDataLength,
            out byte[] data, out uint[] responseParams)
        {
            // The current id is used and the counter is then advanced, so the first transaction
            // after opensession uses 0.
            uint tid = transactionId++;

            // Only the first numParms entries of parms are sent, so parms may be null when
            // numParms is 0.
            byte[] command = new byte[4 * numParms];
            for (int i = 0; i < numParms; ++i)
            {
                PutUInt32(command, 4 * i, parms[i]);
            }
            transport.Write(MakeContainer(CommandContainer, opCode, tid, command, command.Length));

            // Only SENDDATA writes a data phase, taking writeDataLength bytes of writeData.
            if (actType == PtpActionType.SENDDATA)
            {
                transport.Write(MakeContainer(DataContainer, opCode, tid, writeData, (int)writeDataLength));
            }

            data = null;
            // Data containers may come before the response. If several arrive, the last one is
            // kept.
            while (true)
            {
                byte[] header = transport.ReadExactly(HeaderLength);
                uint length = GetUInt32(header, 0);
                ushort type = GetUInt16(header, 4);
                ushort code = GetUInt16(header, 6);

                // Every container must carry this transaction's id, otherwise the stream is out of
                // step and the call throws.
                if (GetUInt32(header, 8) != tid)
                {
                    throw new IOException(String.Format("PTP 0x{0:X4}: transaction id {1} expected, got {2}", opCode, tid, GetUInt32(header, 8)));
                }
                if (length < HeaderLength)
                {
                    throw new IOException(String.Format("PTP container too short: {0}", length));
                }

                // Reads exactly the rest of the container. A header-only container yields an empty
                // payload.
                byte[] payload = length > HeaderLength ? transport.ReadExactly(length - HeaderLength) : new byte[0];

                if (type == DataContainer)
                {
                    data = payload;
                }
                else if (type == ResponseContainer)
                {
                    // The parameter count comes from the payload length and is capped at 5. For
                    // example, an 8-byte payload gives 2 parameters.
                    int count = Math.Min(payload.Length / 4, MaxResponseParams);
                    responseParams = new uint[count];
                    for (int i = 0; i < count; ++i)
                    {
                        responseParams[i] = GetUInt32(payload, 4 * i);
                    }
                    return code;
                }
                else
                {
                    throw new IOException(String.Format("Unexpected PTP container type {0}", type));
                }
            }
        }

        #endregion

        #region Containers

        /// <summary>
        /// The length field counts the header too, so one 4-byte parameter gives a 16-byte
        /// container.
        /// </summary>
        private static byte[] MakeContainer(ushort type, ushort code, uint tid, byte[] payload, int payloadLength)
        {
            byte[] container = new byte[HeaderLength + payloadLength];
            PutUInt32(container, 0, (uint)container.Length);
            PutUInt16(container, 4, type);
            PutUInt16(container, 6, code);
            PutUInt32(container, 8, tid);
            if (payloadLength > 0)
            {
                Buffer.BlockCopy(payload, 0, container, HeaderLength, payloadLength);
            }
            return container;
        }

        /// <summary>
        /// Writes the low byte first, which is little-endian as PTP over USB requires.
        /// </summary>
        private static void PutUInt16(byte[] buffer, int offset, ushort value)
        {
            buffer[offset] = (byte)value;
            buffer[offset + 1] = (byte)(value >> 8);
        }

        private static void PutUInt32(byte[] buffer, int offset, uint value)
        {
            PutUInt16(buffer, offset, (ushort)value);
            PutUInt16(buffer, offset + 2, (ushort)(value >> 16));
        }

        private static ushort GetUInt16(byte[] buffer, int offset)
        {
            return (ushort)(buffer[offset] | buffer[offset + 1] << 8);
        }

        private static uint GetUInt32(byte[] buffer, int offset)
        {
            return GetUInt16(buffer, offset) | (uint)GetUInt16(buffer, offset + 2) << 16;
        }

        #endregion
    }
}
