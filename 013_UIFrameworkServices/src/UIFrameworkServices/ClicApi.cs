/*
 * Read-only data classes describe a styled temporary element and a fixed element with menu items,
 * and ClicUi queues them for display. setClicUi wraps each pair in ClicUiEventArgs and appends it
 * to a list. Each FireDisplayClicUi call raises ClicUiDisplay with the oldest entry and then
 * removes it, but only if a handler is attached. Both methods lock the list, so adding and
 * displaying can run on different threads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;

namespace UIFrameworkServices;

public class ClicUiElementColors
{
	/// <summary>
	/// Colors are raw byte arrays, and the getters return the stored arrays themselves, so callers
	/// can change their contents.
	/// </summary>
	private byte[] fontColor;

	private byte[] borderColor;

	private byte[] backgroundColor;

	public byte[] FontColor => fontColor;

	public byte[] BorderColor => borderColor;

	public byte[] BackgroundColor => backgroundColor;
}

public class ClicUiStyle
{
	private string fontfamily;

	private uint fontsize;

	private bool fontbold;

	private bool fontitalic;

	private ClicUiElementColors normal;

	private ClicUiElementColors hover;

	public string FontFamily => fontfamily;

	public uint FontSize => fontsize;

	/// <summary>
	/// Booleans are marshaled as a single byte.
	/// </summary>
	public bool FontBold
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return fontbold;
		}
	}

	public bool FontItalic
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return fontitalic;
		}
	}

	public ClicUiElementColors Normal => normal;

	public ClicUiElementColors Hover => hover;
}

public class ClicMenuUi
{
	private string text;

	private bool enabled;

	private byte[] action;

	public string Text => text;

	public bool Enabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return enabled;
		}
	}

	public byte[] Action => action;
}

public class ClicTemporalUi
{
	private bool display;

	private bool enabled;

	private string badge;

	private string text;

	private ClicUiStyle style;

	private byte[] action;

	public bool Display
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return display;
		}
	}

	public bool Enabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return enabled;
		}
	}

	public string Badge => badge;

	public string Text => text;

	public ClicUiStyle Style => style;

	public byte[] Action => action;
}

public class ClicFixedUi
{
	private bool display;

	private bool enabled;
 
	private string avatar;

	private string text;

	private ClicUiStyle style;

	private ClicUiStyle menustyle;

	/// <summary>
	/// ItemCount is its own field and is not computed from the length of menuitems.
	/// </summary>
	private uint itemcount;

	private List<ClicMenuUi> menuitems;

	public bool Display
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return display;
		}
	}

	public bool Enabled
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return enabled;
		}
	}

	public string Avatar => avatar;

	public string Text => text;

	public ClicUiStyle Style => style;

	public ClicUiStyle MenuStyle => menustyle;

	public uint ItemCount => itemcount;

	public List<ClicMenuUi> MenuItems => menuitems;
}

public sealed class ClicUiEventArgs : EventArgs
{
	private ClicTemporalUi temporalUi;

	private ClicFixedUi fixedUi;

	public ClicTemporalUi TemporalUi => temporalUi;

	public ClicFixedUi FixedUi => fixedUi;

	internal ClicUiEventArgs(ClicTemporalUi clictemporalUi, ClicFixedUi clicFixedUi)
	{
		temporalUi = clictemporalUi;
		fixedUi = clicFixedUi;
	}

	private ClicUiEventArgs()
	{
	}
}

public class ClicUi
{
	private static ClicUi m_this;

	private ClicUiDisplayEventHandler clicUiDisplayEvent;

	private List<ClicUiEventArgs> clicUiEventArgsList = new List<ClicUiEventArgs>();

	/// <summary>
	/// The shared instance is created on the first call, and the same object is returned after
	/// that.
	/// </summary>
	public static ClicUi Instance()
	{
		if (m_this == null)
		{
			m_this = new ClicUi();
		}

		return m_this;
	}

	public event ClicUiDisplayEventHandler ClicUiDisplay
	{
		add
		{
			// Delegate.Combine returns a new delegate, so the field is replaced rather than
			// changed in place.
			clicUiDisplayEvent = (ClicUiDisplayEventHandler)Delegate.Combine(clicUiDisplayEvent, value);
			GC.KeepAlive(this);
		}
		remove
		{
			clicUiDisplayEvent = (ClicUiDisplayEventHandler)Delegate.Remove(clicUiDisplayEvent, value);
			GC.KeepAlive(this);
		}
	}

	internal void FireDisplayClicUi()
	{
		lock (clicUiEventArgsList)
		{
			// With no handler attached, entries stay queued and nothing is removed. The handler
			// runs while the list lock is held, so it must not wait on a thread calling setClicUi.
			// RemoveAt comes after the handler, so a handler that throws leaves the entry at the
			// head.
			if (this.clicUiDisplayEvent != null)
			{
				if (clicUiEventArgsList.Count > 0)
				{
					ClicUiEventArgs clicUiEventArgs = clicUiEventArgsList[0];
					this.clicUiDisplayEvent(this, clicUiEventArgs);
					clicUiEventArgsList.RemoveAt(0);
				}
			}
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Entries are appended without limit, and each FireDisplayClicUi consumes only one; three
	/// setClicUi calls need three fires to empty the queue.
	/// </summary>
	internal void setClicUi(ClicTemporalUi clictemporalUi, ClicFixedUi clicFixedUi)
	{
		lock (clicUiEventArgsList)
		{
			ClicUiEventArgs item = new ClicUiEventArgs(clictemporalUi, clicFixedUi);
			clicUiEventArgsList.Add(item);
		}
		GC.KeepAlive(this);
	}
}
