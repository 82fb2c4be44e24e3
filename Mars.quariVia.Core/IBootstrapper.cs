/*
 * Defines the single Run step that starts an application bootstrapper.
 */
using Autofac.Core;

namespace Mars.quariVia.Core
{
    public interface IBootstrapper
    {
        void Run();
    }
}
