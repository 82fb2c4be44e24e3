using System;
using Autofac;
using Mars.quariVia.Core.Cli;
using Mars.quariVia.Core.Processing;
using Mars.quariVia.Ps.Gui;

namespace Mars.quariVia.Ps.Cli
{
    internal class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            var application = new Application { IsCli = true };
            application.AddModule(new CliModule());
            application.Run<ConsoleBootstrapper>(args);
        }
    }

    /// <summary>
    /// What the command line changes in the application: the file name given by /SaveAs.
    /// </summary>
    public class CliModule : Module
    {
        protected override void Load(ContainerBuilder builder)
        {
            builder.RegisterType<ConsoleFileNameProvider>().As<IFileNameProvider>();
        }
    }
}
