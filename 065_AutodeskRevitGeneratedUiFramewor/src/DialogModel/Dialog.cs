using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;

namespace Autodesk.Revit.GeneratedUi.Framework.DialogModel;

public enum DialogStartupLocation
{
    Manual,
    CenterScreen,
    CenterOwner
}

public enum DialogResizeMode
{
    CanResize,
    HorizontalResizeOnly,
    VerticalResizeOnly,
    NoResize
}

public class Dialog : Autodesk.Revit.GeneratedUi.Framework.Automation.HasId, Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialog, Autodesk.Revit.GeneratedUi.Framework.Automation.IHasId, System.ComponentModel.INotifyPropertyChanged, Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor
{
	/// <summary>
	/// Exhausting the static constructor: https://learn.microsoft.com/en-us/dotnet/csharp/programming-guide/classes-and-structs/static-constructors#static-initializers-vs-static-constructors
	/// </summary>
	static Dialog()
	{
		try
		{
			string path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Generator");
			s_compositionContainer = new CompositionContainer(new DirectoryCatalog(path));
		}
		catch (CompositionException ce)
		{
			Console.WriteLine(ce.ToString());
		}
	}

	// Container to load the MEF extension.
	private static readonly CompositionContainer s_compositionContainer;

	[Import(typeof(IViewFactory))]
	private IViewFactory m_viewFactory;
	private readonly IViewProxy m_viewProxy;
	protected int m_result;

	Autodesk.Revit.GeneratedUi.Framework.DialogModel.IViewProxy Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.ViewProxy
	{
		get { return m_viewProxy; }
	}

	int Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.Result
	{
		get { return m_result; }
	}

	private Item m_Content;
	private Item m_actionContent;

	protected bool _isSkipRecordingWindowClosed = false;

	bool Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.IsSkipRecordingWindowClosed => _isSkipRecordingWindowClosed;

#if !GENERATEDUI_INTERNAL
	public object WindowInstance
	{
		get
		{
			return m_viewProxy?.WindowInstance;
		}
	}
#endif

	public uint Version { get; protected set; } = 1;
	public string HelpId { get; set; } = string.Empty;
	public virtual ReadOnlyCollection<byte[]> ImageResourceCollection => null;
	public Item Content
	{
		get { return m_Content; }
		set
		{
			if (m_Content != value)
			{
				if (m_Content != null)
				{
					m_Content.ParentDialog = null;
				}

				m_Content = value;

				if (m_Content != null)
				{
					m_Content.ParentDialog = this;
				}
				NotifyPropertyChanged(nameof(Content));
			}
		}
	}

	public Item ActionContent
	{
		get { return m_actionContent; }
		set
		{
			if (m_actionContent != value)
			{
				if (m_actionContent != null)
				{
					m_actionContent.ParentDialog = null;
				}

				m_actionContent = value;

				if (m_actionContent != null)
				{
					m_actionContent.ParentDialog = this;
				}

				NotifyPropertyChanged(nameof(ActionContent));
			}
		}
	}

	public Func<bool> ShowContextHelp { get; set; }

	private string _title = string.Empty;
	public string Title
	{
		get { return _title; }
		set
		{
			if (_title != value)
			{
				_title = value;
				NotifyPropertyChanged(nameof(Title));
			}
		}
	}

	public bool HasTopPadding { get; init; } = false;
	public bool HasBottomPadding { get; init; } = false;

	public double Width { get; init; } = double.NaN;
	public double Height { get; init; } = double.NaN;
	public double MinWidth { get; init; } = 0;
	public double MinHeight { get; init; } = 0;
	public double MaxWidth { get; init; } = Double.PositiveInfinity;
	public double MaxHeight { get; init; } = Double.PositiveInfinity;

	public DialogStartupLocation StartupLocation { get; init; } = DialogStartupLocation.Manual;

	public DialogResizeMode ResizeMode { get; init; } = DialogResizeMode.CanResize;

