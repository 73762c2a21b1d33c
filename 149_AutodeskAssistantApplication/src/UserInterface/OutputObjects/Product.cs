/*
 * Describes a product record for System.Text.Json, mapping each PascalCase property to a
 * snake_case JSON name through attributes, with a nested list of components.
 */
using System.Text.Json.Serialization;

namespace Autodesk.Assistant.Application.UserInterface.OutputObjects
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

		/// <summary>
		/// Stays null when the JSON has no product_components entry, since nothing here initializes
		/// the list.
		/// </summary>
		[JsonPropertyName("product_components")]
		public List<Component> ProductComponents { get; set; }

		/// <summary>
		/// Component properties have no JsonPropertyName attribute, so they use their own
		/// PascalCase names unless the serializer options set a naming policy.
		/// </summary>
		public class Component
		{
			public string Name { get; set; }
			public string Version { get; set; }
			public string Id { get; set; }

		}
	}

}
