/*
 * Hosts an IDialog view model in a WPF child window and connects the window's life cycle to it.
 * The constructor copies the dialog's size, resize, padding and placement settings onto the window
 * and starts decoding any image resources in the background. The window and element event handlers
 * forward loading, sizing, closing, command and text events to the accessor interfaces the view
 * model implements. Elements that carry an id are kept in ElementDict as they load, and once
 * content has rendered that registry lets labels find their access-key targets. The saved window
 * settings are keyed by the dialog's id, title, version and the owner window's title.
 */
namespace Autodesk.Revit.GeneratedUi.Generator.Wpf;

#nullable enable annotations

using Autodesk.UI.Windows;
using Autodesk.Weave.Wpf.ElementProperties;

using System;
using System.Linq;
using System.Windows.Controls;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Threading;
using System.Threading.Tasks;

using Framework.ViewModel;
using Framework.Automation;
using Framework.DialogModel;

using Label = System.Windows.Controls.Label;

public partial class DialogInstance : ChildWindow
{
    public DialogInstance(IDialog dialog) : base()
    {
        // The dialog becomes the DataContext before InitializeComponent, so bindings and the
        // handlers below can read it as IDialog or as one of its accessor interfaces.
        DataContext = dialog;

        dialog.ShowContextHelp = OnContextHelp;

        if (!string.IsNullOrEmpty(dialog?.Id))
        {
            Name = dialog.Id;
            // The window registers itself under the dialog id, so labels can name the whole dialog
            // as an access-key target in the same way as any loaded element.
            ElementDict[Name!] = this;
        }

        InitializeComponent();
        WindowStyle = WindowStyle.SingleBorderWindow;

        // Only CenterScreen is mapped directly, and every other startup location value falls back
        // to centring on the owner.
        WindowStartupLocation = dialog.StartupLocation switch
        {
            DialogStartupLocation.CenterScreen => WindowStartupLocation.CenterScreen,
            _ => WindowStartupLocation.CenterOwner
        };

        ResizeMode = dialog.ResizeMode switch
        {
            DialogResizeMode.NoResize => ResizeMode.NoResize,
            _ => ResizeMode.CanResize,
        };

        // HorizontalResizeOnly and VerticalResizeOnly both map to CanResize above; the resize orientation then
        // limits dragging to one axis.
        if(dialog.ResizeMode == DialogResizeMode.HorizontalResizeOnly)
        {
            SetValue(WindowProperties.ResizeOrientationProperty, WindowProperties.WindowResizeOrientation.Horizontal);
        }

        if (dialog.ResizeMode == DialogResizeMode.VerticalResizeOnly)
        {
            SetValue(WindowProperties.ResizeOrientationProperty, WindowProperties.WindowResizeOrientation.Vertical);
        }

        if (dialog.MinWidth > 0)
        {
            MinWidth = dialog.MinWidth;
        }

        // MinHeight is replaced only when the dialog asks for more than the window's current
        // minimum, while MinWidth is taken whenever it is positive.
        if (dialog.MinHeight > MinHeight)
        {
            MinHeight = dialog.MinHeight;
        }

        MaxWidth = dialog.MaxWidth;
        MaxHeight = dialog.MaxHeight;

        Width = dialog.Width;
        Height = dialog.Height;

        // The left padding is used as the single padding size, and top and bottom are each either
        // that size or zero. For example, with a left padding of 10 and only HasTopPadding set,
        // the padding becomes (10, 10, 10, 0). When neither flag is set, the padding is left as it
        // is.
        if (dialog.HasTopPadding || dialog.HasBottomPadding)
        {
            var defaultWidth = Padding.Left;
            Padding = new Thickness(defaultWidth,
                                    dialog.HasTopPadding ? defaultWidth : 0,
                                    defaultWidth,
                                    dialog.HasBottomPadding ? defaultWidth : 0);
        }

        // A NaN width or height leaves that dimension to the content. For example, Width NaN with
        // Height 400 gives SizeToContent.Width, so the height stays fixed and the width follows
        // the content.
        if (double.IsNaN(Width) && double.IsNaN(Height))
        {
            SizeToContent = SizeToContent.WidthAndHeight;
        }
        else if (double.IsNaN(Width) && !double.IsNaN(Height))
        {
            SizeToContent = SizeToContent.Width;
        }
        else if (!double.IsNaN(Width) && double.IsNaN(Height))
        {
            SizeToContent = SizeToContent.Height;
        }
        else
        {
             SizeToContent = SizeToContent.Manual;
        }

        // These handlers are attached in code, so each fires for this window instance whatever the
        // markup declares.
        Loaded += Window_Loaded;
        SourceInitialized += Window_SourceInitialized;
        ContentRendered += Window_ContentRendered;
        SizeChanged += Window_SizeChanged;
        Closing += Window_Closing;
        Closed += Window_Closed;

        if (dialog?.ImageResourceCollection is not null)
        {
            if (dialog.ImageResourceCollection.Count > 0)
            {
                // One task is started per image, and each task is stored at the same index as its
                // source bytes. The semaphore lets at most one decode per processor run at a time,
                // so 20 images on 8 processors decode no more than 8 at once. Without images, both
                // fields stay null.
                ImageSourceTasks = new Task<ImageSource?>[dialog.ImageResourceCollection.Count];
                var maxCompute = Environment.ProcessorCount;
                ImageSourceSemaphore = new SemaphoreSlim(maxCompute, maxCompute);

                var count = dialog.ImageResourceCollection.Count;

                for (int index = 0; index < count; index++)
                {
                    ImageSourceTasks[index] = ImageDataToBitmapImageAsync(dialog.ImageResourceCollection[index]);
                }
            }
        }
    }

