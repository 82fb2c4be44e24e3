// Stand-in for LibUsbDotNet written for quariVia: its device list holds one simulated Canon PowerShot.
// No USB device is driven: this is a plain simulation that lets the camera layer run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace LibUsbDotNet.Simulation
{
	/// <summary>
	/// The camera's memory card (storage 0x00010001): DCIM\100CANON with a few old shots, new shots and the PSm log.
	/// </summary>
	internal class ObjectStore
	{
		internal const uint StorageId = 0x00010001;

		private const ushort FormatFolder = 0x3001;
		private const ushort FormatText = 0x3004;
		private const ushort FormatJpeg = 0x3801;
		private const string LogName = "IMG_0002.JPG";	// PSm writes its log under this name

		private class Entry
		{
			public uint Handle;
			public uint Parent;
			public string Name;
			public ushort Format;
			public byte[] Data;
			public int Width;
			public int Height;
			public DateTime Date;
		}

		private readonly List<Entry> entries = new List<Entry>();
		private readonly uint folder;
		private uint nextHandle = 1;
		private int nextNumber = 51;

		internal ObjectStore(Scene scene)
		{
			uint dcim = Add(0, "DCIM", FormatFolder, null, 0, 0, DateTime.Now.AddDays(-30));
			folder = Add(dcim, "100CANON", FormatFolder, null, 0, 0, DateTime.Now.AddDays(-30));
			for (int i = 0; i < 3; i++)
			{
				DateTime date = DateTime.Now.AddDays(-1).AddMinutes(i);
				AddShot(scene.Jpeg(date, 1, 640, 480, 80), 640, 480, date);
			}
		}

		#region Contents

		internal int Count
		{
			get { return entries.Count; }
		}

		internal IEnumerable<string> FileNames()
		{
			return entries.Where(e => e.Format != FormatFolder).Select(e => e.Name);
		}

		/// <summary>
		/// Stores a new shot as IMG_nnnn.JPG, numbered on from the last one.
		/// </summary>
		internal void AddShot(byte[] jpeg, int width, int height, DateTime date)
		{
			Add(folder, "IMG_" + (nextNumber++).ToString("D4") + ".JPG", FormatJpeg, jpeg, width, height, date);
		}

		/// <summary>
		/// Creates or replaces the PSm log object.
		/// </summary>
		internal void PutLog(string text)
		{
			entries.RemoveAll(e => e.Name == LogName);
			Add(folder, LogName, FormatText, Encoding.ASCII.GetBytes(text), 0, 0, DateTime.Now);
		}

		private uint Add(uint parent, string name, ushort format, byte[] data, int width, int height, DateTime date)
		{
			Entry entry = new Entry { Handle = nextHandle++, Parent = parent, Name = name, Format = format, Data = data,
				Width = width, Height = height, Date = date };
			entries.Add(entry);
			return entry.Handle;
		}

		private Entry Find(uint handle)
		{
			return entries.FirstOrDefault(e => e.Handle == handle);
		}

		#endregion

		#region PTP datasets

		/// <summary>
		/// The handle array: count, then the handles.
		/// </summary>
		internal byte[] Handles()
		{
			List<int> values = new List<int>();
			values.Add(entries.Count);
			values.AddRange(entries.Select(e => (int)e.Handle));
			return PtpEngine.Ints(values.ToArray());
		}

		/// <summary>
		/// The ObjectInfo dataset of an object, or null for an unknown handle.
		/// </summary>
		internal byte[] Info(uint handle)
		{
			Entry e = Find(handle);
			if (e == null) return null;
			bool isFolder = e.Format == FormatFolder;
			string date = e.Date.ToString("yyyyMMdd'T'HHmmss");
			MemoryStream stream = new MemoryStream();
			BinaryWriter w = new BinaryWriter(stream);
			w.Write(StorageId);
			w.Write(e.Format);
			w.Write((ushort)0);						// protection: none
			w.Write(isFolder ? 0 : e.Data.Length);	// compressed size
			w.Write((ushort)0);						// thumbnail format, size, width, height: none
			w.Write(0);
			w.Write(0);
			w.Write(0);
			w.Write(e.Width);
			w.Write(e.Height);
			w.Write(e.Width > 0 ? 24 : 0);			// bit depth
			w.Write(e.Parent);
			w.Write((ushort)(isFolder ? 1 : 0));	// association: generic folder
			w.Write(0);
			w.Write(0);								// sequence number
			WriteString(w, e.Name);
			WriteString(w, date);					// capture date
			WriteString(w, date);					// modification date
			WriteString(w, "");						// keywords
			return stream.ToArray();
		}

		/// <summary>
		/// A file's bytes, or null for an unknown handle or a folder.
		/// </summary>
		internal byte[] Data(uint handle)
		{
			Entry e = Find(handle);
			return e != null ? e.Data : null;
		}

		internal bool Delete(uint handle)
		{
			return entries.RemoveAll(e => e.Handle == handle) > 0;
		}

		/// <summary>
		/// A PTP string: the count of UCS-2 characters with the closing NUL, then the characters; "" is one 0 byte.
		/// </summary>
		private static void WriteString(BinaryWriter w, string s)
		{
			if (s.Length == 0)
			{
				w.Write((byte)0);
				return;
			}
			w.Write((byte)(s.Length + 1));
			w.Write(Encoding.Unicode.GetBytes(s + "\0"));
		}

		#endregion
	}
}
