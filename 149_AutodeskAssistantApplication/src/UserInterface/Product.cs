/*
 * Product is the productinfo payload. When serialized with System.Text.Json, the JsonPropertyName
 * attributes give snake_case keys, so ProductName is written as product_name. The nested Component
 * type has no such attributes, so without a configured naming policy its properties keep the names
 * Name, Version and Id.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Autodesk.Assistant.Application.UserInterface
{
    public class Product
    {
        [JsonPropertyName("product_name")]
        public string ProductName { get; set; }

        [JsonPropertyName("product_id_provider")]
        public string ProductIdProvider { get; set; }

        [JsonPropertyName("product_id")]
        public string ProductId { get; set; }

        [JsonPropertyName("product_line_name")]
        public string ProductLineName { get; set; }

        [JsonPropertyName("product_release_id")]
        public string ProductReleaseId { get; set; }

        [JsonPropertyName("product_master_id")]
        public string ProductMasterId { get; set; }

        [JsonPropertyName("product_build_id")]
        public string ProductBuildId { get; set; }

        [JsonPropertyName("product_key")]
        public string ProductKey { get; set; }

        [JsonPropertyName("product_suite_name")]
        public string ProductSuiteName { get; set; }

        [JsonPropertyName("product_build_tag")]
        public string ProductBuildTag { get; set; }

        [JsonPropertyName("product_locale")]
        public string ProductLocale { get; set; }

        [JsonPropertyName("product_platform")]
        public string ProductPlatform { get; set; }

        [JsonPropertyName("product_components")]
        public List<Component> ProductComponents { get; set; }

        /// <summary>
        /// One component entry. It is not filled by the product info handler, so ProductComponents
        /// stays null there.
        /// </summary>
        public class Component
        {
            public string Name { get; set; }
            public string Version { get; set; }
            public string Id { get; set; }
        }
    }

}
