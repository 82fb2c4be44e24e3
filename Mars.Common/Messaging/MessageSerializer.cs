using System.IO;
using System.Text;
using System.Web.Script.Serialization;

namespace Mars.Common.Messaging
{
    /// <summary>
    /// Writes messages to a pipe as length-prefixed JSON that names the type of every object,
    /// so internal classes and derived types in base-typed properties come back as they were sent.
    /// </summary>
    internal static class MessageSerializer
    {
        public static void Write(Stream pipe, object message)
        {
            var serializer = new JavaScriptSerializer(new SimpleTypeResolver());
            var writer = new BinaryWriter(pipe, Encoding.UTF8, true);
            writer.Write(serializer.Serialize(message));
            writer.Flush();
        }

        /// <exception cref="EndOfStreamException">The other side closed the pipe without sending a message.</exception>
        public static object Read(Stream pipe)
        {
            var serializer = new JavaScriptSerializer(new SimpleTypeResolver());
            var reader = new BinaryReader(pipe, Encoding.UTF8, true);
            return serializer.DeserializeObject(reader.ReadString());
        }
    }
}
