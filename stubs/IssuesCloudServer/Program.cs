// Stand-in for the cloud issues service: the program. Arguments: [--port N] [--data data.json]; default port 5158 (the add-in's local settings).
namespace IssuesCloudServer
{
    public static class Program
    {
        public static async Task Main(string[] args)
        {
            int port = 5158;
            string dataPath = Path.Combine(AppContext.BaseDirectory, "data.json");
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataPath = args[i + 1];
            }
            var app = CloudServer.Build(CloudData.Load(dataPath), port);
            await app.StartAsync();
            Console.WriteLine($"Issues cloud stand-in listening on http://127.0.0.1:{port}/ with {dataPath}");
            await app.WaitForShutdownAsync();
        }
    }
}
