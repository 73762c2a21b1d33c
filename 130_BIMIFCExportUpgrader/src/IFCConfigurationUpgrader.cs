/*
 * Turns a document's saved IFC export configurations into IFC parameter templates, unless a
 * completion flag in extensible storage or existing templates or user-defined property sets are
 * found. UpgradeIFCConfigurations first reads every saved, non-built-in configuration and imports
 * the user-defined property set file it names. It then creates one template per configuration with
 * its export flags, extra property sets and schedules, and points the configuration's
 * PropertyMapping at it. Property sets found in several files are reported to the journal before
 * the maps are written back.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Revit.IFC.Export.Utility;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using BIM.IFC.Export.Upgrader.Properties;

namespace BIM.IFC.Export.Upgrader
{
   public static class IFCConfigurationUpgrader
   {
      /// <summary>
      /// Perform upgrade of IFC configurations if not already done for this document
      /// </summary>
      public static void PerformUpgradeIfNeeded(Document document)
      {
         // A true completion flag on any DataStorage element ends the upgrade before anything is
         // read or created.
         if (IsIFCConfigurationUpgradeCompleted(document))
         {
            return;
         }

         var templateList = IFCParameterTemplate.ListNames(document);
         var propertySetList = IFCUserDefinedPropertySet.ListPropertySetNames(document);
         // A document that already holds any parameter template or user-defined property set is
         // skipped; a null list from either call counts as empty.
         if ((templateList != null && templateList.Count > 0) || (propertySetList != null && propertySetList.Count > 0))
         {
            return;
         }

         // Upgrade all configurations
         var (upgradedConfigurationMap, configurationMap) = UpgradeIFCConfigurations(document);

         // Write upgraded configurations to document
         upgradedConfigurationMap.WriteSavedConfigurations(configurationMap, false);
      }

      /// <summary>
      /// Schema.Lookup finds this schema only if it is registered in the current session; otherwise
      /// the upgrade is treated as not done.
      /// </summary>
      private static readonly Guid s_ifcUpgradeSchemaId = new Guid("E8B5C2D1-4F3A-4E2B-9876-1234567890AB");
      /// <summary>
      /// Must match the Boolean field name in the schema definition, or Get fails.
      /// </summary>
      private const string s_upgradeCompletedField = "IFCConfigUpgradeCompleted";

      private static bool IsIFCConfigurationUpgradeCompleted(Document document)
      {
         var upgradeSchema = Schema.Lookup(s_ifcUpgradeSchemaId);
         if (upgradeSchema == null)
         {
            return false;
         }

         var collector = new FilteredElementCollector(document);
         // Elements whose entity for the schema is missing or invalid are filtered out, so Get
         // below only sees valid entities.
         var dsList = collector.OfClass(typeof(DataStorage))
                               .Cast<DataStorage>()
                               .Where(ds => ds.GetEntity(upgradeSchema) != null && ds.GetEntity(upgradeSchema).IsValid());

         foreach (var ds in dsList)
         {
            var upgradeEntity = ds.GetEntity(upgradeSchema);
            var completedField = upgradeEntity.Get<bool>(s_upgradeCompletedField);
            if (completedField == true)
               return true;
         }

         return false;
      }

      /// <summary>
      /// Holds one configuration's export flags and imported property set names from the first
      /// pass, so templates can be built once every name is known.
      /// </summary>
      private class ConfigurationUpgradeData
      {
         public IFCExportConfiguration Configuration { get; set; }
         public bool ExportIFCCommonPropertySets { get; set; }
         public bool ExportInternalRevitPropertySets { get; set; }
         public bool ExportBaseQuantities { get; set; }
         public bool ExportMaterialPsets { get; set; }
         public bool ExportSchedulesAsPsets { get; set; }
         public bool ExportSpecificSchedules { get; set; }
         public bool ExportUserDefinedPsets { get; set; }
         public List<string> UserDefinedPsetNames { get; set; }
      }

      /// <summary>
      /// Returns the loaded map, whose configurations get their PropertyMapping changed here,
      /// followed by the second map built from it before any change. Two passes are needed because
      /// each template uses the set of property set names gathered across all configurations.
      /// </summary>
      private static (IFCExportConfigurationsMap filteredAndUpgradedConfigurationsMap,
                     IFCExportConfigurationsMap upgradedConfigurationsMap) UpgradeIFCConfigurations(Document document)
      {
         var configurations = new IFCExportConfigurationsMap(document);
         configurations.AddSavedConfigurations(null);
         var upgradedConfigurations = new IFCExportConfigurationsMap(configurations);
         var upgradeDataList = new List<ConfigurationUpgradeData>();
         var allUserDefinedPsetNames = new HashSet<string>();
         var propertySetToFiles = new Dictionary<string, List<string>>(); // Track which files contain each property set

         foreach (var config in configurations.Values)
         {
            // Built-in, in-session and null configurations get no template.
            if (config == null || config.IsBuiltIn || config.IsInSession)
               continue;

            // ExportSpecificSchedules is nullable on the configuration; null is treated as false.
            var upgradeData = new ConfigurationUpgradeData
            {
               Configuration = config,
               ExportIFCCommonPropertySets = config.ExportIFCCommonPropertySets,
               ExportInternalRevitPropertySets = config.ExportInternalRevitPropertySets,
               ExportBaseQuantities = config.ExportBaseQuantities,
               ExportMaterialPsets = config.ExportMaterialPsets,
               ExportSchedulesAsPsets = config.ExportSchedulesAsPsets,
               ExportSpecificSchedules = config.ExportSpecificSchedules ?? false,
               ExportUserDefinedPsets = config.ExportUserDefinedPsets
            };

            // Read nested properties from files and track them
            upgradeData.UserDefinedPsetNames = ImportUserDefinedPropertySets(document, config.ExportUserDefinedPsetsFileName, config.ExportUserDefinedPsets);
            // Blank names are dropped; a name is tracked for conflicts only when the configuration
            // names a file, and each path is stored once per name even if several configurations
            // share it.
            foreach (var psetName in upgradeData.UserDefinedPsetNames)
            {
               if (!string.IsNullOrWhiteSpace(psetName))
               {
                  allUserDefinedPsetNames.Add(psetName);

                  // Track which configuration file this property set comes from
                  if (!string.IsNullOrWhiteSpace(config.ExportUserDefinedPsetsFileName))
                  {
                     if (!propertySetToFiles.ContainsKey(psetName))
                     {
                        propertySetToFiles[psetName] = new List<string>();
                     }
                     if (!propertySetToFiles[psetName].Contains(config.ExportUserDefinedPsetsFileName))
                     {
                        propertySetToFiles[psetName].Add(config.ExportUserDefinedPsetsFileName);
                     }
                  }
               }
            }

            upgradeDataList.Add(upgradeData);
         }

         // Collect schedule names once for all configurations
         var nonSpecificScheduleNames = CollectNonSpecificScheduleNames(document);
         // A null list makes the comparison false, the same as an empty one.
         bool hasNonSpecificSchedules = nonSpecificScheduleNames?.Count > 0;

         // Build all templates and update configurations
         foreach (var upgradeData in upgradeDataList)
         { 
            // Validate template name before creating
            if (!IFCParameterTemplate.IsValidName(document, upgradeData?.Configuration?.Name ?? ""))
            {
               // A null configuration or name is validated as an empty string; on an invalid name
               // the configuration keeps its old PropertyMapping.
               document.Application.WriteJournalComment("IFC Upgrade: Skipping configuration - invalid template name", true);
               continue;
            }

            // Create the template first
            var template = IFCParameterTemplate.Create(document, upgradeData.Configuration.Name);

            // If Create returns null the configuration is left unchanged.
            if (template != null)
            {
               // Set all properties on the template
               template.ExportIFCCommonPropertySets = upgradeData.ExportIFCCommonPropertySets;
               template.ExportRevitElementParameters = upgradeData.ExportInternalRevitPropertySets;
               template.ExportIFCBaseQuantities = upgradeData.ExportBaseQuantities;
               template.ExportRevitMaterialParameters = upgradeData.ExportMaterialPsets;
               template.ExportRevitSchedules = upgradeData.ExportSchedulesAsPsets;
               template.ExportUserDefinedPropertySets = upgradeData.ExportUserDefinedPsets;

               // Add collected property sets to this template
               foreach (var psetName in allUserDefinedPsetNames)
               {
                  if (!string.IsNullOrWhiteSpace(psetName))
                  {
                     // Only add property sets that this configuration doesn't have
                     if (upgradeData.UserDefinedPsetNames?.Contains(psetName) == false)
                     {
                        // Example: configuration A imported {Walls} and B imported {Doors}; A's
                        // template gets Doors and B's gets Walls.
                        template.AddPropertySet(PropertySetupType.UserDefined, false, psetName);
                     }
                  }
               }

               // If ExportSpecificSchedules is true, add non-specific schedules to the property sets list
               if (upgradeData.ExportSchedulesAsPsets && upgradeData.ExportSpecificSchedules && hasNonSpecificSchedules)
               {
                  // Added only when schedules-as-psets and specific schedules are both on and the
                  // document has schedules outside the PSET/IFC/COMMON pattern.
                  foreach (var scheduleName in nonSpecificScheduleNames)
                  {
                     if (!string.IsNullOrWhiteSpace(scheduleName))
                     {
                        template.AddPropertySet(PropertySetupType.Schedule, false, scheduleName);
                     }
                  }
               }

               // Update the upgraded configuration to reference the template
               if (!string.IsNullOrWhiteSpace(template.Name))
               {
                  // A template with a blank name leaves PropertyMapping as it was.
                  upgradeData.Configuration.PropertyMapping = template.Name;
               }
            }
         }

         // Log warnings for property sets that come from multiple files
         CheckAndLogPropertySetConflicts(document, propertySetToFiles);

         return (configurations, upgradedConfigurations);
      }

      /// <summary>
      /// Collect schedule names that don't match property set patterns (PSET|IFC|COMMON)
      /// </summary>
      private static List<string> CollectNonSpecificScheduleNames(Document document)
      {
         var collectedSchedules = ExporterUtil.CollectSchedules(document);
         if (collectedSchedules == null || collectedSchedules.Count == 0)
            return new List<string>();

         // A match anywhere in the name, ignoring case, excludes a schedule: "Door Pset Data" is
         // dropped, "Room Finishes" kept. Blank names are excluded, and no schedules gives an
         // empty list rather than null.
         var specificPattern = "PSET|IFC|COMMON";
         return collectedSchedules
            .Where(schedule => !string.IsNullOrWhiteSpace(schedule.Name) && 
                              !Regex.IsMatch(schedule.Name, specificPattern, RegexOptions.IgnoreCase))
            .Select(schedule => schedule.Name)
            .ToList();
      }

      /// <summary>
      /// Import user-defined property sets from a file and return their names
      /// </summary>
      private static List<string> ImportUserDefinedPropertySets(Document document, string fileName, bool exportUserDefinedPsets)
      {
         // An empty list, not null, is returned when user-defined export is off, the file name is
         // blank, the file is missing, or the import fails or returns null.
         if (!exportUserDefinedPsets || string.IsNullOrWhiteSpace(fileName) || !File.Exists(fileName))
         {
            return new List<string>();
         }

         var propertySets = IFCUserDefinedPropertySet.ImportFromFile(document, fileName, out bool importSuccess);
         if (propertySets == null || !importSuccess)
         {
            return new List<string>();
         }

         var propertySetNames = new List<string>();
         foreach (var propertySet in propertySets)
         {
            // Names keep import order, and duplicates within one file are kept.
            propertySetNames.Add(propertySet.Name);
         }
         return propertySetNames;
      }

      /// <summary>
      /// Check for property sets that come from multiple files and log warnings
      /// </summary>
      private static void CheckAndLogPropertySetConflicts(Document document, Dictionary<string, List<string>> propertySetToFiles)
      {
         // This query is lazy: it is enumerated once for the first ten entries and again to count
         // them all.
         var conflictingPropertySets = propertySetToFiles.Where(kvp => kvp.Value.Count > 1);
         string warningMessage = string.Empty;
         foreach (var conflict in conflictingPropertySets.Take(10))
         {
            var propertySetName = conflict.Key;
            var filesList = conflict.Value ?? new List<string>();
            // Full paths are reduced to file names, with blank ones removed, before being joined
            // with commas.
            var fileNames = filesList
                .Where(path => !string.IsNullOrWhiteSpace(path))
                .Select(Path.GetFileName)
                .Where(name => !string.IsNullOrWhiteSpace(name))
                .ToList();

            warningMessage += $"'{propertySetName}' {Properties.Resources.IFCWarningFoundInFiles} {string.Join(", ", fileNames)}\n";
         }



         // With no conflicts the message stays empty and nothing is written to the journal.
         if (string.IsNullOrWhiteSpace(warningMessage))
            return;

         // Counts every conflict starting from minus ten: 13 conflicts end at 3, which is
         // reported, while ten or fewer add nothing.
         var moreConflicts = -10;    // Skip the 10 shown
         foreach (var conflict in conflictingPropertySets)
         {
            ++moreConflicts;
         }
         if (moreConflicts > 0)
         {
            warningMessage += string.Format(Properties.Resources.IFCUpgraderWarningMoreConflicts, moreConflicts);
         }
         document.Application.WriteJournalComment(Properties.Resources.IFCUserDefinedPSetConflict, false);
         document.Application.WriteJournalComment(warningMessage, false);
      }
   }
}
