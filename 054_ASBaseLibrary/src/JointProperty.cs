/*
 * Keeps one named joint setting whose value can be checked by an optional validator, and moves it
 * to and from a filer. ReadFromFiler and WriteToFiler choose how to convert by looking at the
 * runtime type of the current value. The value must therefore be set, with the right type, before
 * reading. Both methods report failures in a message box and do not throw, so callers cannot tell
 * whether a read or write worked.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

using DSCGEOMCOMLib;

namespace ASBaseLibrary
{
	/// <summary>
	/// Each constructor overload passes fixed defaults to the next one. The chain ends with
	/// persistency kSaveWithJoint, version 1, no validator, both Get flags true and kNotMatched.
	/// </summary>
	public class JointProperty
	{
		public const int NO_DEFAULTS_COLUMN = -1;
		public const int NO_TEMPLATE_COLUMN = -1;

		private string m_PropertyName;
		private object m_Value;
		private BaseValidation m_ValidationObject;
		private ePersistency m_Persistent = ePersistency.kSaveWithJoint;
		private int m_Version = 1;

		public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults, bool GetFromTemplate, eTemplateMatching UsedForTemplateMatching)
		{
			// The initial value is stored directly, so the validator is not run on it.
			m_Value = NewValue;
			m_PropertyName = NewPropertyName;
			m_ValidationObject = ValidationObject;
			m_Version = VersionNumber;
			m_Persistent = Persistent;
			this.GetFromDefaults = GetFromDefaults;
			this.GetFromTemplate = GetFromTemplate;
			this.UsedForTemplateMatching = UsedForTemplateMatching;
		}

		public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults, bool GetFromTemplate) : this(NewPropertyName, NewValue, Persistent, VersionNumber, ValidationObject, GetFromDefaults, GetFromTemplate, eTemplateMatching.kNotMatched)
		{
		}

		public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject, bool GetFromDefaults) : this(NewPropertyName, NewValue, Persistent, VersionNumber, ValidationObject, GetFromDefaults, true)
		{
		}

		public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber, BaseValidation ValidationObject) : this(NewPropertyName, NewValue, Persistent, VersionNumber, ValidationObject, true)
		{
		}

		public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent, int VersionNumber) : this(NewPropertyName, NewValue, Persistent, VersionNumber, null)
		{
		}

		public JointProperty(string NewPropertyName, object NewValue, ePersistency Persistent) : this(NewPropertyName, NewValue, Persistent, 1)
		{
		}

		public JointProperty(string NewPropertyName, object NewValue) : this(NewPropertyName, NewValue, ePersistency.kSaveWithJoint)
		{
		}

		public object Value
		{
			get
			{
				return m_Value;
			}
			// The validator runs before the assignment. If it throws, the exception propagates and
			// the old value stays in place.
			set
			{
				try
				{
					if (m_ValidationObject != null)
					{
						m_ValidationObject.Validation(value);
					}
				}
				catch (Exception ex)
				{
					throw ex;
				}
				m_Value = value;
			}
		}

		public string PropertyName
		{
			get
			{
				return m_PropertyName;
			}
		}

		public int Version
		{
			get
			{
				return m_Version;
			}
		}

		public ePersistency Persistent
		{
			get
			{
				return m_Persistent;
			}
		}

		internal bool GetFromDefaults { get; set; } = true;
		internal bool GetFromTemplate { get; set; } = true;
		/// <summary>
		/// A value of -1, equal to NO_DEFAULTS_COLUMN, means no column is assigned.
		/// JointPropertyList only reads defaults when this is greater than -1.
		/// </summary>
		internal int DefaultsColumn { get; set; } = -1;
		internal int TemplateColumn { get; set; } = -1;
		public eTemplateMatching UsedForTemplateMatching { get; } = eTemplateMatching.kNotMatched;

		public BaseValidation ValidationObject
		{
			get
			{
				return m_ValidationObject;
			}
			set
			{
				m_ValidationObject = value;
			}
		}

		/// <summary>
		/// Every branch assigns through Value, so the validator also checks values read from the
		/// filer.
		/// </summary>
		public void ReadFromFiler(AstSTEELAUTOMATIONLib.IFiler pFiler)
		{
			try
			{
				Type ValueType = m_Value.GetType();
				// Enums are tested first because they are also value types. The stored name is
				// parsed without regard to case and must match the current enum type.
				if (ValueType.IsEnum)
				{
					Value = Convert.ChangeType(Enum.Parse(m_Value.GetType(), Conversions.ToString(pFiler.readItem(m_PropertyName)), true), m_Value.GetType());
				}
				else if (ValueType.IsValueType)
				{
					if (ValueType.Name == "Double" | ValueType.Name == "Integer" | ValueType.Name == "Int32")
					{
						// The filer's result is stored as returned, without conversion to the
						// current value's type.
						Value = pFiler.readItem(m_PropertyName);
					}
					else if (ValueType.Name == "Boolean")
					{
						// This reads back the integer that WriteToFiler stores: -1 gives true and
						// 0 gives false.
						Value = Conversions.ToBoolean(pFiler.readItem(m_PropertyName));
					}
					else
					{
						MessageBox.Show("No handler for reading " + ValueType.FullName + " for Property " + m_PropertyName);
					}

				}
				else if (ValueType.Name == "String")
				{
					Value = pFiler.readItem(m_PropertyName);
				}
				else if (ValueType.IsInstanceOfType(new Point3d()))
				{
					Value = FilerHelper.Read3dPoint(pFiler, m_PropertyName);
				}
				else if (ValueType.IsInstanceOfType(new Vector3d()))
				{
					Value = FilerHelper.Read3dVector(pFiler, m_PropertyName);
				}
				else if (ValueType.IsInstanceOfType(new CS3d()))
				{
					Value = FilerHelper.ReadCS3d(pFiler, m_PropertyName);
				}
				else
				{
					MessageBox.Show("No handler for reading " + ValueType.FullName + " for Property " + m_PropertyName);
				}
			}
			catch (Exception ex)
			{
				// A null value makes GetType throw, and that failure ends up here as well.
				MessageBox.Show(ex.Message + " Occured reading Property '" + m_PropertyName + "'");
			}

		}


		public void WriteToFiler(AstSTEELAUTOMATIONLib.IFiler pFiler)
		{

			try
			{
				Type ValueType = m_Value.GetType();
				if (ValueType.IsEnum)
				{
					pFiler.writeItem(Enum.GetName(m_Value.GetType(), m_Value), m_PropertyName);
				}
				else if (ValueType.Name == "Boolean")
				{
					pFiler.writeItem(Conversions.ToInteger(m_Value), m_PropertyName);
				}
				else if (ValueType.IsValueType)
				{
					pFiler.writeItem(m_Value, m_PropertyName);
				}
				else if (ValueType.Name == "String")
				{
					pFiler.writeItem(m_Value, m_PropertyName);
				}
				else if (ValueType.IsInstanceOfType(new Point3d()))
				{
					FilerHelper.Write3dPoint(pFiler, (Point3d)m_Value, m_PropertyName);
				}
				else if (ValueType.IsInstanceOfType(new Vector3d()))
				{
					FilerHelper.Write3dVector(pFiler, (Vector3d)m_Value, m_PropertyName);
				}
				else if (ValueType.IsInstanceOfType(new CS3d()))
				{
					FilerHelper.WriteCS3d(pFiler, (CS3d)m_Value, m_PropertyName);
				}
				else
				{
					MessageBox.Show("No handler for writing " + ValueType.FullName + " for Property " + m_PropertyName);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + " Occured writing Property '" + m_PropertyName + "'");
			}
		}
	}
}
