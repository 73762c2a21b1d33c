using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace ResultsExplorer.Sdx
{
	/// <summary>
	/// Keyed node in the Sdx tree: each item is stored under the value of its key member
	/// (a property named when the dictionary is built).
	/// </summary>
	public class SdxDictionary< TKey, TValue > : SdxItem, IEnumerable< KeyValuePair< TKey, TValue > > where TValue : SdxItem, new()
	{
		private readonly Dictionary< TKey, TValue > items = new Dictionary< TKey, TValue >();
		private readonly PropertyInfo keyMember;

		public SdxDictionary() : this( null, string.Empty ) { }
		public SdxDictionary( SdxItem parent, string nodeName ) : this( parent, nodeName, (string)null ) { }
		public SdxDictionary( SdxItem parent, string nodeName, MemberInfo keyMember ) : this( parent, nodeName, keyMember?.Name ) { }
		public SdxDictionary( SdxItem parent, string nodeName, string keyMemberName ) : base( parent, nodeName )
		{
			if ( keyMemberName != null ) {
				this.keyMember = typeof( TValue ).GetProperty( keyMemberName );
			}
		}

		public TValue this[ TKey key ]
		{
			get { return items[ key ]; }
			set { items[ key ] = value; }
		}

		public int Count => items.Count;
		public ICollection< TKey > Keys => items.Keys;
		public ICollection< TValue > Values => items.Values;

		/// <summary>Adds the item under its key member's value; an item with the same key is replaced.</summary>
		public void Add( TValue item )
		{
			if ( keyMember == null ) {
				throw new InvalidOperationException( "SdxDictionary has no key member." );
			}
			items[ (TKey)keyMember.GetValue( item ) ] = item;
		}

		public void Add( TKey key, TValue item ) => items.Add( key, item );
		public bool ContainsKey( TKey key ) => items.ContainsKey( key );
		public bool TryGetValue( TKey key, out TValue value ) => items.TryGetValue( key, out value );
		public bool Remove( TKey key ) => items.Remove( key );
		public void Clear() => items.Clear();

		public IEnumerator< KeyValuePair< TKey, TValue > > GetEnumerator() => items.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => items.GetEnumerator();

		public override bool IsValid()
		{
			return true;
		}
	}
}
