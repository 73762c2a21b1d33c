using System;

namespace Autodesk.Revit.UI.Events
{
    /// <summary>
    /// The base class of providing information to RibbonItem Events.
    /// </summary>
    public class RibbonItemEventArgs : EventArgs
    {
    }

    /// <summary>
    /// The class that provides information of ComboBox after dropped down event.
    /// </summary>
    public class ComboBoxDropDownOpenedEventArgs : RibbonItemEventArgs
    {
    }

    /// <summary>
    /// The class that provides information of ComboBox after dropped down closed event.
    /// </summary>
    public class ComboBoxDropDownClosedEventArgs : RibbonItemEventArgs
    {
    }

    /// <summary>
    /// The class that provides information of current value changed event.
    /// </summary>
    public class ComboBoxCurrentChangedEventArgs : RibbonItemEventArgs
    {
        /// <summary>
        /// Keeps the raw property-change args. Values are translated to ComboBoxMember on each
        /// read, not cached.
        /// </summary>
        private Autodesk.Windows.RibbonPropertyChangedEventArgs m_currentChangedEventArgs;
        private ComboBox m_sender;

        internal ComboBoxCurrentChangedEventArgs(ComboBox sender, Autodesk.Windows.RibbonPropertyChangedEventArgs e)
        {
            m_currentChangedEventArgs = e;
            m_sender = sender;
        }

        /// <summary>
        /// The OldValue of type ComboBoxMember in the ComboBox, which changes to a new value.
        /// </summary>
        public ComboBoxMember OldValue
        {
            get
            {
                // The member is found by name: the name is recovered from the ribbon item Id and
                // looked up in the sender's dictionary. A value that is not a ribbon item, or
                // whose name is not in that dictionary, yields null.
                Autodesk.Windows.RibbonItem ribbonItem = m_currentChangedEventArgs.OldValue as Autodesk.Windows.RibbonItem;
                ComboBoxMember result = null;
                if (null != ribbonItem)
                {
                    if (m_sender.m_ItemsNameDictionary.TryGetValue(RibbonItem.getNameFromId(ribbonItem.Id), out result))
                    {
                        System.GC.KeepAlive(this);
                        return result;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The NewValue of type ComboBoxMember which will replace the old vaule in the ComboBox.
        /// </summary>
        public ComboBoxMember NewValue
        {
            get
            {
                // Same lookup as OldValue. Yields null when the new value is not a known member.
                Autodesk.Windows.RibbonItem ribbonItem = m_currentChangedEventArgs.NewValue as Autodesk.Windows.RibbonItem;
                ComboBoxMember result = null;
                if (null != ribbonItem)
                {
                    if (m_sender.m_ItemsNameDictionary.TryGetValue(RibbonItem.getNameFromId(ribbonItem.Id), out result))
                    {
                        System.GC.KeepAlive(this);
                        return result;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>
    /// The class that provides information of the event that Enter key is pressed in the TextBox.
    /// </summary>
    public class TextBoxEnterPressedEventArgs : RibbonItemEventArgs
    {
    }
}
