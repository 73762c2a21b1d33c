namespace DynamoPlayer
{
    public class WebhookSubscription
    {
        public string Url { get; set; }
    }

    /// <summary>An event sent to the webhook subscribers.</summary>
    public class CallbackEvent
    {
    }

    public class DocumentNameEvent : CallbackEvent
    {
        public string DocumentName { get; set; }
    }
}
