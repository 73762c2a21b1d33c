namespace Autodesk.Precast.UI.Ribbon
{
  using System.Windows.Media;

  using Autodesk.Revit.UI;

  /// <summary>
  /// RPCA ribbon button.
  /// </summary>
  public class RpcaRibbonButton : RpcaImageItem
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonButton" /> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="title">Title.</param>
    /// <param name="description">Description.</param>
    /// <param name="tooltip">Tool tip.</param>
    /// <param name="assemblyname">Assembly name.</param>
    /// <param name="classname">Class name.</param>
    /// <param name="availabilityClassname">Availibility class name.</param>
    /// <param name="largeImage">Large image.</param>
    /// <param name="smallImage">Small image.</param>
    /// <param name="tooltipImage">Tool tip image.</param>
    /// <param name="helpLink">Help link.</param>
    public RpcaRibbonButton(
      string name, string title, string description, string tooltip,
      string assemblyname, string classname, string availabilityClassname,
      ImageSource largeImage, ImageSource smallImage, ImageSource tooltipImage,
      string helpLink) : this()
    {
      this.createButtonData(
        name, title, description, tooltip, assemblyname,
        classname, availabilityClassname, largeImage,
        smallImage, tooltipImage, helpLink);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonButton" /> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="title">Title.</param>
    /// <param name="assemblyname">Assembly name.</param>
    /// <param name="classname">Class name.</param>
    /// <param name="helpLink">Help link.</param>
    public RpcaRibbonButton(
      string name, string title,
      string assemblyname, string classname,
      string helpLink) : this(
        name, title,
        assemblyname, classname,
        null, helpLink)
    {
      // empty
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonButton" /> class.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="title">Title.</param>
    /// <param name="assemblyname">Assembly name.</param>
    /// <param name="classname">Class name.</param>
    /// <param name="largeImage">Large image.</param>
    /// <param name="helpLink">Help link.</param>
    public RpcaRibbonButton(
      string name, string title,
      string assemblyname, string classname,
      ImageSource largeImage,
      string helpLink) : this(
        name, title,
        null, null,
        assemblyname, classname,
        null, largeImage,
        null, null, helpLink)
    {
      // empty
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="RpcaRibbonButton" /> class.
    /// </summary>
    public RpcaRibbonButton() : base()
    {
      // empty
    }

    /// <summary>
    /// Creates the button data.
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="title">Title.</param>
    /// <param name="description">Description.</param>
    /// <param name="tooltip">Tool tip.</param>
    /// <param name="assemblyname">Assembly name.</param>
    /// <param name="classname">Class name.</param>
    /// <param name="availabilityClassname">Availibility class name.</param>
    /// <param name="largeImage">Large image.</param>
    /// <param name="smallImage">Small image.</param>
    /// <param name="tooltipImage">Tool tip image.</param>
    /// <param name="helpLink">Help link.</param>
    protected virtual void createButtonData(
      string name, string title, string description, string tooltip,
      string assemblyname, string classname, string availabilityClassname,
      ImageSource largeImage, ImageSource smallImage, ImageSource tooltipImage,
      string helpLink)
    {
      // The assembly and class name identify the command run on click, in the PushButtonData form.
      PushButtonData data = new PushButtonData(name, title, assemblyname, classname);

      this.fillButtonData(data, availabilityClassname, smallImage, largeImage, description, tooltip, tooltipImage, helpLink);
    }

    /// <summary>
    /// Fills the button data.
    /// </summary>
    /// <param name="data">Data.</param>
    /// <param name="availabilityClassname">Availibility class name.</param>
    /// <param name="smallImage">Small image.</param>
    /// <param name="largeImage">Large image.</param>
    /// <param name="description">Description.</param>
    /// <param name="tooltip">Tool tip.</param>
    /// <param name="tooltipImage">Tool tip image.</param>
    /// <param name="helpLink">Help link.</param>
    protected void fillButtonData(
      PushButtonData data, string availabilityClassname, ImageSource smallImage, ImageSource largeImage,
      string description, string tooltip, ImageSource tooltipImage, string helpLink)
    {
      // Each setting is applied only when given, so the short constructors leave the rest at their
      // defaults.
      if (availabilityClassname != null)
      {
        data.AvailabilityClassName = availabilityClassname;
      }

      if (smallImage != null)
      {
        data.Image = smallImage;
      }

      if (largeImage != null)
      {
        data.LargeImage = largeImage;
      }

      if (description != null)
      {
        data.LongDescription = description;
      }

      if (tooltip != null)
      {
        data.ToolTip = tooltip;
      }

      if (tooltipImage != null)
      {
        data.ToolTipImage = tooltipImage;
      }

      if (helpLink != null)
      {
        // The help link is registered as URL-type contextual help.
        ContextualHelp help = new ContextualHelp(ContextualHelpType.Url, helpLink);
        data.SetContextualHelp(help);
      }

      this.ItemData = data;
    }
  }
}
