using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using Newtonsoft.Json;

namespace ModelBrowser
{
    /// <summary>
    /// Runs host work for the pages and answers through their JavaScript callbacks.
    /// </summary>
    public static class PromiseHelper
    {
        /// <summary>
        /// The work's result goes to onSuccess; an exception's message goes to onFailure.
        /// </summary>
        public static Task Promisify(IJavaScriptCallback onSuccess, IJavaScriptCallback onFailure, Func<Task<string>> work)
        {
            return Task.Run(async () =>
            {
                string result;
                try
                {
                    result = await work().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    Call(onFailure, e.Message);
                    return;
                }
                Call(onSuccess, result);
            });
        }

        /// <summary>
        /// Once every task ends, onSuccess gets a JSON array of their results in the tasks' order;
        /// a failed task gives null in its place.
        /// </summary>
        public static Task Promisify(IList<Task<string>> tasks, IJavaScriptCallback onSuccess)
        {
            return Task.Run(async () =>
            {
                try
                {
                    await Task.WhenAll(tasks).ConfigureAwait(false);
                }
                catch (Exception)
                {
                    // Each task's own state is read below.
                }
                var results = tasks.Select(t => t.Status == TaskStatus.RanToCompletion ? t.Result : null).ToList();
                Call(onSuccess, JsonConvert.SerializeObject(results));
            });
        }

        private static void Call(IJavaScriptCallback callback, string value)
        {
            if (callback == null || !callback.CanExecute)
                return;
            using (callback)
                callback.ExecuteAsync(value);
        }
    }
}
