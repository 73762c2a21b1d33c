/*
 * Wraps ClientWebSocket with automatic reconnection and exponential backoff. ConnectAsync creates
 * a fresh socket and token source and applies keep-alive and bearer-token settings. After
 * connecting it resets the attempt count and starts the receive loop on the thread pool, which
 * assembles frames into text messages for MessageReceived. Connect failures, receive errors and
 * abnormal close frames all call ScheduleReconnect, which sets a timer to call ConnectAsync again
 * until the attempt limit is reached. DisconnectAsync and Dispose clear _shouldReconnect so that
 * no further attempts start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

using Autodesk.Revit.ApplicationServices;

public class ReconnectingWebSocketClient : IDisposable
{
    private ClientWebSocket _webSocket;
    private readonly Uri _uri;
    private CancellationTokenSource _cancellationTokenSource;
    private System.Timers.Timer _reconnectTimer;
    private int _reconnectAttempts;
    private bool _isDisposed;
    private int _maxReconnectAttempts;
    private TimeSpan _minReconnectDelay;
    private TimeSpan _maxReconnectDelay;
    private double _reconnectDecay;
    private TimeSpan _ping;
    private TimeSpan _pong;
    /// <summary>
    /// Cleared by DisconnectAsync and Dispose; every reconnect path checks it first.
    /// </summary>
    private bool _shouldReconnect = true;

    /// <summary>
    /// Raised on the receive loop thread, once per complete text message, with the message decoded
    /// as UTF-8. Binary messages are dropped.
    /// </summary>
    public event EventHandler<string> MessageReceived;

    public WebSocketState State
    {
        // Reports None before the first ConnectAsync has created a socket.
        get { return _webSocket?.State ?? WebSocketState.None; }
    }

    public bool IsConnected
    {
        get { return State == WebSocketState.Open; }
    }

    /// <summary>
    /// Defaults are 10 attempts, a 1 s minimum and 300 s maximum delay, 30 s keep-alive values and
    /// a decay of 1.5. An invalid uri string throws here.
    /// </summary>
    public ReconnectingWebSocketClient(string uri, int maxReconnectAttempts = 10, TimeSpan? minReconnectDelay = null, TimeSpan? maxReconnectDelay = null, TimeSpan? ping = null, TimeSpan? pong = null, double reconnectDecay = 1.5)
    {
        _maxReconnectAttempts = maxReconnectAttempts;
        _minReconnectDelay = minReconnectDelay ?? TimeSpan.FromSeconds(1);
        _maxReconnectDelay = maxReconnectDelay ?? TimeSpan.FromSeconds(300);
        _ping = ping ?? TimeSpan.FromSeconds(30);
        _pong = pong ?? TimeSpan.FromSeconds(30);
        _reconnectDecay = reconnectDecay;
        _uri = new Uri(uri);
    }

    /// <summary>
    /// Never throws to the caller. Any failure, including cancellation, schedules another attempt
    /// while reconnecting is allowed and the limit is not reached.
    /// </summary>
    public async Task ConnectAsync()
    {
        try
        {
            _webSocket = new ClientWebSocket();
            _cancellationTokenSource = new CancellationTokenSource();
            ConfigureWebSocket();

            await _webSocket.ConnectAsync(_uri, _cancellationTokenSource.Token);
            // The count is reset only after a successful connect, so the next outage starts again
            // at the minimum delay.
            Interlocked.Exchange(ref _reconnectAttempts, 0);

            _ = Task.Run(ReceiveLoopAsync);
        }
        catch (Exception)
        {
            if (_shouldReconnect && !IsMaxReconnectsReached())
                ScheduleReconnect();
        }
    }

    private void ConfigureWebSocket()
    {
        _webSocket.Options.KeepAliveInterval = _pong;
        _webSocket.Options.KeepAliveTimeout = _ping;

        // The Authorization header is added only for a non-empty token; otherwise the socket
        // connects without it.
        string accessToken = Autodesk.Revit.AdWebServicesBase.GetInstance().GetOAuth2AccessToken();
        if (accessToken != null && accessToken.Length > 0)
        {
            _webSocket.Options.SetRequestHeader("Authorization", "Bearer " + accessToken);
        }
    }

    private async Task ReceiveLoopAsync()
    {
        ArraySegment<byte> buffer = new ArraySegment<byte>(new byte[4096]);
        List<byte> messageBuilder = new List<byte>();

        try
        {
            while (IsConnected && !_cancellationTokenSource.Token.IsCancellationRequested)
            {
                WebSocketReceiveResult result = await _webSocket.ReceiveAsync(buffer, _cancellationTokenSource.Token);

                if (result.MessageType == WebSocketMessageType.Close)
                {
                    HandleClose(result);
                    return;
                }

                // Copies only the bytes received into the reused buffer. For example, a 10000-byte
                // message arriving as 4096, 4096 and 1808 bytes is decoded once, when EndOfMessage
                // is set.
                messageBuilder.AddRange(buffer.Array.Take(result.Count));

                if (!result.EndOfMessage)
                    continue;

                if (result.MessageType == WebSocketMessageType.Text)
                {
                    string message = Encoding.UTF8.GetString(messageBuilder.ToArray());
                    MessageReceived?.Invoke(this, message);
                }

                messageBuilder.Clear();
            }
        }
        catch
        {
            if (_shouldReconnect && !IsMaxReconnectsReached())
                ScheduleReconnect();
        }
    }

    private void HandleClose(WebSocketReceiveResult result)
    {
        // A normal closure ends quietly. Any other status, or none at all, counts as a drop and
        // may schedule a reconnect.
        if (result.CloseStatus.GetValueOrDefault() == WebSocketCloseStatus.NormalClosure)
            return;

        if (_shouldReconnect && !IsMaxReconnectsReached())
            ScheduleReconnect();
    }

    private void ScheduleReconnect()
    {
        // The delay is computed before the increment, so the first retry waits the minimum delay.
        TimeSpan delay = GetReconnectDelay();
        Interlocked.Increment(ref _reconnectAttempts);

        _reconnectTimer?.Dispose();
        _reconnectTimer = new System.Timers.Timer(delay.TotalMilliseconds);
        _reconnectTimer.Elapsed += async (sender, e) =>
        {
            // Disposing the timer as it fires makes each timer trigger at most one attempt.
            _reconnectTimer.Dispose();
            if (_shouldReconnect && !_isDisposed)
            {
                await ConnectAsync();
            }
        };
        _reconnectTimer.Start();
    }

    /// <summary>
    /// Minimum times decay to the power of attempts, capped at the maximum. With the defaults this
    /// gives 1 s, 1.5 s, 2.25 s and so on, reaching about 38.4 s at attempt 9, so the 300 s cap is
    /// never hit within 10 attempts.
    /// </summary>
    private TimeSpan GetReconnectDelay()
    {
        TimeSpan delay = TimeSpan.FromMilliseconds(_minReconnectDelay.TotalMilliseconds * Math.Pow(_reconnectDecay, _reconnectAttempts));
        return delay > _maxReconnectDelay ? _maxReconnectDelay : delay;
    }

    private bool IsMaxReconnectsReached()
    {
        return _reconnectAttempts >= _maxReconnectAttempts;
    }

    /// <summary>
    /// The flag is cleared first, so errors raised while closing cannot schedule a reconnect. The
    /// close handshake runs only on an open socket, cancelling the token ends the receive loop, and
    /// errors are logged.
    /// </summary>
    public async Task DisconnectAsync()
    {
        try
        {
            _shouldReconnect = false;
            _reconnectTimer?.Dispose();

            if (IsConnected)
            {
                await _webSocket.CloseAsync(WebSocketCloseStatus.NormalClosure, "Closing", CancellationToken.None);
            }

            _cancellationTokenSource?.Cancel();
        }
        catch (Exception exc)
        {
            Application.PostInHouseDbgWarn($"Failed to post dispose of notification web-socket: {exc.Message}");
        }
    }

    public void Dispose()
    {
        // Makes repeated calls no-ops. The _isDisposed flag is also checked by a pending reconnect
        // timer before it connects.
        if (_isDisposed)
            return;

        _isDisposed = true;
        _shouldReconnect = false;
        _reconnectTimer?.Dispose();
        _cancellationTokenSource?.Cancel();
        _cancellationTokenSource?.Dispose();
        _webSocket?.Dispose();
    }
}
