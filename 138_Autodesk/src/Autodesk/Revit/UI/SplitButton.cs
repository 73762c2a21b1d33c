using System;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Windows;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents split button in the Revit user interface.
  /// </summary>
  public class SplitButton : PulldownButton
  {
    /// <summary>
    /// Mirrors the user-visible synchronization state; the underlying control is always left
    /// synchronized, and onCurrentChanged undoes changes when this flag is false.
    /// </summary>
    bool m_isSynchronizedWithCurrentItem;

    internal SplitButton( RibbonSplitButton item, string parentId )
      : base( item, parentId )
    {
      m_isSynchronizedWithCurrentItem = true;
      // Unlike a pulldown, the split face runs the current entry, and following the last click is
      // the default.
      getPulldownButton().IsSplit = true;
      getPulldownButton().IsSynchronizedWithCurrentItem = true;
      // Every change of the current entry is routed through onCurrentChanged so the flag can be
      // enforced.
      getPulldownButton().CurrentChanged += onCurrentChanged;
      m_ItemType = RibbonItemType.SplitButton;
    }
    /// <summary>
    /// If it is set to true, CurrentButton will be synchronized with the last clicked button in the split button.
    /// When it is set to false, CurrentButton returns to its default (the first button) and doesn't change anymore by user interactions. 
    /// </summary>
    public bool IsSynchronizedWithCurrentItem
    {
      get { return m_isSynchronizedWithCurrentItem; }
      set
      {
        // Turning synchronization off snaps the face back to the first entry; with no entries yet
        // there is nothing to reset.
        if( ( false == value ) && ( GetItems().Count > 0 ) )
        {
          RibbonSplitButton splitButton = getPulldownButton();
          splitButton.Current = GetItems()[0].getRibbonItem();
        }

        m_isSynchronizedWithCurrentItem = value;
      }
    }
    /// <summary>
    /// When IsSynchronizedWithCurrentItem is false, this property returns the current selected button. 
    /// By default the CurrentButton is the first button in the pulldown list.
    /// When IsSynchronizedWithCurrentItem is true, this property can be set to select a button.</summary>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">The input button is not in the pulldown list.</exception>
    /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">Input is a null reference (Nothing in Visual Basic).</exception>
    /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">IsSynchronizedWithCurrentItem is false.</exception>
    public PushButton CurrentButton
    {
      get 
      {
        // No current entry gives null instead of an exception.
        if( null != getPulldownButton().Current )
        {
          // The wrapper is found by the name taken from the ribbon item id, so a current item that
          // is missing from m_ItemsNameDictionary throws KeyNotFoundException.
          string name = RibbonItem.getNameFromId( getPulldownButton().Current.Id );
          PushButton pushButton = m_ItemsNameDictionary[name];
          GC.KeepAlive( this ); return pushButton;
        }

        GC.KeepAlive( this ); return null;
      }
      set
      {
        if( null == value )
        {
          throw new Autodesk.Revit.Exceptions.ArgumentNullException(
            new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonSplitButton.cpp", 57, "Autodesk::Revit::UI::SplitButton::CurrentButton::set" ),
            "value" );
        }
        if( false == this.IsSynchronizedWithCurrentItem )
        {
          throw new Autodesk.Revit.Exceptions.InvalidOperationException(
            new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonSplitButton.cpp", 62, "Autodesk::Revit::UI::SplitButton::CurrentButton::set" ),
            "Cannot set CurrentButton when IsSynchronizedWithCurrentItem is false." );
        }

        // Both the name and the underlying ribbon item must match, so a different button that only
        // shares the name is rejected.
        if( m_ItemsNameDictionary.ContainsKey( value.Name ) 
          && m_ItemsNameDictionary[value.Name].getRibbonItem().Equals( value.getRibbonItem() ) )
        {
          getPulldownButton().Current = value.getRibbonItem();
          GC.KeepAlive( this );
        }
        else
        {
          throw new Autodesk.Revit.Exceptions.ArgumentException(
            new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonSplitButton.cpp", 67, "Autodesk::Revit::UI::SplitButton::CurrentButton::set" ),
            "The button is not in the pulldown list.", "value" );
        }
      }
    }
    void onCurrentChanged(object sender, RibbonPropertyChangedEventArgs e)
    {
      // The control changes Current on every click, so when synchronization is off this puts it
      // back on the first entry.
      if( ( false == m_isSynchronizedWithCurrentItem ) && ( GetItems().Count > 0 ) )
      {
        RibbonSplitButton splitButton = getPulldownButton();
        splitButton.Current = GetItems()[0].getRibbonItem();
      }
      GC.KeepAlive( this );
    }
  }
} // namespace Autodesk.Revit.UI
