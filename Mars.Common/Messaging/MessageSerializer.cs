using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;

namespace Mars.Common.Messaging
{
    /// <summary>
    /// Writes messages to a pipe as length-prefixed JSON that names the type of every object,
    /// so internal classes and derived types in base-typed properties come back as they were sent.
    /// A reader builds only the message types it expects and the types their properties declare (or types derived from them).
    /// </summary>
    internal static class MessageSerializer
    {
        public static void Write(Stream pipe, object message)
        {
            var serializer = new JavaScriptSerializer(new SimpleTypeResolver());
            // leaveOpen is true because the caller's using owns the pipe. Write(string) puts a
            // 7-bit encoded length before the UTF-8 bytes, which ReadString on the other side
            // relies on.
            var writer = new BinaryWriter(pipe, Encoding.UTF8, true);
            writer.Write(serializer.Serialize(message));
            writer.Flush();
        }

        /// <exception cref="EndOfStreamException">The other side closed the pipe without sending a message.</exception>
        /// <exception cref="InvalidOperationException">The message names a type that is not expected.</exception>
        public static object Read(Stream pipe, IEnumerable<Type> expectedTypes)
        {
            var serializer = new JavaScriptSerializer(new ExpectedTypeResolver(expectedTypes));
            var reader = new BinaryReader(pipe, Encoding.UTF8, true);
            // ReadString throws EndOfStreamException when the pipe closes before the length prefix
            // arrives.
            return serializer.DeserializeObject(reader.ReadString());
        }

        private class ExpectedTypeResolver : SimpleTypeResolver
        {
            private readonly List<Type> declaredTypes = new List<Type>();

            public ExpectedTypeResolver(IEnumerable<Type> expectedTypes)
            {
                foreach (Type type in expectedTypes)
                {
                    Declare(type);
                }
            }

            public override Type ResolveType(string id)
            {
                Type type = base.ResolveType(id);
                // A name that does not resolve is rejected like an unexpected one. Subclasses of a
                // declared type pass, so base-typed properties can carry derived objects.
                if (type == null || !declaredTypes.Any(declared => declared.IsAssignableFrom(type)))
                {
                    throw new InvalidOperationException("The message names a type that is not expected: " + id);
                }
                return type;
            }

            private void Declare(Type type)
            {
                // object is never declared, because every type is assignable to it and would pass
                // the check. The Contains check also ends the recursion on repeated or
                // self-referencing property types.
                if (type == typeof(object) || declaredTypes.Contains(type))
                {
                    return;
                }
                declaredTypes.Add(type);
                // GetProperties returns public properties only, so only their types are declared.
                foreach (var property in type.GetProperties())
                {
                    Declare(property.PropertyType);
                }
            }
        }
    }
}
