using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using UserInterfaceUtility.Framework.Processes;
using UserInterfaceUtility.Framework.Debugging;
namespace UserInterfaceUtility.Framework.Auth
{
    public class NotASubscriberInfo
    {
        /// <summary>
        /// Sets if the help link needs to redirect to contextual help or is a link to externaly webpage.
        /// </summary>
        public bool IsContextualHelp { get; set; }

        /// <summary>
        /// Window title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// App specific unsupported subscription content.
        /// </summary>
        public string SubscriptionContent { get; set; }

        /// <summary>
        /// App specific unsupported subscription message
        /// </summary>
        public string SubscriptionMessage { get; set; }

        /// <summary>
        /// Help link that can either be contexual help string or URL depending on the "IsContextualHelp" propety
        /// </summary>
        public string HelpLink { get; set; }

        /// <summary>
        /// App specific Help text.
        /// </summary>
        public string HelpText { get; set; }

        /// <summary>
        /// NotASubscriberInfo constructor
        /// </summary>
        public NotASubscriberInfo()
        {
            // Defaults to a web link, so HelpLink must then be an absolute URI or the window
            // constructor throws.
            IsContextualHelp = false;
        }
    }

    /// <summary>
    /// Interaction logic for NotASubscriberWindow.xaml
    /// </summary>
    public partial class NotASubscriberWindow : Window
    {
        public string HelpLink { get; set; }

        public NotASubscriberWindow(nint parentHandler, NotASubscriberInfo noSubscriptionInfo)
        {
            this.Name = "NotASubscriberWindow";
            var helper = new WindowInteropHelper(this);
            helper.Owner = parentHandler;
            InitializeComponent();
            this.Title = noSubscriptionInfo.Title;
            TextContent.Text = noSubscriptionInfo.SubscriptionContent;
            TextMessage.Text = noSubscriptionInfo.SubscriptionMessage;
            HelpHyperLinkText.Text = noSubscriptionInfo.HelpText;

            // Exactly one handler is attached: a context id opens the host's help, otherwise the
            // link opens as a web address.
            if (noSubscriptionInfo.IsContextualHelp)
            {
                HelpLink = noSubscriptionInfo.HelpLink;
                HelpHyperLink.Click += OnHelpHyperLink;
            }
            else
            {
                // Throws UriFormatException if HelpLink is null or not a valid URI.
                HelpHyperLink.NavigateUri = new Uri(noSubscriptionInfo.HelpLink);
                HelpHyperLink.RequestNavigate += HelpHyperLink_RequestNavigate;
            }
        }

        private void HelpHyperLink_RequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
        {
            // Hyperlinks in a plain window do not navigate by themselves, so the address is opened
            // through a separate process.
            ProcessUtils.ProcessStart(e.Uri.ToString(), null, true, true);
        }

        private void OnHelpHyperLink(object sender, RoutedEventArgs e)
        {
            // An empty context id launches nothing.
            if (string.IsNullOrEmpty(HelpLink))
                return;

            Autodesk.Revit.UI.ContextualHelp contextualHelp = new Autodesk.Revit.UI.ContextualHelp(Autodesk.Revit.UI.ContextualHelpType.ContextId, HelpLink);
            contextualHelp.Launch();
        }
    }
}
