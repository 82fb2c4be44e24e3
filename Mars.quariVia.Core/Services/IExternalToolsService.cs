/*
 * Keeps a list of external tools, saves changes to it, and runs a single tool, or the post-process
 * step, on a set of files.
 */
using System.Collections.Generic;
using Mars.Common;

namespace Mars.quariVia.Core.Services
{
    [ServiceMeta(Shared = true)]
    public interface IExternalToolsService : IService
    {
        IEnumerable<ExternalTool> Tools { get; }
        void SaveTools(IEnumerable<ExternalTool> tools);
        void Execute(ExternalTool tool, string[] files);
        void ExecutePostProcess(string[] files);
    }
}
