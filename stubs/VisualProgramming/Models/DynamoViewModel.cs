// Stand-in for the visual-programming host's view model (its view model; a headless host has none).
namespace Dynamo.ViewModels
{
    public class DynamoViewModel
    {
    }
}
