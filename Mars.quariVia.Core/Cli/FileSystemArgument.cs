/*
 * Wraps a path argument that may hold several '|'-separated entries. The raw text is kept for
 * equality, hashing and IsDirectory, while Entries and Path expose each entry normalized to an
 * absolute path. Normalization runs on every read, so results depend on the current directory at
 * that moment. The converter turns strings into instances and instances back into their normalized
 * Path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Mars.quariVia.Core.Cli
{
	[TypeConverter(typeof (FileSystemArgumentConverter))]
	public class FileSystemArgument
	{
		private readonly string path;

		/// <summary>
		/// Returns an argument built from source's normalized Path, or from fallback when source is
		/// empty. Because the result wraps normalized text, a trailing separator on source is
		/// dropped, so IsDirectory can differ.
		/// </summary>
		public static FileSystemArgument FromPathDefault(string source, string fallback)
		{
			string pathDefault = new FileSystemArgument(source).GetPathDefault(fallback);
			return new FileSystemArgument(pathDefault);
		}


		public FileSystemArgument(string path)
		{
			this.path = path ?? "";
		}

		public string Path
		{
			get { return GetPath(); }
		}

		public bool IsDirectory
		{
			// Checks the raw text, so a value ending in a backslash counts as a directory even
			// though Path drops that backslash.
			get { return path.EndsWith("\\"); }
		}

		public bool IsExistingDirectory
		{
			get { return Directory.Exists(Path); }
		}

		public bool IsEmpty
		{
			get { return path == "" || !Entries.Any(); }
		}

		public bool IsMulty
		{
			// True for raw text such as "a|b", which yields two entries.
			get { return !IsEmpty && Entries.Count() > 1; }
		}

		public override string ToString()
		{
			return Path;
		}

		public static explicit operator string(FileSystemArgument arg)
		{
			return arg.ToString();
		}

		#region Equality Members

		/// <summary>
		/// Compares raw text, so dir and dir with a trailing backslash are unequal even though both
		/// give the same Path.
		/// </summary>
		protected bool Equals(FileSystemArgument other)
		{
			return string.Equals(path, other.path);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			if (obj.GetType() != GetType()) return false;
			return Equals((FileSystemArgument) obj);
		}

		public override int GetHashCode()
		{
			return path.GetHashCode();
		}

		public static bool operator ==(FileSystemArgument left, FileSystemArgument right)
		{
			return Equals(left, right);
		}

		public static bool operator !=(FileSystemArgument left, FileSystemArgument right)
		{
			return !Equals(left, right);
		}

		#endregion

		private string GetPath()
		{
			return string.Join("|", Entries);
		}

		public string GetPathDefault(string fallback)
		{
			if (!IsEmpty)
			{
				return Path;
			}
			return fallback;
		}

		public IEnumerable<string> Entries
		{
			get { return path.Split('|').Select(NormalizePath); }
		}

		private string NormalizePath(string s)
		{
			var normalized = NormalizeTrailingSeparator(s);
			try
			{
				if (normalized.StartsWith("shell:///"))
				{
					return normalized;
				}

				return System.IO.Path.GetFullPath(normalized);
			}
			catch (ArgumentException)
			{
				if (path.Contains("\""))
				{
					throw new ArgumentException(
						"Illegal characters in path: seems that supplied path is enclosed in quotes and ends with slash (\"\\\"). In such case your should double last slash: use \"\\\\\" instead of \"\\\"");
				}
				throw;
			}
		}

		/// <summary>
		/// C:\dir\ becomes C:\dir, but C:\ is kept as it is, because it is its own root.
		/// </summary>
		private static string NormalizeTrailingSeparator(string s)
		{
			var trimmed = s.TrimEnd(System.IO.Path.DirectorySeparatorChar);
			return trimmed.Length < s.Length && System.IO.Path.GetPathRoot(s) == s ? s : trimmed;
		}
	}

	public class FileSystemArgumentConverter : TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			if (sourceType == typeof (string))
			{
				return true;
			}
			return base.CanConvertFrom(context, sourceType);
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof (string))
			{
				return true;
			}
			return base.CanConvertTo(context, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value is string)
			{
				return new FileSystemArgument(value as string);
			}
			return base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value,
		                                 Type destinationType)
		{
			if (destinationType == typeof (string))
			{
				var fileSystemArgument = (FileSystemArgument) value;
				return fileSystemArgument.ToString();
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}
}
