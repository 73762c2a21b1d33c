/*
 * Checks the application-extensions add-in and its InternalMessageCenter. Started by reflection as
 * the host would, the add-in makes the center and an HTTP status mapper available from the
 * application. The center then delivers posted messages to the listeners subscribed to the
 * message's type until OnShutdown. Direct tests of the center cover routing by type, a single
 * delivery per listener id, unsubscribing and a listener that throws.
 */
using System;
using System.Collections.Concurrent;
using System.Net;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationExtensions;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Xunit;

public class ApplicationExtensionsTests
{
    /// <summary>
    /// A minimal message whose only content is the type id the center routes by.
    /// </summary>
    private class Note : InternalMessage
    {
        public Note(Guid typeId) => TypeId = typeId;
    }

    /// <summary>
    /// Adds every message to a blocking collection before it may throw, so a test can see a
    /// delivery even when the listener fails.
    /// </summary>
    private class Listener : IInternalMessageListener
    {
        public readonly BlockingCollection<InternalMessage> Received = new BlockingCollection<InternalMessage>();
        public bool Throws;

        public Guid MessageListenerId { get; set; } = Guid.NewGuid();

        public Task RecieveMessageAsync(InternalMessage message)
        {
            Received.Add(message);
            if (Throws) throw new System.InvalidOperationException("listener fails");
            return Task.CompletedTask;
        }
    }

    private static readonly Guid TypeA = Guid.NewGuid(), TypeB = Guid.NewGuid();

    /// <summary>
    /// Waits up to 2 seconds, because delivery is not expected within the Post call itself.
    /// </summary>
    private static bool Gets(Listener listener, out InternalMessage message) => listener.Received.TryTake(out message, 2000);

    /// <summary>
    /// Nothing arriving within 200 ms is taken as no delivery.
    /// </summary>
    private static bool GetsNothing(Listener listener) => !listener.Received.TryTake(out _, 200);

    [Fact]
    public void Host_starts_the_application_and_its_message_center_delivers_until_shutdown()
    {
        var application = new Application();
        var controlled = new ControlledApplication(application);
        // The add-in class is found by its full name in the center's assembly and created through
        // Activator.
        var type = typeof(InternalMessageCenter).Assembly.GetType("Autodesk.Revit.ApplicationExtensions.ApplicationExtensionsApplication");
        var addIn = (IExternalDBApplication)Activator.CreateInstance(type);

        Assert.Equal(ExternalDBApplicationResult.Succeeded, addIn.OnStartup(controlled));
        // OnStartup runs against the controlled application before Initialize; afterwards the same
        // center instance is reachable from both the controlled application and the application.
        application.Initialize();

        var center = controlled.GetInternalExtendedApiService<IInternalMessageCenter>();
        Assert.IsType<InternalMessageCenter>(center);
        Assert.Same(center, application.GetInternalExtendedApiService<IInternalMessageCenter>());
        Assert.IsType<CentralModelMissingException>(application.GetInternalExtendedApiService<IHttpStatusCodeToExceptionMapper>().Map(HttpStatusCode.NotFound));

        var listener = new Listener();
        center.SubscribeToMessage(TypeA, listener);
        var note = new Note(TypeA);
        center.PostMessage(note);
        Assert.True(Gets(listener, out var received));
        Assert.Same(note, received);

        // After shutdown the listener, still subscribed, receives nothing, so the center has
        // stopped delivering.
        Assert.Equal(ExternalDBApplicationResult.Succeeded, addIn.OnShutdown(controlled));
        center.PostMessage(new Note(TypeA));
        Assert.True(GetsNothing(listener));
    }

    [Theory]
    [InlineData(HttpStatusCode.Unauthorized, typeof(UnauthenticatedException))]
    [InlineData(HttpStatusCode.Forbidden, typeof(CentralModelAccessDeniedException))]
    [InlineData(HttpStatusCode.NotFound, typeof(CentralModelMissingException))]
    [InlineData(HttpStatusCode.InternalServerError, typeof(CentralModelException))]
    [InlineData(HttpStatusCode.OK, typeof(CentralModelException))]
    public void Mapper_returns_the_host_exception_for_a_status(HttpStatusCode status, Type expected)
    {
        var application = new Application();
        var addIn = (IExternalDBApplication)Activator.CreateInstance(
            typeof(InternalMessageCenter).Assembly.GetType("Autodesk.Revit.ApplicationExtensions.ApplicationExtensionsApplication"));
        addIn.OnStartup(new ControlledApplication(application));
        application.Initialize();

        Exception mapped = application.GetInternalExtendedApiService<IHttpStatusCodeToExceptionMapper>().Map(status);

        Assert.IsType(expected, mapped);
        addIn.OnShutdown(new ControlledApplication(application));
    }

    /// <summary>
    /// The failing listener is subscribed first, so any later listener is only reached if delivery
    /// continues after an exception.
    /// </summary>
    [Fact]
    public void Center_delivers_by_type_once_per_listener_id_and_survives_a_failing_listener()
    {
        var center = new InternalMessageCenter();
        center.Start();
        var failing = new Listener { Throws = true };
        var twice = new Listener();
        var other = new Listener();
        center.SubscribeToMessage(TypeA, failing);
        center.SubscribeToMessage(TypeA, twice);
        // The second subscription of the same listener id does not add a second delivery.
        center.SubscribeToMessage(TypeA, twice);
        center.SubscribeToMessage(TypeB, other);

        center.PostMessage(new Note(TypeA));
        // A message whose new random type has no subscribers reaches nobody.
        center.PostMessage(new Note(Guid.NewGuid()));

        Assert.True(Gets(failing, out _));
        Assert.True(Gets(twice, out _));
        Assert.True(GetsNothing(twice));
        Assert.True(GetsNothing(other));

        // Unsubscribing takes the type and the listener id, so one call removes the listener that
        // was subscribed twice.
        center.UnsubscribeToMessage(TypeA, twice.MessageListenerId);
        center.PostMessage(new Note(TypeA));
        Assert.True(Gets(failing, out _));
        Assert.True(GetsNothing(twice));
        center.Stop();
    }
}
