/*
 * Fetches and caches a micro app's oui.json metadata. The constructor blocks on an HTTP GET of the
 * base address plus "/oui.json", limited to 10 seconds by a shared HttpClient, parses the result
 * with OuiMetadata.JsonOptions and stores it in a static cache keyed by base address; Get reads
 * that cache. Failed requests, timeouts, empty bodies and bad JSON are logged and not cached, so a
 * later instance with the same address tries again.
 */
using System.Net.Http;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using System.Text.Json;
using System;
using Autodesk.Revit.ApplicationServices;
#nullable disable

namespace Autodesk.Revit.WebUI.Oui.OuiMetadata
{
    public sealed class FormaMicroAppMetadata
    {
        private readonly string address;
        private static readonly ConcurrentDictionary<string, OuiMetadata> metadataCache = new ConcurrentDictionary<string, OuiMetadata>();
        private static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        public FormaMicroAppMetadata(string metadataAddressBase)
        {
            this.address = metadataAddressBase;
            LoadMetadata();
        }

        public OuiMetadata Get()
        {
            // A null or uncached address returns a new default OuiMetadata on each call, whose
            // update policy is Reload every 180 minutes.
            if (address == null || !metadataCache.TryGetValue(address, out var value))
                return new OuiMetadata();

            return value;
        }

        private void LoadMetadata()
        {
            if (address == null)
                return;

            // Two instances created at once for an uncached address may both fetch; the last
            // AddOrUpdate wins.
            if (metadataCache.ContainsKey(address))
                return;

            string str = string.Empty;
            try
            {
                // A base of .../app requests .../app/oui.json; HttpClient reports its 10-second
                // timeout as TaskCanceledException.
                str = http.GetStringAsync(address + "/oui.json").GetAwaiter().GetResult();
            }
            catch (HttpRequestException)
            {
                Application.PostInHouseDbgWarn($"Could not load the metadata for {address}, request exception", "Jordan Smith", "02/03/2026");
                return;
            }
            catch (TaskCanceledException)
            {
                Application.PostInHouseDbgWarn($"Could not load the metadata for {address}, timeout exception", "Jordan Smith", "02/03/2026");
                return;
            }

            if (str == null || str.Length == 0)
            {
               Application.PostInHouseDbgWarn($"Unable to read json data for {address}", "Jordan Smith", "02/03/2026");
                return;
            }

            OuiMetadata value;
            try
            {
                value = JsonSerializer.Deserialize<OuiMetadata>(str, OuiMetadata.JsonOptions);
            }
            catch (JsonException)
            {
                Application.PostInHouseDbgWarn($"Unable to translate json data for {address}", "Jordan Smith", "02/03/2026");
                return;
            }

            // A JSON body of null deserializes to null and is not cached.
            if (value == null)
                return;

            metadataCache.AddOrUpdate(address, value, (_,_) => value);
        }
    }
}
