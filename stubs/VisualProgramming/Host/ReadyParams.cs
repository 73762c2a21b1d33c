// Stand-in for the visual-programming host's extension interface: ReadyParams.
using Dynamo.Models;

namespace Dynamo.Extensions
{
    public class ReadyParams
    {
        private readonly DynamoModel dynamoModel;

        public ReadyParams(DynamoModel dynamoModel)
        {
            this.dynamoModel = dynamoModel;
        }
    }
}
