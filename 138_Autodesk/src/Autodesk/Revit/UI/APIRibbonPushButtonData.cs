using System;
using System.Windows;
using System.Windows.Media;
using Autodesk.Revit;
using Autodesk.Revit.UI;
using Autodesk.Windows;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents data used for creating PushButton.
  /// </summary>
  public class ButtonData : RibbonItemData
  {
    private string m_text = null;
    private ImageSource m_image = null;
    private ImageSource m_largeImage = null;

    /// <summary>
    /// Construct the ButtonData with name and text.
    /// </summary>
    /// <param name="name">The internal usage name of the button.</param>
    /// <param name="text">The text of the button.</param>
    protected ButtonData(String name, String text) : base(name)
    {
      // doDispose actually marks success: the base is disposed only when the Text setter throws,
      // so a failed constructor does not leave a live object behind.
      bool doDispose = false; 
      try
      {
        this.Text = text;
        doDispose = true; 
      }
      finally
      {
        if (!doDispose)
          base.Dispose(true);
      }
    }

    /// <summary>
    /// Gets or sets the text of the button.
    /// </summary>
    public string Text
    {
      get { return m_text; }
      set 
      {
        CheckStringNotEmpty(value, "Text");

        // Text containing "%" is rejected; the check runs after the empty check, so a null value
        // fails there first.
        if(value.Contains("%"))
        {
          throw new Revit.Exceptions.ArgumentException("% is forbidden for RibbonItem.Text.", "text");
        }
              
        m_text = value;
      }
    }

    /// <summary>
    /// Gets or sets the large image of the button.
    /// </summary>
    public ImageSource LargeImage
    {
      get { return m_largeImage; }
      set { m_largeImage = value; }
    }

    /// <summary>
    /// Gets or sets the image of the button.
    /// </summary>
    public ImageSource Image
    {
      get { return m_image; }
      set { m_image = value; }
    }
  }

  /// <summary>
  /// Represents data used for creating a PushButton.
  /// </summary>
  public partial class PushButtonData : ButtonData
  {
    private string m_className = null;
    private string m_assemblyName = null;
    private string m_availabilityClassName = null;

    /// <summary>
    /// Construct a new instance of the PushButtonData object based on the name/text/assemblyname/classname provided in arguments.
    /// </summary>
    /// <param name="name">The internal usage name of PushButtonData.</param>
    /// <param name="text">The text of PushButtonData.</param>
    /// <param name="assemblyName">The assembly where the command's execute method is implemented. </param>
    /// <param name="className">The class that implemented IExternalCommand interface of this plug-in.</param>
    public PushButtonData(String name, String text, String assemblyName, String className)
      : base(name, text)
    {
      //Must set class name and assembly name before check class name and assembly name.
      m_className = className;
      m_assemblyName = assemblyName;
      bool doDispose = false;
      try
      {
        // The class and assembly names are checked only when the object is exactly a
        // PushButtonData; derived types skip the check.
        if (GetType().Equals(typeof(PushButtonData)))
        {
          CheckStringNotEmpty(className, "className");
          CheckStringNotEmpty(assemblyName, "assemblyName");
        }
        
        doDispose = true; 
      }
      finally
      {
        // The base is disposed only if a name check threw.
        if (!doDispose)
          base.Dispose(true);
      }
    }

    /// <summary>
    /// Construct the PushButtonData with name and text only.
    /// </summary>
    /// <param name="name">The internal usage name of PushButtonData.</param>
    /// <param name="text">The text of PushButtonData.</param>
    internal PushButtonData(String name, String text)
      : base(name, text)
    {
    }

    /// <summary>
    /// Gets or sets the class name of the pushbutton data.
    /// </summary>
    public String ClassName
    {
      get { return m_className; }
      set 
      {
        CheckStringNotEmpty(value, "ClassName");

        m_className = value; 
      }
    }

    /// <summary>
    /// Gets or sets the assembly name of the pushbutton data.
    /// </summary>
    public String AssemblyName
    {
      get { return m_assemblyName; }
      set
      {
        CheckStringNotEmpty(value, "AssemblyName");
        m_assemblyName = value;
      }
    }

    /// <summary>
    /// Gets or sets the availability class name of the pushbutton data.
    /// </summary>
    public String AvailabilityClassName
    {
      get { return m_availabilityClassName; }
      // Unlike the two names above, this value is stored unchecked, so it may be null or empty.
      set { m_availabilityClassName = value; }
    }

    internal static PushButton createPushButton(PushButtonData pushButtonData, Boolean standardSize, String parentId)
    {
      if (pushButtonData == null)
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException("pushButtonData");
      }

      // The names are checked again here because the internal two-argument constructor leaves them
      // null.
      CheckStringNotEmpty(pushButtonData.AssemblyName, "pushButtonData.AssemblyName");
      CheckStringNotEmpty(pushButtonData.ClassName, "pushButtonData.ClassName");

      return createButton(pushButtonData, standardSize, parentId);
    }
  }
}
