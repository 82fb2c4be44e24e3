/*
 * An empty request type and its response carrying a single IsCli flag.
 */
namespace Mars.quariVia.Core.Messaging
{
	internal class IsCliRequest
	{
	}

	internal class IsCliResponse
	{
		public bool IsCli { get; set; }
	}
}
