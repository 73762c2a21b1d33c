using System.Threading.Tasks;

namespace DynamoPlayer
{
    public class DynamoControllerImplementation : IDynamoController
    {
        private readonly IPlayerHost _host;
        private readonly DynamoModelWorkflows _workflows;
        private readonly IDynamoPlayerLogger _logger;

        public DynamoControllerImplementation(IPlayerHost host, DynamoModelWorkflows workflows, IDynamoPlayerLogger<DynamoControllerImplementation> logger)
        {
            _host = host;
            _workflows = workflows;
            _logger = logger;
        }

        /// <summary>Answers only once the host's thread has run an action, so a stuck host fails the check.</summary>
        public async Task<PlayerStatus> GetHealthAsync()
        {
            var state = await _host.RunAction(() => _host.GetDynamoModelState());
            return new PlayerStatus { State = state.ToString() };
        }

        /// <summary>
        /// Opening, setting the inputs and starting the run is one action; the result is read in a
        /// second one, which the host runs only when its scheduler has finished the evaluation.
        /// </summary>
        public async Task<GraphResult> PostGraphRunAsync(RunGraph body)
        {
            await _host.RunAction(() =>
            {
                _workflows.OpenGraph(body.Target);
                _workflows.SetInputs(body.Inputs ?? []);
                _workflows.Run();
            });
            return await _host.RunAction(() => _workflows.GetResult(body));
        }
    }
}
