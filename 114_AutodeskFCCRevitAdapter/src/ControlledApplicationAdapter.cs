/*
 * Wraps the host controlled application, exposing its version number and journal writing and
 * re-raising three document events as abstraction events. Each event attaches one forwarding
 * method to the host event when its first subscriber is added, and detaches it when a removal
 * leaves the delegate field null. Forwarded events keep the host's sender but replace the host
 * args with adapter args built around a new DocumentAdapter for the event's document.
 */
using System ;
using Autodesk.FCC.Abstractions ;
using Autodesk.Revit.ApplicationServices ;
using Autodesk.Revit.DB.Events ;

namespace Autodesk.FCC.RevitAdapter
{
	public class ControlledApplicationAdapter : IControlledApplication
	{
		private readonly ControlledApplication _application ;

		/// <summary>
		/// These fields hold each event's combined subscriber delegates; null means no subscriber
		/// and is the signal the accessors use to attach or detach the host handler.
		/// </summary>
		private EventHandler<IDocumentOpenedEventArgs>? _documentOpened ;
		private EventHandler<IDocumentSynchronizingWithCentralEventArgs>? _documentSynchronizingWithCentral ;
		private EventHandler<IDocumentSynchronizedWithCentralEventArgs>? _documentSynchronizedWithCentral ;

		public ControlledApplicationAdapter( ControlledApplication application )
		{
			_application = application ?? throw new ArgumentNullException( nameof( application ) ) ;
		}

		public string VersionNumber => _application.VersionNumber ;

		public void WriteJournalComment( string comment, bool timeStamp )
		{
			_application.WriteJournalComment( comment, timeStamp ) ;
		}

		public event EventHandler<IDocumentOpenedEventArgs>? DocumentOpened
		{
			add
			{
				// The null check must come before adding value: in the other order the field would
				// already be non-null and the host handler would never be attached.
				if ( _documentOpened == null )
					_application.DocumentOpened += OnDocumentOpened ;
				_documentOpened += value ;
			}
			remove
			{
				// Removal comes before the null check so the test sees the list without value;
				// once the last subscriber leaves, the host handler is detached.
				_documentOpened -= value ;
				if ( _documentOpened == null )
					_application.DocumentOpened -= OnDocumentOpened ;
			}
		}

		public event EventHandler<IDocumentSynchronizingWithCentralEventArgs>? DocumentSynchronizingWithCentral
		{
			add
			{
				if ( _documentSynchronizingWithCentral == null )
					_application.DocumentSynchronizingWithCentral += OnDocumentSynchronizingWithCentral ;
				_documentSynchronizingWithCentral += value ;
			}
			remove
			{
				_documentSynchronizingWithCentral -= value ;
				if ( _documentSynchronizingWithCentral == null )
					_application.DocumentSynchronizingWithCentral -= OnDocumentSynchronizingWithCentral ;
			}
		}

		public event EventHandler<IDocumentSynchronizedWithCentralEventArgs>? DocumentSynchronizedWithCentral
		{
			add
			{
				if ( _documentSynchronizedWithCentral == null )
					_application.DocumentSynchronizedWithCentral += OnDocumentSynchronizedWithCentral ;
				_documentSynchronizedWithCentral += value ;
			}
			remove
			{
				_documentSynchronizedWithCentral -= value ;
				if ( _documentSynchronizedWithCentral == null )
					_application.DocumentSynchronizedWithCentral -= OnDocumentSynchronizedWithCentral ;
			}
		}

		private void OnDocumentOpened( object sender, DocumentOpenedEventArgs e )
		{
			// A new DocumentAdapter and args object is made for every raised event, so subscribers
			// do not share wrappers across events.
			var args = new DocumentOpenedEventArgsAdapter( new DocumentAdapter( e.Document ) ) ;
			_documentOpened?.Invoke( sender, args ) ;
		}

		private void OnDocumentSynchronizingWithCentral( object sender, DocumentSynchronizingWithCentralEventArgs e )
		{
			var args = new DocumentSynchronizingWithCentralEventArgsAdapter( new DocumentAdapter( e.Document ) ) ;
			_documentSynchronizingWithCentral?.Invoke( sender, args ) ;
		}

		private void OnDocumentSynchronizedWithCentral( object sender, DocumentSynchronizedWithCentralEventArgs e )
		{
			var args = new DocumentSynchronizedWithCentralEventArgsAdapter( new DocumentAdapter( e.Document ) ) ;
			_documentSynchronizedWithCentral?.Invoke( sender, args ) ;
		}
	}
}
