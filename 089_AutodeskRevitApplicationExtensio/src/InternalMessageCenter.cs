/*
 * Publishes messages to listeners grouped by message type id, and delivers them on one background
 * task. PostMessage enqueues a message and signals an event. The task started by Start waits on
 * that event and on the stop event, then drains the queue, handing each message to every listener
 * subscribed to its type. Stop signals the stop event and waits up to 100 ms for the task, so
 * Start must run before Stop.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.ApplicationExtensions
{
  /// <summary>
  /// Simplified message center implementation.  Intended to demonstrate how to write an internal extended API service.
  /// </summary>
  public class InternalMessageCenter : IInternalMessageCenter
  {
    /// <summary>
    /// The outer key is the message type id and the inner key is the listener's MessageListenerId,
    /// so a listener is held at most once per type.
    /// </summary>
    private readonly ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, IInternalMessageListener>> _listeners;
    private readonly ConcurrentQueue<InternalMessage> _messageQueue;
    private readonly AutoResetEvent _messagesAvialable;
    private readonly AutoResetEvent _toStop;
    private Task _messageDeliverer;

    /// <summary>
    /// Constructor
    /// </summary>
    public InternalMessageCenter()
    {
      _listeners = new ConcurrentDictionary<Guid, ConcurrentDictionary<Guid, IInternalMessageListener>>();
      _messageQueue = new ConcurrentQueue<InternalMessage>();
      _messagesAvialable = new AutoResetEvent(false);
      _toStop = new AutoResetEvent(false);
      _messageDeliverer = null;
    }

    /// <inheritdoc/>
    public void PostMessage(InternalMessage message)
    {
      _messageQueue.Enqueue(message);
      _messagesAvialable.Set();
    }

    /// <inheritdoc/>
    public void SubscribeToMessage(Guid messageTypeId, IInternalMessageListener messageListener)
    {
      // GetOrAdd creates the inner dictionary on the first subscription to a type, and TryAdd
      // ignores a second listener with the same id.
      var listenerDictionary = _listeners.GetOrAdd(messageTypeId, new ConcurrentDictionary<Guid, IInternalMessageListener>());
      listenerDictionary.TryAdd(messageListener.MessageListenerId, messageListener);
    }

    /// <inheritdoc/>
    public void UnsubscribeToMessage(Guid messageTypeId, Guid messageListenerId)
    {
      if (_listeners.TryGetValue(messageTypeId, out var listenerDictionary))
      {
        listenerDictionary.TryRemove(messageListenerId, out _);
      }
    }

    /// <summary>
    /// Starts the delivery of messages to listeners.
    /// </summary>
    public void Start()
    {
      _messageDeliverer = Task.Run(() => DeliverMessages());
    }

    /// <summary>
    /// Stops the delivery of messages to listeners.
    /// </summary>
    public void Stop()
    {
      _toStop.Set();
      _messageDeliverer.Wait(100);
    }

    private void DeliverMessages()
    {
      // The order matters because WaitAny returns the lowest signaled index, so a pending stop
      // wins over pending messages.
      WaitHandle[] handles = [_toStop, _messagesAvialable];

      while (true)
      {
        var result = WaitHandle.WaitAny(handles);
        if (result == 0)
          return;

        // An AutoResetEvent keeps only one signal, so the whole queue is drained on each wake-up
        // rather than one message per signal.
        while (_messageQueue.TryDequeue(out var message))
        {
          DeliverMessage(message);
        }
      }
    }

    private void DeliverMessage(InternalMessage message)
    {
      if (_listeners.TryGetValue(message.TypeId, out var listenerDictionary) == false)
      {
        return;
      }

      foreach (var listener in listenerDictionary.Values)
      {
        try
        {
          listener.RecieveMessageAsync(message);
        }
        catch (Exception)
        {
          // A proper message center would log exceptions sent from message listeners.
        }
      }
    }
  }
}
