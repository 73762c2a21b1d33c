/*
 * Hosts an embedded browser inside a WPF user control and forwards its work to a browser
 * implementation chosen in the constructor. The static Implementation property selects the engine,
 * with WebView2 as the default. The implementation calls back through the internal Raise methods,
 * which fire the public events on this control, so consumers subscribe here rather than to the
 * engine. Static settings such as the user data root, dev tools and extra arguments are shared by
 * every instance, while Settings and ProfileName belong to one instance.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Implementation;
using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Implementation.WV2;
using Newtonsoft.Json;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;

[ExcludeFromCodeCoverage]
public class WebBrowserControl : UserControl
{
	/// <summary>
	/// Registered once for the type with bubbling routing. DomElementEventEventArgs binds to it,
	/// and AutomationHost raises it.
	/// </summary>
	public static readonly RoutedEvent DomElementEventEvent = EventManager.RegisterRoutedEvent("DomElementEvent", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(WebBrowserControl));

	/// <summary>
	/// Assigned only in the constructor. Every delegating member below relies on it being set.
	/// </summary>
	private readonly IBrowserImplementation m_implementation;

	public string UserAgent { get; set; } = "";

	public bool EnableDomElementEvents { get; set; } = true;

	/// <summary>
	/// Static, so one value is shared by every control instance.
	/// </summary>
	public static string AdditionalBrowserArguments { get; set; } = "";

	/// <summary>
	/// Read only in the constructor, so a change here affects only controls created afterwards.
	/// </summary>
	public static BrowserImplementation Implementation { get; set; } = BrowserImplementation.WebView2;

	public event EventHandler<RegisterHostObjectsEventArgs> RegisterHostObjects;

	public WebBrowserControlSettings Settings { get; }

	public event EventHandler<CustomizeRequestEventArgs> CustomizeRequest;

	public event EventHandler<DownloadStartingEventArgs> DownloadStarting;

	public event EventHandler<DownloadFinishedEventArgs> DownloadFinished;

	public event EventHandler<NewWindowRequestedEventArgs> NewWindowRequested;

	public event EventHandler<ResourceHandlerRequestedEventArgs> ResourceHandlerRequested;

	public event EventHandler<ContextMenuRequestedEventArgs> ContextMenuRequested;

	public event EventHandler<WebMessageReceivedEventArgs> WebMessageReceived;

	public event EventHandler<DragEnterEventArgs> OnDragEntered;

	public event EventHandler<FrameLoadStartEventArgs> FrameLoadStart;

	public event EventHandler<FrameLoadedEventArgs> FrameLoaded;

	public event EventHandler<BrowserInitializationFailedArgs> BrowserInitializationFailed;

	public event EventHandler<IsBrowerInitializedChangedEventArgs> IsBrowserInitializedChanged;

	public event EventHandler<PopupEventArgs> OnBeforePopup;

	/// <summary>
	/// The custom accessors store handlers in the WPF routed-event system instead of a delegate
	/// field, so the event bubbles up to ancestor elements that listen for DomElementEventEvent.
	/// </summary>
	public event RoutedEventHandler DomElementEvent
	{
		add
		{
			AddHandler(DomElementEventEvent, value);
		}
		remove
		{
			RemoveHandler(DomElementEventEvent, value);
		}
	}

	public WebBrowserControl()
		: this(new WebBrowserControlSettings())
	{
	}

	public WebBrowserControl(WebBrowserControlSettings settings)
	{
		// The grid is created by its property initializer before this body runs, so it is already
		// non-null when it is assigned as Content.
		base.Content = m_mainPanel;
		Settings = settings;
		if (Implementation == BrowserImplementation.CefSharp)
		{
			m_implementation = GetCefSharpImplementation(Settings.UseHwndHostCefSharp);
		}
		else
		{
			m_implementation = new WebView2BrowserImplementation();
		}
		// Runs last, after Content and Settings are set, so both are in place when this control is
		// handed to the implementation.
		m_implementation.CreateControl(this);
	}

	public IJavaScriptCallback CreateJavaScriptCallback(object callback)
	{
		return m_implementation.CreateJavaScriptCallback(callback);
	}

	public string Address
	{
		get
		{
			return m_implementation.Address;
		}
		set
		{
			m_implementation.Address = value;
		}
	}

	/// <summary>
	/// Public despite its field-style name. It is the grid the constructor sets as Content.
	/// </summary>
	public Grid m_mainPanel { get; } = new Grid();


	/// <summary>
	/// GetUserFolderPath falls back to this when ProfileName is null.
	/// </summary>
	private readonly string defaultProfileName = "WebBrowserControl";

	public Task<string> SendElementEvent(string type, string elementXPath, string data)
	{
		// Each argument goes through JsonConvert.ToString, which produces a quoted and escaped
		// JavaScript string literal, so quotes or backslashes in the values stay inside their
		// literal. For example, type click becomes "click" in the script.
		return ExecuteJavascript($"window.__automationHooks.sendEventToElement({JsonConvert.ToString(type)}, {JsonConvert.ToString(elementXPath)}, {JsonConvert.ToString(data)});");
	}

	public void SetVirtualHostNameToFolderMapping(string hostName, string folderPath)
	{
		m_implementation.SetVirtualHostNameToFolderMapping(hostName, folderPath);
	}

	public Task ClearBrowsingDataAsync()
	{
		return m_implementation.ClearBrowsingDataAsync();
	}

	public IntPtr GetWindowHandle()
	{
		return m_implementation.WindowHandle;
	}

	public Color BackgroundColor
	{
		get
		{
			return m_implementation.BackgroundColor;
		}
		set
		{
			m_implementation.BackgroundColor = value;
		}
	}

	public string ErrorPageAddress
	{
		get
		{
			return m_implementation.ErrorPageAddress;
		}
		set
		{
			m_implementation.ErrorPageAddress = value;
		}
	}

	public string ProfileName { get; set; }

	/// <summary>
	/// Static and shared by all instances. When it is null, GetUserFolderPath falls back to a
	/// folder under local application data named after the process.
	/// </summary>
	public static string UserDataFolderRoot { get; set; }

	public static bool EnableDevTools { get; set; }

	public Task<string> ExecuteJavascript(string script)
	{
		return m_implementation.ExecuteJavascript(script);
	}

	public void UpdateWindowPos()
	{
		m_implementation.UpdateWindowPos();
	}

	public Task<string> AddScriptToExecuteOnDocumentCreated(string script)
	{
		return m_implementation.AddScriptToExecuteOnDocumentCreated(script);
	}

	public void PostWebMessage(string message)
	{
		m_implementation.PostWebMessage(message);
	}

	public void CloseBrowser(bool forceClose)
	{
		m_implementation.CloseBrowser(forceClose);
	}

	/// <summary>
	/// The Raise methods are internal entry points for the implementation. Each invokes its event
	/// only if a handler is attached. Handlers run synchronously on the caller's thread, so flags
	/// that handlers set, such as Cancel, Handled or Result, are visible once the method returns.
	/// </summary>
	internal void RaiseRegisterHostObjects(RegisterHostObjectsEventArgs args)
	{
		this.RegisterHostObjects?.Invoke(this, args);
	}

	internal void RaiseCustomizeRequest(CustomizeRequestEventArgs args)
	{
		this.CustomizeRequest?.Invoke(this, args);
	}

	internal void RaiseDownloadStarting(DownloadStartingEventArgs args)
	{
		this.DownloadStarting?.Invoke(this, args);
	}

	internal void RaiseDownloadFinished(DownloadFinishedEventArgs args)
	{
		this.DownloadFinished?.Invoke(this, args);
	}

	internal void RaiseNewWindowRequested(NewWindowRequestedEventArgs args)
	{
		this.NewWindowRequested?.Invoke(this, args);
	}

	internal void RaiseResourceHandlerRequested(ResourceHandlerRequestedEventArgs args)
	{
		this.ResourceHandlerRequested?.Invoke(this, args);
	}

	internal void RaiseContextMenuRequested(ContextMenuRequestedEventArgs args)
	{
		this.ContextMenuRequested?.Invoke(this, args);
	}

	internal void RaiseWebMessageReceived(WebMessageReceivedEventArgs args)
	{
		this.WebMessageReceived?.Invoke(this, args);
	}

	internal void RaiseOnDragEnter(DragEnterEventArgs args)
	{
		this.OnDragEntered?.Invoke(this, args);
	}

	internal void RaiseFrameLoadStart(FrameLoadStartEventArgs args)
	{
		this.FrameLoadStart?.Invoke(this, args);
	}

	internal void RaiseFrameLoaded(FrameLoadedEventArgs args)
	{
		this.FrameLoaded?.Invoke(this, args);
	}

	internal void RaiseBrowserInitializationFailed(BrowserInitializationFailedArgs args)
	{
		this.BrowserInitializationFailed?.Invoke(this, args);
	}

	internal void RaiseIsBrowserInitializedChanged(IsBrowerInitializedChangedEventArgs args)
	{
		this.IsBrowserInitializedChanged?.Invoke(this, args);
	}

	internal void RaiseOnBeforePopup(PopupEventArgs args)
	{
		this.OnBeforePopup?.Invoke(this, args);
	}

	private string GetDefaultUserDataRoot()
	{
		string processName = Process.GetCurrentProcess().ProcessName;
		string text = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
		return text + "\\" + processName;
	}

	private IBrowserImplementation GetCefSharpImplementation(bool useHwndHost)
	{
		throw new NotImplementedException("Did not port CEF");
	}

	internal string GetUserFolderPath()
	{
		// The two parts fall back independently. For example, with no root set and ProfileName
		// "Issues", the result is the local application data folder, then the process name, then
		// Issues. With both unset, it ends in \WebBrowserControl.
		string root = UserDataFolderRoot ?? GetDefaultUserDataRoot();
		string profileName = ProfileName ?? defaultProfileName;
		return root + "\\" + profileName;
	}
}
