using System.Resources;

namespace CommonAdditionalUI.Properties
{
   /// <summary>
   /// The add-in's texts, read from its embedded resource table.
   /// </summary>
   internal static class Resources
   {
      private static readonly ResourceManager s_resourceManager = new ResourceManager("CommonAdditionalUI.Properties.Resources", typeof(Resources).Assembly);

      internal static string String_Profile_Skip => s_resourceManager.GetString(nameof(String_Profile_Skip));
   }
}
