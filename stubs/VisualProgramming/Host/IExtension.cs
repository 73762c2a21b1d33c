// Stand-in for the visual-programming host's extension interface: IExtension.
using System;

namespace Dynamo.Extensions
{
    public interface IExtension : IDisposable
    {
        string UniqueId { get; }

        string Name { get; }

        void Startup(StartupParams sp);

        void Ready(ReadyParams sp);

        void Shutdown();
    }
}
