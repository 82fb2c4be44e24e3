/*
 * Starts the application through a bootstrapper type with startup arguments, takes Autofac
 * modules, and holds a CLI flag.
 */
using Autofac.Core;

namespace Mars.quariVia.Core
{
    public interface IApplication
    {
        void Run<TBootstrapper>(string[] args) 
            where TBootstrapper : IBootstrapper;

        void AddModule(IModule module);

        bool IsCli { get; set; }
    }
}
