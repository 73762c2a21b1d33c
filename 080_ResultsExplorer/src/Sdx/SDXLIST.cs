/*
 * Wraps a List<TItem> as an SdxItem so a typed collection can sit in the item tree, and raises the
 * internal ListChanged event after each mutation made through Add, Insert, RemoveAt, Clear, the
 * indexer setter or a successful Remove. Lookups, CopyTo and enumeration pass straight to the
 * inner list, and Sort reorders it without raising the event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ResultsExplorer.Sdx
{
	public class SdxList< TItem > : SdxItem, IList< TItem > where TItem : SdxItem, new()
	{
		private List< TItem > items;

		public SdxList() : this( null, string.Empty ) { }
		public SdxList( SdxItem parent, string nodeName ) : this( parent, nodeName, 0 ) { }
		public SdxList( SdxItem parent, string nodeName, int capacity ) : base( parent, nodeName )
		{
			// A capacity of zero or less uses the default List constructor; a positive one
			// pre-sizes the storage.
			if ( capacity > 0 ) {
				items = new List< TItem >( capacity );
			}
			else {
				items = new List< TItem >();
			}

			this.QuantityAttributeName = "qnt";
		}

		public void Sort( IComparer< TItem > comparer )
		{
			this.items.Sort( comparer );
		}

		internal event Action ListChanged;

		public string QuantityAttributeName { get; set; }

		public override string ToString()
		{
			string typeName = typeof( TItem ).ToString();
			// Keeps the text after the last dot of the full type name, so three
			// ResultsExplorer.Sdx.SdxNode items give "Count = 3 [SdxNode]"; with no dot,
			// LastIndexOf returns -1 and the whole name is kept.
			typeName = typeName.Substring( typeName.LastIndexOf( '.' ) + 1 );
			return string.Format( "Count = {0} [{1}]", items.Count, typeName );
		}

		public override bool IsValid()
		{
			return true;
		}

		private void RaiseListChanged()
		{
			if ( null != this.ListChanged ) {
				this.ListChanged();
			}
		}

		#region IList< TItem > Members

		public int Count
		{
			get { return this.items.Count; }
		}

		public bool IsReadOnly
		{
			get { return false; }
		}

		public TItem this[ int index ]
		{
			get { return this.items[ index ]; }
			set {
				this.items[ index ] = value;
				RaiseListChanged();
			}
		}

		public int IndexOf( TItem item )
		{
			return this.items.IndexOf( item );
		}

		public void Insert( int index, TItem item )
		{
			this.items.Insert( index, item );
			RaiseListChanged();
		}

		public void RemoveAt( int index )
		{
			this.items.RemoveAt( index );
			RaiseListChanged();
		}

		public void Add( TItem item )
		{
			this.items.Add( item );
			RaiseListChanged();
		}

		public void Clear()
		{
			this.items.Clear();
			RaiseListChanged();
		}

		public bool Contains( TItem item )
		{
			return this.items.Contains( item );
		}

		public void CopyTo( TItem[] array, int arrayIndex )
		{
			this.items.CopyTo( array, arrayIndex );
		}

		public bool Remove( TItem item )
		{
			bool result;
			// Only a removal that happened raises ListChanged; an absent item returns false with
			// no event.
			if ( (result = this.items.Remove( item )) ) {
				RaiseListChanged();
			}
			return result;
		}

		#endregion

		#region IEnumerable< TItem > Members

		public IEnumerator< TItem > GetEnumerator()
		{
			return this.items.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return ((IList< TItem >)this.items).GetEnumerator();
		}

		#endregion
	}
}