    private void Window_Initialized(object sender, EventArgs e)
    {
        if (sender is Window window)
        {
            if (window.DataContext is IDialogUiAccessor dialogUiAccessor)
            {
                // The accessor is passed as the sender, so view model subscribers see the dialog
                // rather than the WPF window.
                dialogUiAccessor.RaiseInitialized(dialogUiAccessor, e);
            }
        }
    }

    private void Window_Loaded(object sender, RoutedEventArgs e)
    {
        // Account for nested windows.
        if (sender == e.OriginalSource)
        {
            if (sender is Window window)
            {
                if (window.DataContext is IDialogUiAccessor dialogUiAccessor)
                {
                    dialogUiAccessor.RaiseLoaded(dialogUiAccessor, e);
                }
            }
        }
    }

    private void Window_SourceInitialized(object? sender, EventArgs e)
    {
        if (sender is Window window)
        {
            if (window.DataContext is IDialogUiAccessor dialogUiAccessor)
            {
                dialogUiAccessor.RaiseSourceInitialized(dialogUiAccessor, e);
            }
        }
    }

    private void Window_ContentRendered(object? sender, EventArgs e)
    {
        if (sender is Window window)
        {
            // By this point the labels and id-carrying elements have loaded and registered
            // themselves, so access-key targets can be resolved. A target id that is not in
            // ElementDict leaves the label without a target.
            foreach (Label label in LabelList)
            {
                string? target = GetAccessKeyTarget(label.DataContext);

                if (!string.IsNullOrEmpty(target) && ElementDict.TryGetValue(target, out var element))
                {
                    label.Target = element;
                }
            }

            if (window.DataContext is IDialogUiAccessor dialogUiAccessor)
            {
                dialogUiAccessor.RaiseContentRendered(dialogUiAccessor, e);
            }

            // Once the first layout has settled, at ContextIdle priority, sizing switches to
            // Manual. This keeps the measured size and stops later content changes from resizing
            // the window.
            _ = window.Dispatcher?.BeginInvoke(new Action(() => { window.SizeToContent = SizeToContent.Manual; }), System.Windows.Threading.DispatcherPriority.ContextIdle);
        }
    }

