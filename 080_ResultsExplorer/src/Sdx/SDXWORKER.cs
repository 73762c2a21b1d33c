/*
 * Base for workers that report through three static events shared by all instances: text messages,
 * status with progress counts, and lists of created file paths. Text messages first pass a static
 * flag filter and can carry a class and method prefix when the ClassMethod flag is on. Each event
 * is raised inside its own lock, so these methods never run two handlers of the same event at
 * once. DangerousEventsHandlesSet must run before DangerousEventsHandlesWait.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;


namespace ResultsExplorer.Sdx
{
	public abstract class SdxWorker
	{
		#region constants
		private const string FormatMessageClassMethodInfo	= "[{0}::{1}] {2}";
		private const string FormatMessageTime				= "{0:HH:mm:ss:fff}";
		private const string FormatException				= "********** EXCEPTION: {0}\nStack trace: {1}";
		#endregion // constants

		private IntPtr[] waitHandles;
		private ManualResetEvent waitHandlesEvent;

		/// <summary>
		/// Each value is a single bit, so a filter can combine several with OR; None and All get
		/// special handling in MessageCanSend.
		/// </summary>
		[Flags]
		public enum EMessageFilter
		{
			/// <summary>Ne šalji obavijesti</summary>
			None						= 0x00000000, // 0
			/// <summary>Šalji generalne informacije</summary>
			GeneralInfo					= 0x00000001, // 1
			/// <summary>Šalji sve primljene obavijesti</summary>
			All							= 0x00000002, // 2

			/// <summary>Šalji obavijesti o učitavanju svih Nodes</summary>
			AllNodes					= 0x00000004, // 4
			/// <summary>Šalji obavijesti o učitavanju svih Results</summary>
			AllResults					= 0x00000008, // 8
			/// <summary>Šalji obavijesti o učitavanju Nodes za površine</summary>
			SurfaceNodes				= 0x00000010, // 16
			/// <summary>Šalji obavijesti o učitavanju Nodes za grede</summary>
			BarNodes					= 0x00000020, // 32
			/// <summary>Šalji obavijesti o učitavanju Results za površine</summary>
			SurfaceResults				= 0x00000040, // 64
			/// <summary>Šalji obavijesti o učitavanju Results za grede</summary>
			BarResults					= 0x00000080, // 128
			/// <summary>Šalji obavijesti o učitavanju LoadCase-va</summary>
			LoadCases					= 0x00000100, // 256
			/// <summary>Šalji obavijesti o učitavanju reaktivnih sila vijak</summary>
			Reactions					= 0x00000200, // 512
			
			/// <summary>Šalji preuzete obavijesti iz Robot-a</summary>
			Robot						= 0x00000400, // 1024
			/// <summary>Šalji obavijesti sa informacijom o klasi.metodi pošiljatelja</summary>
			ClassMethod					= 0x00000800, // 2048
			/// <summary>Šalji obavijesti sa informacijama o aktivnostima tekućem threadu</summary>
			ThreadInfo					= 0x00001000, // 4096
		}
		/// <summary>
		/// Static, so one filter applies to every worker; its default, None, blocks every nonzero
		/// message type.
		/// </summary>
		public static EMessageFilter MessageFilter { get; set; }


		#region Dll Imports
		[ DllImport( "ole32.dll" ) ]
		protected static extern int CoWaitForMultipleHandles( uint flags, uint timeout, uint handles, IntPtr[] pointerHandles, out uint index );
		#endregion // Dll Imports


		#region events and event handlers
		public delegate void MessageSentHandler( string text );

		public delegate void StatusChangedHandler( string text, int progress, int progressMax );

		public delegate void FileCreatedHandler( List< string > path );

		public static event MessageSentHandler OnMessageSent = null;
		public static event StatusChangedHandler OnStatusChanged = null;
		public static event FileCreatedHandler OnFileCreated = null;
		#endregion // events and event handlers


		#region sync
		private static readonly object syncMessageSent = new object();
		private static readonly object syncStatusChanged = new object();
		private static readonly object syncFileCreated = new object();
		#endregion // sync

		#region public methods
		/// <summary>
		/// Nothing is sent when the filter rejects the type or no handler is attached; otherwise a
		/// newline is appended and handlers run under syncMessageSent.
		/// </summary>
		internal static void MessageInvoke( EMessageFilter messageType, string message )
		{
			if ( !MessageCanSend( messageType ) )
			{ return; }
			if ( null != OnMessageSent )
			{
				lock ( syncMessageSent )
				{
					OnMessageSent( message + Environment.NewLine );
				}
			}
		}

		internal static bool MessageCanSend( EMessageFilter messageType )
		{
			// This passes when every bit of messageType is set in the filter, so a combined type
			// such as GeneralInfo|LoadCases needs both bits.
			if ( messageType == ( SdxWorker.MessageFilter & messageType ) )
			{ return true; }
			if ( EMessageFilter.All == ( SdxWorker.MessageFilter & EMessageFilter.All ) )
			{ return true; }
			if ( EMessageFilter.None == SdxWorker.MessageFilter )
			{ return false; }
			// Node types fall back to AllNodes, and result or reaction types fall back to
			// AllResults. The recursion ends after one level because those two are not fallback
			// cases. Example: with filter AllResults (8) and type BarResults (128), 128 & 8 is 0
			// and neither All nor None matches, so the call checks AllResults, where 8 & 8 is 8
			// and the message passes.
			if ( ( EMessageFilter.BarNodes == messageType )
				|| ( EMessageFilter.SurfaceNodes == messageType ) )
			{ return MessageCanSend( EMessageFilter.AllNodes ); }

			return ( ( EMessageFilter.BarResults == messageType )
					|| ( EMessageFilter.SurfaceResults == messageType )
					|| ( EMessageFilter.Reactions == messageType ) )
				&& MessageCanSend( EMessageFilter.AllResults );
		}

		internal static bool MessageCanSendMethodInfo()
		{
			return ( EMessageFilter.ClassMethod == ( EMessageFilter.ClassMethod & SdxWorker.MessageFilter ) );
		}
		#endregion // public methods

		#region protected methods
		protected bool SendMessage_CanAddClassMethodInfo()
		{ return MessageCanSendMethodInfo(); }

		protected bool SendMessage_CanSend( EMessageFilter messageType )
		{ return MessageCanSend( messageType ); }

		protected void SendMessage( EMessageFilter messageType, string message, System.Reflection.MethodBase method )
		{ this.SendMessage( messageType, message, FormatMessageClassMethodInfo, method ); }

		/// <summary>
		/// With ClassMethod set, the message becomes "[type::method] message" through the given
		/// format; any exception there, such as one from a null method, is swallowed and the plain
		/// message is sent instead.
		/// </summary>
		protected void SendMessage( EMessageFilter messageType, string message, string format, System.Reflection.MethodBase method )
		{
			try {
				if ( SendMessage_CanAddClassMethodInfo() )
				{
					this.SendMessage( messageType, string.Format( format, method.ReflectedType.ToString(), method.Name, message ) );
					return;
				}
			} catch { }
			this.SendMessage( messageType, message );
		}

		protected void SendMessage( EMessageFilter messageType, string message )
		{
			MessageInvoke( messageType, message );
		}

		protected void DangerousEventsHandlesSet()
		{
			// The event starts unsignaled. Its raw handle is read without adding a reference, so
			// it stays usable only while the waitHandlesEvent field keeps the event alive.
			waitHandlesEvent = new ManualResetEvent( false );

			waitHandles = new IntPtr[]{
				waitHandlesEvent.SafeWaitHandle.DangerousGetHandle()
			};
		}

		protected void DangerousEventsHandlesWait()
		{
			uint waitResult;
			// Flags and timeout are both 0, and the returned status and index are discarded.
			SdxWorker.CoWaitForMultipleHandles( 0, 0, (uint)waitHandles.Length, waitHandles, out waitResult );
		}

		protected void SendStatusInfo( string info, int progress, int progressMax )
		{
			if ( null != OnStatusChanged )
			{
				lock ( syncStatusChanged )
				{
					OnStatusChanged( info, progress, progressMax );
				}
			}
		}

		protected internal static void FileCreatedInvoke( string path )
		{
			List< string > paths = new List< string >();
			paths.Add( path );
			FileCreatedInvoke( paths );
		}

		protected internal static void FileCreatedInvoke( List< string > paths )
		{
			if ( null != OnFileCreated )
			{
				lock ( syncFileCreated )
				{
					OnFileCreated( paths );
				}
			}
		}

		protected void SendFileCreated( List< string > paths )
		{
			FileCreatedInvoke( paths );
		}

		protected void SendFileCreated( string path )
		{
			FileCreatedInvoke( path );
		}

		protected string GetFormattedTime( DateTime time )
		{
			try {
				// HH:mm:ss:fff gives 24-hour time with milliseconds, for example 14:05:09:042; if
				// formatting throws, the short time string is returned instead.
				return string.Format( FormatMessageTime, time );
			}
			catch { return time.ToShortTimeString(); }
		}

		protected string GetFormattedTime( TimeSpan time )
		{ return GetFormattedTime( new DateTime( time.Ticks ) ); }

		protected string GetFormattedException( Exception ex )
		{
			if ( null == ex ) { return string.Empty; }
			return string.Format( FormatException, ex.Message, ex.StackTrace );
		}
		#endregion // protected methods
	}
}
