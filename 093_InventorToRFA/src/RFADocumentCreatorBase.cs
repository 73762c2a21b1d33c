/*
 * Provides shared helpers for building a Revit family document: aligning the document's decimal
 * symbol with the current thread culture, creating exported family parameters and then their
 * formulas, and creating connectors followed by the links between them. Each helper logs its
 * progress through Logger and catches the creator-specific exceptions one item at a time, so a
 * single failed parameter, connector or link is logged and the rest are still processed.
 * SetProjectUnits opens and commits its own transaction, while RfaCreator.CreateRFA calls
 * CreateParameters inside a transaction it has already opened.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using ATFRevitGrpcInterface;
using Autodesk.Revit.DB;
using InventorToRFA.Utils;

// ReSharper disable once CheckNamespace
namespace InventorToRFA
{
abstract class RFADocumentCreatorBase
{
    /// <summary>
    /// A culture whose decimal separator is "," gives Comma; any other separator, such as "." or
    /// "٫", gives Dot. The units are rewritten only when this differs from the document's current
    /// symbol.
    /// </summary>
    protected void SetProjectUnits(Document document, IRevitObjectFactory revitObjectFactory)
    {
        NumberFormatInfo numberFormat = Thread.CurrentThread.CurrentCulture.NumberFormat;
        Logger.Log(numberFormat);
        Units units = document.GetUnits();
        DecimalSymbol currentDecimalSymbol = units.DecimalSymbol;

        DecimalSymbol wishedDecimalSymbol = DecimalSymbol.Dot;
        if (numberFormat.NumberDecimalSeparator == ",")
            wishedDecimalSymbol = DecimalSymbol.Comma;


        Logger.Log($"Decimal symbol in doc: '{currentDecimalSymbol}', should be '{wishedDecimalSymbol}'");
        if (wishedDecimalSymbol != currentDecimalSymbol)
        {
            UnitSystem unitSystem = UnitSystem.Metric;
            if (document.DisplayUnitSystem == Autodesk.Revit.DB.DisplayUnit.IMPERIAL)
                unitSystem = UnitSystem.Imperial;

            // The new Units starts from the defaults for the chosen unit system, and only the
            // digit grouping amount and symbol are copied from the old units, so any other format
            // settings the document had are not carried over.
            Units newUnits = new Units(unitSystem);
            newUnits.DecimalSymbol = wishedDecimalSymbol;
            newUnits.DigitGroupingAmount = units.DigitGroupingAmount;

            newUnits.DigitGroupingSymbol = units.DigitGroupingSymbol;

            // The transaction is opened on the factory's document while SetUnits is called on the
            // document argument, so both must refer to the same document; RfaCreator builds both
            // from m_familyDocument.
            using (RevitTransaction transaction = new RevitTransaction(revitObjectFactory.Document, "Set Units"))
            {
                Logger.Log($"Setting units {unitSystem} (Decimal {newUnits.DecimalSymbol}, Grouping {newUnits.DigitGroupingAmount}, {newUnits.DigitGroupingSymbol})");
                document.SetUnits(newUnits);
                transaction.Commit();
            }
        }
    }

    /// <summary>
    /// The sequence is enumerated twice, so it must be re-enumerable. Formulas are set in a second
    /// pass, after every exported parameter has been created, so a formula can refer to a parameter
    /// that comes later in the list.
    /// </summary>
    protected void CreateParameters(FamilyManager familyMgr,
        IFamilyParameterCreator familyParameterCreator, IEnumerable<Parameter> parameters)
    {
        foreach (Parameter parameter in parameters)
        {
            if (!parameter.NeedExportToRevit) continue;

            try
            {
                familyParameterCreator.Create(parameter, familyMgr);
                Logger.Log("Created parameter " + parameter.Name);
            }
            catch (FamilyParameterCreatorException e)
            {
                // The exception is logged and the loop moves on, so the remaining parameters are
                // still created.
                Logger.Log("Parameter " + parameter.Name + " is not created");
                Logger.Log(e);
            }
        }

        // set formula
        foreach (Parameter parameter in parameters)
        {
            // This pass visits every parameter, including those that were skipped or failed above.
            FamilyParameterCreator.SetParameterFormula(familyMgr, parameter);
        }
    }

    /// <summary>
    /// Null connector or link collections are skipped. Links are created after all connectors so
    /// that a link can refer to connectors from anywhere in the list.
    /// </summary>
    protected void CreateConnectors(IConnectorCreator connectorCreator, IEnumerable<BIMConnector> connectors,
        IConnectorLinkCreator connectorLinkCreator, IEnumerable<BIMConnectorLink> connectorLinks)
    {
        // create connectors
        if (connectors != null)
        {
            foreach (BIMConnector connector in connectors)
            {
                try
                {
                    Logger.Log($"Creating BIM Connector {connector.Id}: {connector.DefinitionType}");
                    // The indent is added after the header line, so output from the creator is
                    // nested under it; the finally block takes it back even when an exception
                    // escapes, which keeps the indent balanced.
                    Logger.AddIndent(2);
                    connectorCreator.Create(connector);
                }
                catch (ConnectorCreatorException)
                {
                    Logger.Log($"FAILED Creating BIM Connector: {connector.DefinitionType}");
                }
                finally
                {
                    Logger.AddIndent(-2);
                }
            }
        }

        // create connector links
        if (connectorLinks != null)
        {
            foreach (BIMConnectorLink connectorLink in connectorLinks)
            {
                try
                {
                    Logger.Log($"Creating BIM Connector Link between: {connectorLink.connectorId1} and {connectorLink.connectorId2}");

                    Logger.AddIndent(2);
                    connectorLinkCreator.Create(connectorLink);
                }
                catch (ConnectorLinkConnectorMissingCreatorException)
                {
                    Logger.Log($"FAILED Creating BIM Connector Link between: {connectorLink.connectorId1} and {connectorLink.connectorId2}");
                }
                catch (ConnectorLinkCreatorException)
                {
                    Logger.Log($"FAILED Creating BIM Connector Link between: {connectorLink.connectorId1} and {connectorLink.connectorId2}");
                }
                finally
                {
                    Logger.AddIndent(-2);
                }
            }
        }
    }
}
}