    private static string? GetAccessKeyTarget(object? dataContext)
    {
        // Only view model Label and Field items carry an access-key target, and any other
        // DataContext yields null, so that label is skipped.
        return dataContext switch
        {
            Framework.ViewModel.Label item => item.AccessKeyTarget,
            Framework.ViewModel.Field item => item.AccessKeyTarget,
            _ => null,
        };
    }

    private void Window_SizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Account for nested windows.
        if (sender == e.OriginalSource)
        {
            if (sender is Window window)
            {
                if (window.DataContext is IDialogUiAccessor dialogUiAccessor)
                {
                    dialogUiAccessor.RaiseSizeChanged(dialogUiAccessor, e);
                }
            }
        }
    }

    private void Window_Closing(object sender, CancelEventArgs e)
    {
        if (sender is Window window)
        {
            if (window.DataContext is IDialogUiAccessor dialogUiAccessor)
            {
                // Any nonzero Result reports success through DialogResult, while zero leaves
                // DialogResult unset.
                if (dialogUiAccessor.Result != 0)
                {
                    DialogResult = true;
                }
            }
        }
    }

    private void Window_Closed(object sender, EventArgs e)
    {
        if (sender is Window window)
        {
            if (window.DataContext is IDialogUiAccessor dialogUiAccessor)
            {
                dialogUiAccessor.RaiseClosed(dialogUiAccessor, e);

                // Closing is written to the journal unless the view model has asked to skip it for
                // this close.
                if (!dialogUiAccessor.IsSkipRecordingWindowClosed)
                {
                    dialogUiAccessor.RecordToJournal_WindowClosed();
                }

                // The view proxy's reference to this window is cleared, so the proxy no longer
                // points at a closed window.
                if (dialogUiAccessor.ViewProxy?.WindowInstance is not null)
                {
                    dialogUiAccessor.ViewProxy.WindowInstance = null;
                }
            }
        }
    }

    private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if(sender is ListBox listBox)
        {
            // The selection is copied into a list, so the sync works on a snapshot that is not
            // affected by later selection changes.
            var userInput = listBox.SelectedItems.Cast<object>().ToList();
            ListBoxProperties.SyncWithDataContext(listBox, userInput, true);
        }
    }

    protected sealed override bool OnContextHelp()
    {
        if (DataContext is IDialog dialog)
        {
            // HelpId takes precedence, and the dialog Id is the fallback. With no usable value,
            // false is returned and no help is launched. For example, an empty HelpId and an Id of
            // "Foo" give the context id "HFoo".
            string? helpId = string.IsNullOrEmpty(dialog.HelpId) ? dialog.Id : dialog.HelpId;
            if (string.IsNullOrEmpty(helpId))
            {
                return false;
            }
            Autodesk.Revit.UI.ContextualHelp contextualHelp = new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.ContextId, "H" + helpId);
            contextualHelp.Launch();
            return true;
        }
        return false;
    }

    private async Task<ImageSource?> ImageDataToBitmapImageAsync(byte[] imageData)
    {
        // ConfigureAwait(false) lets the continuation run on any thread, so decoding does not
        // depend on the UI dispatcher being free.
        await ImageSourceSemaphore.WaitAsync().ConfigureAwait(false);
        try
        {
            var result = await Task.Run<ImageSource?>(() => ImageDataToBitmapImage(imageData)).ConfigureAwait(false);
            return result;
        }
        catch (Exception)
        {
            // A failed decode yields a null image instead of a faulted task, so callers awaiting
            // ImageSourceTasks see null for bad data.
            return null;
        }
        finally
        {
            // The slot is released in finally, so an exception cannot shrink the number of
            // concurrent decodes that remain available.
            ImageSourceSemaphore.Release();
        }
    }

    private static BitmapImage? ImageDataToBitmapImage(in byte[] imageData)
    {
        // A null entry in the image collection gives a null result rather than an exception.
        if(imageData is null)
        {
            return null;
        }

        BitmapImage bitmapImage = new();
        using (System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(imageData))
        {
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = memoryStream;
            // OnLoad decodes the whole image during EndInit, which lets the memory stream be
            // disposed right after the using block.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
        }
        // Freezing makes the bitmap read-only and usable across threads, because it is built on a
        // thread pool thread but displayed on the UI thread.
        bitmapImage.Freeze();
        return bitmapImage;
    }

    protected override Autodesk.UI.Windows.Settings.WindowSettings CreateWindowSettings()
    {
        var settings = new DialogSettings(this);

        if (DataContext is IDialog dialog)
        {
            // For example, Id "A", Title "B", Version 2 and no owner title give the key "A_B_2_".
            // Dialogs with the same id but a different owner window therefore keep separate saved
            // sizes.
            settings.SettingsKey = $"{dialog.Id}_{dialog.Title}_{dialog.Version}_{GetParentWindowTitle()}";
        }

        return settings;
    }

    private string? GetParentWindowTitle()
    {
        // Check if there's a WPF owner
        if (Owner != null)
        {
            return Owner.Title;
        }

        try
        {
            // Fall back to Win32 HWND
            IntPtr ownerHandle = new System.Windows.Interop.WindowInteropHelper(this).Owner;
            // With no WPF Owner, the Win32 owner handle set through WindowInteropHelper is checked
            // instead, which covers dialogs owned by non-WPF windows.
            if (ownerHandle != IntPtr.Zero)
            {
                int length = GetWindowTextLength(ownerHandle);
                if (length > 0)
                {
                    // The buffer holds one character more than the reported length because
                    // GetWindowText counts the terminating null in nMaxCount.
                    var sb = new System.Text.StringBuilder(length + 1);
                    GetWindowText(ownerHandle, sb, sb.Capacity);
                    string title = sb.ToString();

                    string mainTitle = GetMainWindowTitle();

                    // Use a fixed key if the owner is the main window.
                    // If you leave the parent window as main, the saved window size will be bigger than the screen.
                    // But if the dialog is opened from a Revit modeless dialog, it should be counted.
                    return title == mainTitle ? "RevitMainWindow" : title;
                }
            }
        }
        catch
        {
            // Ignore and fall through
        }

        // Null is returned when there is no owner, the owner title is empty, or the interop calls
        // throw.
        return null;
    }

    private string? GetMainWindowTitle()
    {
        try
        {
            var currentProcess = System.Diagnostics.Process.GetCurrentProcess();
            if (currentProcess != null)
            {
                // Safeguard: refresh process info in case MainWindowTitle is not set yet.
                if (string.IsNullOrEmpty(currentProcess.MainWindowTitle))
                {
                    // Process caches its properties, so Refresh is needed before MainWindowTitle
                    // can reflect a title set after the snapshot was taken.
                    currentProcess.Refresh();
                }

                if (!string.IsNullOrEmpty(currentProcess.MainWindowTitle))
                {
                    return currentProcess.MainWindowTitle;
                }
            }
        }
        catch
        {
            // Fall through and return null.
        }

        return null;
    }

    [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
    private static extern int GetWindowText(IntPtr hWnd, System.Text.StringBuilder lpString, int nMaxCount);

    [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
    private static extern int GetWindowTextLength(IntPtr hWnd);

    private void FrameworkElement_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement frameworkElement)
        {
            // Only elements whose view model has a non-empty Id are registered. A later element
            // with the same Id replaces the earlier entry.
            if (frameworkElement.DataContext is HasId hasId)
            {
                if (!string.IsNullOrEmpty(hasId.Id))
                {
                    frameworkElement.Name = hasId.Id;
                    ElementDict[frameworkElement.Name] = frameworkElement;
                }
            }
        }
    }

    private void Label_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is Label label)
        {
            if (label.DataContext is HasId hasId)
            {
                // Every label whose view model has an id is listed, including those with an empty
                // Id, so the access-key pass in Window_ContentRendered still covers them.
                LabelList.Add(label);

                if (!string.IsNullOrEmpty(hasId.Id))
                {
                    label.Name = hasId.Id;
                    ElementDict[label.Name] = label;
                }
            }
        }
    }

    private void FrameworkElement_Unloaded(object sender, RoutedEventArgs e)
    {
        if (sender is FrameworkElement frameworkElement)
        {
            if(!string.IsNullOrEmpty(frameworkElement.Name))
            {
                // The Name is cleared only when an entry under that name was actually removed.
                if(ElementDict.Remove(frameworkElement.Name))
                {
                    frameworkElement.Name = null;
                }
            }
        }
    }


    private void Label_Unloaded(object sender, RoutedEventArgs e)
    {
        if (sender is Label label)
        {
            if (label.DataContext is HasId hasId)
            {
                // The label is taken out of the list whether or not it has an Id, which mirrors
                // how Label_Loaded added it.
                LabelList.Remove(label);

                if (!string.IsNullOrEmpty(hasId.Id))
                {
                    // Removal uses the label's current Name, which Label_Loaded set from the same
                    // Id.
                    if(ElementDict.Remove(label.Name))
                    {
                        label.Name = null;
                    }
                }
            }
        }
    }

    private void Hyperlink_Click(object sender, RoutedEventArgs e)
    {
        // Account for nested buttons. 
        // For example: A Button in a Button will create this event for both buttons if this hasn't been guarded.
        if (sender == e.OriginalSource)
        {
            if (sender is System.Windows.Documents.Hyperlink hyperlink)
            {
                if (hyperlink.DataContext is ICommandUiAccessor commandUiAccessor)
                {
                    // The view model command runs with the accessor as the sender, the same
                    // convention as the window events.
                    commandUiAccessor.RaiseExecute(commandUiAccessor, e);
                }
            }
        }
    }

    private void Button_Click(object sender, RoutedEventArgs e)
    {
        // Account for nested buttons. 
        // For example: A Button in a Button will create this event for both buttons if this hasn't been guarded.
        if (sender == e.OriginalSource)
        {
            if (sender is Button button)
            {
                if (button.DataContext is ICommandUiAccessor commandUiAccessor)
                {
                    // Execution goes through the view model accessor, so the button's behaviour
                    // comes from its DataContext and not from a WPF ICommand.
                    commandUiAccessor.RaiseExecute(commandUiAccessor, e);
                }
            }
        }
    }

    private void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            // Empty text needs no selection or caret placement, so focus handling applies only
            // when there is text.
            if (textBox.Text.Length > 0)
            {
                // User is using the mouse for some reason. No need to select all text.
                if (System.Windows.Input.Mouse.LeftButton == MouseButtonState.Pressed || System.Windows.Input.Mouse.RightButton == MouseButtonState.Pressed)
                {
                    return;
                }

                if (textBox.DataContext is TextInput textInput)
                {
                    // Only select if we're dealing with a dialog. No other use case identified at this time.
                    if (textInput.SelectAllOnFocus)
                    {
                        textBox.SelectAll();
                        return;
                    }
                }

                // The assumption is that the user is navigating the dialog using the keyboard.

                // No need to select all, place caret at the end of the text, and conserve the preset user input.
                textBox.CaretIndex = textBox.Text.Length;
            }
        }
    }

    private void TextBox_LostFocus(object sender, RoutedEventArgs e)
    {
        if (sender is TextBox textBox)
        {
            // Send notification that text changed and update the text backing field.
            if (textBox.DataContext is IItemWithValue itemWithValue)
            {
                // The raw text is handed to the view model as a string, so parsing and validation
                // of the committed value happen there.
                itemWithValue.ValueForUiAsString = textBox.Text;
            }
        }
    }

    private void TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        var source = e.OriginalSource as TextBox;

        if (source is not null)
        {
            // Guard against multiple invokes
            if (source.IsKeyboardFocusWithin)
            {
                // Commit manual entry (LostFocus doesn't get fired when the dialog OKs out). For example, when entering a new GUID.
                if (e.Key == Key.Enter || e.Key == Key.Escape)
                {
                    // Attempt to get the user editing to fail the same way as tabbing.
                    source.MoveFocus(new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next));
                    // The key is left unhandled so that Enter or Escape keeps routing after focus
                    // moves, leaving the window's own accept or cancel handling in effect.
                    e.Handled = false;
                }
            }
        }
    }


    private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Account for nested textboxes. For example: A NumericInput contains a TextBox will create this event for both fields if this hasn't been guarded.
        if (sender == e.OriginalSource)
        {
            if (sender is TextBox textBox)
            {
                if (textBox.DataContext is ITextInputUiAccessor textInputUiAccessor)
                {
                    // EditingText follows every keystroke, while the committed value is set only
                    // in TextBox_LostFocus.
                    textInputUiAccessor.EditingText = textBox.Text;
                }
            }
        }

        return;
    }

    private void NumericInputUpDownCommand_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (e.OriginalSource is Autodesk.Weave.Wpf.Controls.NumericInput textBox)
        {
            if (textBox.DataContext is INumericInputUiAccessor numericInputUiAccessor)
            {
                // The command parameter chooses the direction, and a parameter that matches
                // neither action does nothing.
                if (e.Parameter.Equals(NumericInputAction.Increment))
                {
                    numericInputUiAccessor.Increment();
                }
                else if (e.Parameter.Equals(NumericInputAction.Decrement))
                {
                    numericInputUiAccessor.Decrement();
                }
            }
        }

        return;
    }

    private void NumericInputUpDownCommand_CanExecute(object sender, CanExecuteRoutedEventArgs e)
    {
        if (e.OriginalSource is Autodesk.Weave.Wpf.Controls.NumericInput textBox)
        {
            if (textBox.DataContext is INumericInputUiAccessor numericInputUiAccessor)
            {
                if (e.Parameter.Equals(NumericInputAction.Increment))
                {
                    // When the parameter matches neither action, CanExecute keeps its default
                    // value of false, which disables the command.
                    e.CanExecute = numericInputUiAccessor.CanIncrement();
                }
                else if (e.Parameter.Equals(NumericInputAction.Decrement))
                {
                    e.CanExecute = numericInputUiAccessor.CanDecrement();
                }
            }
        }
        return;
    }

    private void Stack_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is Grid grid)
        {
            if (grid.DataContext is Framework.ViewModel.Stack stack)
            {
                // Grid rows and columns are built from the Stack view model once the grid has
                // loaded.
                Helpers.StackHelper.InitializeStack(grid, stack);
            }
        }

        return;
    }

    /// <summary>
    /// The semaphore is created only when the dialog has images, and it caps concurrent decodes at
    /// the processor count.
    /// </summary>
    private readonly SemaphoreSlim ImageSourceSemaphore;
    /// <summary>
    /// Each entry is indexed in step with the dialog's ImageResourceCollection. The array is null
    /// when there are no images, and an entry resolves to null for missing or undecodable data.
    /// </summary>
    internal readonly Task<ImageSource?>[] ImageSourceTasks;
    /// <summary>
    /// Maps ids to loaded elements, including the window itself under the dialog Id, and is used to
    /// resolve label access-key targets.
    /// </summary>
    internal readonly Dictionary<string, FrameworkElement> ElementDict = [];
    /// <summary>
    /// Holds loaded labels whose view model has an id, and is walked in Window_ContentRendered to
    /// assign Label.Target.
    /// </summary>
    internal readonly List<Label> LabelList = [];

    /// <summary>
    /// The single routed command is shared by all numeric inputs, and its parameter carries the
    /// increment or decrement action.
    /// </summary>
    public static readonly RoutedCommand NumericInputUpDownCommand = new();

    private const char _accessKeyMarker = '_';
}
