namespace Mars.quariVia.Core
{
	/// <summary>
	/// Marks a class that the modules register in the container by scanning their assemblies.
	/// </summary>
	public interface IService
	{
	}
}
