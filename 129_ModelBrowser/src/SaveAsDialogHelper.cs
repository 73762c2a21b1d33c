using System;
using System.Collections.Generic;
using System.Windows;
using ModelBrowser.UI;

namespace ModelBrowser
{
    /// <summary>
    /// The save-as page's OK and Cancel: OK keeps the chosen place on the dialog, closes it and
    /// queues the save to the cloud.
    /// </summary>
    public static class SaveAsDialogHelper
    {
        public static SaveAsCloudModelWindow GetSaveAsCloudModelWindow(FrameworkElement browser)
        {
            return browser == null ? null : Window.GetWindow(browser) as SaveAsCloudModelWindow;
        }

        public static void OnOK(FrameworkElement browser, IDictionary<string, string> values)
        {
            object[] parameters = ToSaveParameters(values);
            var window = GetSaveAsCloudModelWindow(browser);
            if (window != null)
            {
                window.AccountId = Get(values, "accountId");
                window.ProjectId = Get(values, "projectId");
                window.ProjectName = Get(values, "projectName");
                window.FolderId = Get(values, "folderId");
                window.ModelName = Get(values, "modelName");
                window.Region = Get(values, "region");
                window.DialogResult = true;
                window.Close();
            }
            ModelBrowserApplication.EventMgr?.Raise(ExternalEventTaskType.SaveProjectToA360, parameters);
        }

        public static void OnCancel(FrameworkElement browser)
        {
            var window = GetSaveAsCloudModelWindow(browser);
            if (window != null)
            {
                window.DialogResult = false;
                window.Close();
            }
        }

        /// <summary>
        /// The page's values as the save event's parameters: account and project GUIDs, folder id,
        /// model name and region. A missing or malformed GUID or an empty name throws.
        /// </summary>
        internal static object[] ToSaveParameters(IDictionary<string, string> values)
        {
            Guid accountId = Guid.Parse(Get(values, "accountId") ?? throw new ArgumentException("accountId"));
            Guid projectId = Guid.Parse(Get(values, "projectId") ?? throw new ArgumentException("projectId"));
            string modelName = Get(values, "modelName");
            if (string.IsNullOrWhiteSpace(modelName))
                throw new ArgumentException("The model name is empty.", "modelName");
            return new object[] { accountId, projectId, Get(values, "folderId"), modelName, Get(values, "region") };
        }

        private static string Get(IDictionary<string, string> values, string key)
        {
            return values != null && values.TryGetValue(key, out string value) ? value : null;
        }
    }
}
