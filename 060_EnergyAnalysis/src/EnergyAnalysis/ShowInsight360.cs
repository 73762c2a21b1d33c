/*
 * Opens the Insight360 page for a model in an external process, built from the configured
 * Insight360Url; when no model id is known, it opens a fixed help page instead.
 */
using System;
using UserInterfaceUtility.Framework.Processes;

namespace EnergyAnalysis
{
    public class ShowInsight360 : IDisposable
    {
        private const string urlGbsRetirementFaq = @"https://support.example/articles/gbs-retirement-faq.html";
        private Helpers.Config _config;

        public ShowInsight360()
        {
            _config = Helpers.Config.instance;
        }

        public void Dispose()
        {
        }

        public void Show(int? modelId)
        {
            string url = _GetInsight360Url(modelId);
            ProcessUtils.ProcessStart(url, null, true, true);
        }

        private string _GetInsight360Url(int? modelId)
        {
            Helpers.Config config = Helpers.Config.instance;
            // Null and -1 both mean no model; for example, id 42 gives "{Insight360Url}/Model/42".
            if (modelId != null && modelId != -1)
                return string.Format("{0}/Model/{1}", config.Insight360Url, modelId);
            else
                return urlGbsRetirementFaq;
        }
    }
}