	public Dialog() : base()
	{
		// Remark: if we can find the assembly to build the proxy, fine; otherwise
		// we'll disable *all* UI generated features silently (this should ideally never
		// happen, since by definition, the UIGenerated system consists of all the
		// resources that's necessary for us to carry on successfully).
		try
		{
			AttributedModelServices.ComposeParts(s_compositionContainer, this);
		}
		catch
		{
			// Forget overwriting this exception because we don't know if this is
			// caused by a system Fx version bug or bad call.
			m_viewFactory = null;
		}

		m_viewProxy = m_viewFactory?.Generate();
	}

#if !GENERATEDUI_INTERNAL
	public virtual int DoModal(nint ownerHWnd)
	{
		// Here we subscribe the calling action and the subscriber will then record the calling action.
		AutomationSupport.Subscribe(this);
		if (m_viewProxy == null)
		{
			return -1;
		}
		try
		{
			return m_viewProxy.DoModal(this, ownerHWnd);
		}
		finally
		{
			// The modal view has returned, so the dialog is closed and takes no more replayed events.
			AutomationSupport.Unsubscribe(this);
		}
	}

	public virtual void DoModeless(nint ownerHWnd = 0)
	{
		// Here we subscribe the calling action and the subscriber will then record the calling action.
		AutomationSupport.Subscribe(this);
		m_viewProxy?.DoModeless(this, ownerHWnd);
	}

	public virtual void DoFlyBar(nint ownerHWnd)
	{
		// Here we subscribe the calling action and the subscriber will then record the calling action.
		AutomationSupport.Subscribe(this);
		m_viewProxy?.DoFlyBar(this, ownerHWnd);
	}

	public virtual void Close(int result = 0)
	{
		_isSkipRecordingWindowClosed = true;
		m_result = result;
		m_viewProxy?.CloseView();
		// Unsubscribe the calling action so the system won't record it.
		AutomationSupport.Unsubscribe(this);
	}

	internal virtual void ReplayWindowClosed()
	{
		_isSkipRecordingWindowClosed = false;
		m_result = 0;
		m_viewProxy?.CloseView();
		// Unsubscribe the calling action so the system won't record it.
		AutomationSupport.Unsubscribe(this);
	}

	void Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.RecordToJournal_WindowClosed()
	{
		AutomationEventData eventData = new AutomationEventData
		{
			DialogId = this.Id,
			Action = "CloseWindow",
		};
		AutomationSupport.OnEvent(eventData);
	}
#endif

#if !GENERATEDUI_INTERNAL
	public event EventHandler Initialized;
	public event EventHandler Loaded;
	public event EventHandler SourceInitialized;
	public event EventHandler ContentRendered;
	public event EventHandler SizeChanged;
	public event EventHandler Closed;

	void Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.RaiseInitialized(object sender, EventArgs e)
	{
		Initialized?.Invoke(sender, e);
	}

	void Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.RaiseLoaded(object sender, EventArgs e)
	{
		Loaded?.Invoke(sender, e);
	}

	void Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.RaiseSourceInitialized(object sender, EventArgs e)
	{
		SourceInitialized?.Invoke(sender, e);
	}

	void Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.RaiseContentRendered(object sender, EventArgs e)
	{
		ContentRendered?.Invoke(sender, e);
	}

	void Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.RaiseSizeChanged(object sender, EventArgs e)
	{
		SizeChanged?.Invoke(sender, e);
	}

	void Autodesk.Revit.GeneratedUi.Framework.DialogModel.IDialogUiAccessor.RaiseClosed(object sender, EventArgs e)
	{
		Closed?.Invoke(sender, e);
	}
#endif

	private readonly Dictionary<string, IItem> _automationItems = [];

	public bool SetFocus(string Id)
	{
		if (m_viewProxy == null)
		{
			return false;
		}
		else
		{
			return m_viewProxy.SetFocus(Id);
		}
	}

	public void AddAutomationItem(IItem item)
	{
		if (!string.IsNullOrWhiteSpace(item?.Id))
		{
			_automationItems[item.Id] = item;
		}
	}

	public bool RemoveAutomationItem(string itemId)
	{
		if (string.IsNullOrWhiteSpace(itemId))
		{
			return false;
		}
		return _automationItems.Remove(itemId);
	}

	public IItem FindAutomationItem(string itemId)
	{
		if (string.IsNullOrWhiteSpace(itemId))
		{
			return null;
		}
		_automationItems.TryGetValue(itemId, out IItem item);
		return item;
	}

#if !GENERATEDUI_INTERNAL
	public override string ToString()
	{
		if (!string.IsNullOrWhiteSpace(Title))
		{
			return Title;
		}

		return base.ToString();
	}
#endif
}
