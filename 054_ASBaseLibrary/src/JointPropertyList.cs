/*
 * Holds a table of JointProperty objects, kept in insertion order and keyed by property name, and
 * fills their values from defaults rows in an ODBC table. The Add overloads mirror the
 * JointProperty constructors, and only the full overload records the match properties. GetDefaults
 * and GetNonPersistentDefaults look up the row whose first column is "Default". They then copy
 * columns into properties through the Value setter, so validators apply and their exceptions reach
 * the caller.
 */
using DSCODBCCOMLib;
using System;
using System.Collections;
using System.Reflection;
using Microsoft.VisualBasic.CompilerServices;


namespace ASBaseLibrary
{
	public class JointPropertyList : IEnumerable
	{
		public const int NO_DEFAULTS_COLUMN = -1;
		public const int NO_TEMPLATE_COLUMN = -1;

		/// <summary>
		/// The Visual Basic Collection stores each entry under its property name and also allows
		/// 1-based index lookup.
		/// </summary>
		private Microsoft.VisualBasic.Collection m_Collection;

		public JointProperty this[object vntIndexKey]
		{
			get
			{
				try
				{
					// vntIndexKey may be a name string or a 1-based position. Any lookup failure
					// is replaced by a generic Exception that names the key.
					return (JointProperty)m_Collection[vntIndexKey];
				}
				catch (Exception)
				{
					throw new Exception("The property " + vntIndexKey.ToString() + " does not exist in the list");
				}
			}
		}
		public JointProperty PrimaryMatch { get; private set; } = null;
		public JointProperty SecondaryMatch { get; private set; } = null;
		public JointProperty TertiaryMatch { get; private set; } = null;


		public void Add(string PropertyName, object Value)
		{
			JointProperty NewProperty = new JointProperty(PropertyName, Value);
			// Property names act as keys, so adding a second property with the same name makes
			// Collection.Add throw.
			m_Collection.Add(NewProperty, PropertyName);
		}

		public void Add(string PropertyName, object Value, ePersistency Persistent)
		{
			JointProperty NewProperty = new JointProperty(PropertyName, Value, Persistent);
			m_Collection.Add(NewProperty, PropertyName);
		}

		public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber)
		{
			JointProperty NewProperty = new JointProperty(PropertyName, Value, Persistent, VersionNumber);
			m_Collection.Add(NewProperty, PropertyName);
		}

		public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject)
		{
			JointProperty NewProperty = new JointProperty(PropertyName, Value, Persistent, VersionNumber, ValidationObject);
			m_Collection.Add(NewProperty, PropertyName);
		}

		public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults)
		{
			JointProperty NewProperty = new JointProperty(PropertyName, Value, Persistent, VersionNumber, ValidationObject, GetFromDefaults);
			m_Collection.Add(NewProperty, PropertyName);
		}

		public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults, bool GetFromTemplate)
		{
			JointProperty NewProperty = new JointProperty(PropertyName, Value, Persistent, VersionNumber, ValidationObject, GetFromDefaults, GetFromTemplate);
			m_Collection.Add(NewProperty, PropertyName);
		}

		public void Add(string PropertyName, object Value, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults, bool GetFromTemplate, eTemplateMatching UsedForTemplateMatching)
		{
			JointProperty NewProperty = new JointProperty(PropertyName, Value, Persistent, VersionNumber, ValidationObject, GetFromDefaults, GetFromTemplate, UsedForTemplateMatching);
			m_Collection.Add(NewProperty, PropertyName);
			// Only the full overload records match properties. A later primary, secondary or
			// tertiary entry replaces the earlier one.
			if (UsedForTemplateMatching == eTemplateMatching.kPrimaryMatch)
			{
				PrimaryMatch = NewProperty;
			}
			else if (UsedForTemplateMatching == eTemplateMatching.kSecondaryMatch)
			{
				SecondaryMatch = NewProperty;
			}
			else if (UsedForTemplateMatching == eTemplateMatching.kTertiaryMatch)
			{
				TertiaryMatch = NewProperty;
			}
		}

		public void Remove(ref object vntIndexKey)
		{
			// Entries are removed by key or index through a reflective call to Remove. The match
			// properties are left unchanged, even if they point to the removed entry.
			if ((m_Collection[vntIndexKey] != null))
			{
				m_Collection.GetType().InvokeMember("Remove", System.Reflection.BindingFlags.InvokeMethod, null, m_Collection, new object[] { vntIndexKey });
			}
		}

		public int Count
		{
			get
			{
				int Count = m_Collection.Count;
				return Count;
			}
		}

		/// <summary>
		/// The enumerator returns the JointProperty objects in insertion order, as the foreach
		/// loops below expect.
		/// </summary>
		public IEnumerator GetEnumerator()
		{
			IEnumerator Enumerator = m_Collection.GetEnumerator();
			return Enumerator;
		}

		internal void GetDefaults(DSCODBCCOMLib.OdbcTable Table)
		{
			try
			{
				if ((Table != null))
				{
					Table.AddSearchCriteria(0, "Default");
					object dReturn = Table.Search();
					// The search result is compared as a string. "-1", or anything other than
					// "Default", returns without changing any property.
					if ((dReturn.ToString() == "-1") | (dReturn.ToString() != "Default"))
					{
						return;
					}
					foreach (JointProperty Prop in this)
					{
						if ((Prop.GetFromDefaults & Prop.DefaultsColumn > -1))
						{
							if (Prop.Value.GetType().IsEnum)
							{
								Prop.Value = Convert.ChangeType(Enum.Parse(Prop.Value.GetType(), Conversions.ToString(Table.GetAt(Prop.DefaultsColumn)), true), Prop.Value.GetType());

							}
							else
							{
								// The cell is converted to the current value's type. For example,
								// an Int32 property with DefaultsColumn 3 and a cell "12" becomes
								// 12. If a conversion or validator fails, the properties already
								// updated keep their new values.
								Prop.Value = Convert.ChangeType(Table.GetAt(Prop.DefaultsColumn), Prop.Value.GetType());
							}
						}
					}

				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}

		/// <summary>
		/// Works like GetDefaults, but only touches properties marked kDontSave. Values saved with
		/// the joint are not overwritten.
		/// </summary>
		internal void GetNonPersistentDefaults(OdbcTable Table)
		{
			try
			{
				if ((Table != null))
				{
					Table.AddSearchCriteria(0, "Default");
					object dReturn = Table.Search();
					if ((dReturn.ToString() == "-1") | (dReturn.ToString() != "Default"))
					{
						return;
					}
					foreach (JointProperty Prop in this)
					{
						if ((Prop.Persistent == ePersistency.kDontSave & Prop.GetFromDefaults & Prop.DefaultsColumn > -1))
						{
							if (Prop.Value.GetType().IsEnum)
							{
								Prop.Value = Convert.ChangeType(Enum.Parse(Prop.Value.GetType(), Conversions.ToString(Table.GetAt(Prop.DefaultsColumn)), true), Prop.Value.GetType());

							}
							else
							{
								Prop.Value = Convert.ChangeType(Table.GetAt(Prop.DefaultsColumn), Prop.Value.GetType());
							}
						}
					}

				}
			}
			catch (Exception ex)
			{
				throw ex;
			}
		}



		/// <summary>
		/// The collection is created here, so it exists before any Add or lookup.
		/// </summary>
		public JointPropertyList() : base()
		{
			m_Collection = new Microsoft.VisualBasic.Collection();
		}
	}
}
