// Stand-in for the cloud services: the program. Arguments: [--port N] [--storage-port N] [--data data.json]; default ports 5158
// (158's local settings, the host's ServiceConfigEndpoint) and 4566 (the object storage of the cloud settings' local region).
namespace CloudServer
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            int port = 5158, storagePort = 4566;
            string dataPath = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--storage-port") storagePort = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataPath = args[i + 1];
            }
            var app = CloudService.Build(CloudData.Load(dataPath), port, storagePort);
            await app.StartAsync();
            Console.WriteLine($"Cloud stand-in listening on http://127.0.0.1:{port}/ and storage on http://localhost:{storagePort}/ with {dataPath}");
            await app.WaitForShutdownAsync();
        }
    }
}
