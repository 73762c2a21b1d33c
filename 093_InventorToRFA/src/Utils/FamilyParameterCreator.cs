/*
 * Creates Revit family parameters from the program's Parameter objects and fills in their values
 * or formulas. Create maps the parameter's units to a Revit spec type, makes the family parameter
 * through the object factory, registers it with the element manager under the parameter's id, then
 * writes its value through the FamilyManager. SetParameterFormula works separately and finds the
 * parameter by name, so it only takes effect after a parameter of that name exists, for example
 * one made by Create.
 */
using Autodesk.Revit.DB;
using System;

namespace InventorToRFA.Utils
{
    /// <summary>
    /// IFamilyParameterCreator interface.
    /// </summary>
    internal class FamilyParameterCreator : IFamilyParameterCreator
    {
        public FamilyParameterCreator(IRevitObjectFactory revitObjectFactory, IRevitElementManager revitElementManager)
        {
            _revitObjectFactory = revitObjectFactory;
            _revitElementManager = revitElementManager;
        }

        /// <summary>
        /// A Revit failure while creating or registering is rethrown as
        /// FamilyParameterCreatorException with a not-supported warning code. A failure while
        /// setting the value is swallowed, so the returned parameter may be left without its value.
        /// A duplicate param.Id makes the manager's Dictionary.Add throw ArgumentException, which
        /// is not wrapped here.
        /// </summary>
        public Autodesk.Revit.DB.FamilyParameter Create(Parameter param, FamilyManager familyMgr)
        {
            ForgeTypeId paramType = GetRevitParameterType(param.Units);
            Autodesk.Revit.DB.FamilyParameter familyParam;
            try
            {
                familyParam = _revitObjectFactory.NewFamilyParameter(param.Name, GroupTypeId.Geometry, paramType, false);
                _revitElementManager.RegisterFamilyParameter(param.Id, familyParam);
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException aex)
            {
                throw new FamilyParameterCreatorException("FamilyParameterCreator.Create", aex,
                  ErrorDefinitions.ErrorCode.WarningCreatorParamTypeNotSupported);
            }

            // Set parameter value..
            try
            {

                string valueString;
                switch( param.Units )
                {
                    case Parameter.UnitsType.Text:
                        familyMgr.Set(familyParam, param.TextValue);
                        break;

                    case Parameter.UnitsType.Boolean:
                        // Yes/no parameters take an integer, so true is written as 1 and false as
                        // 0.
                        familyMgr.Set(familyParam, param.BooleanValue? 1:0);
                        break;

                    default:
                        // The invariant culture keeps the decimal separator a period in every
                        // locale, and the unit symbol for the units type is appended after a
                        // space. For example, a length of 2.5 becomes "2.5 " followed by that
                        // symbol, and SetValueString parses the whole string.
                        valueString = param.NumericalValue.ToString(System.Globalization.CultureInfo.InvariantCulture) + " " + RevitUnitsUtils.RevitSymbolForRevitStandardUnits(param.Units);
                        familyMgr.SetValueString(familyParam, valueString);
                        break;
                }
            }
            catch (Autodesk.Revit.Exceptions.ApplicationException)
            {
            }
            return familyParam;
        }
        /// <summary>
        /// Does nothing when the parameter has no formula expression or when no family parameter
        /// has its name. A formula that Revit rejects is logged and not rethrown, so one bad
        /// formula does not stop the caller.
        /// </summary>
        public static void SetParameterFormula(FamilyManager familyMgr, Parameter param)
        {
            if (param.IsFormulaExpression)
            {
                Autodesk.Revit.DB.FamilyParameter familyParam = familyMgr.get_Parameter(param.Name);
                if (null == familyParam)
                {
                    return;
                }

                try
                {
                    familyMgr.SetFormula(familyParam, param.Expression);
                    Logger.Log($"Set formula of {param.Name} to '{param.Expression}'");
                }
                catch (Autodesk.Revit.Exceptions.ApplicationException aex)
                {
                    Logger.Log(aex);
                    Logger.Log($"Failed to set formula of {param.Name} to '{param.Expression}'");
                }
            }
        }

        /// <summary>
        /// Units not listed fall through to Number, the same spec as Unitless. Some units map to
        /// differently named specs, for example Pressure to Stress and Time to Period.
        /// </summary>
        public static ForgeTypeId GetRevitParameterType(Parameter.UnitsType eUnitsType)
        {
            switch (eUnitsType)
            {
                case Parameter.UnitsType.Text:
                    return SpecTypeId.String.Text;
                case Parameter.UnitsType.Boolean:
                    return SpecTypeId.Boolean.YesNo;
                case Parameter.UnitsType.Unitless:
                    return SpecTypeId.Number;
                case Parameter.UnitsType.Length:
                    return SpecTypeId.Length;
                case Parameter.UnitsType.Angle:
                    return SpecTypeId.Angle;
                case Parameter.UnitsType.Area:
                    return SpecTypeId.Area;
                case Parameter.UnitsType.Volume:
                    return SpecTypeId.Volume;
                case Parameter.UnitsType.Density:
                    return SpecTypeId.MassDensity;
                case Parameter.UnitsType.Mass:
                    return SpecTypeId.Mass;
                case Parameter.UnitsType.Time:
                    return SpecTypeId.Period;
                case Parameter.UnitsType.Temperature:
                    return SpecTypeId.HvacTemperature;
                case Parameter.UnitsType.Velocity:
                    return SpecTypeId.HvacVelocity;
                case Parameter.UnitsType.Force:
                    return SpecTypeId.Force;
                case Parameter.UnitsType.Pressure:
                    return SpecTypeId.Stress;
                case Parameter.UnitsType.Power:
                    return SpecTypeId.HvacPower;
                case Parameter.UnitsType.Work:
                    return SpecTypeId.HvacEnergy;
                case Parameter.UnitsType.Current:
                    return SpecTypeId.Current;
                case Parameter.UnitsType.ElectricalPotential:
                    return SpecTypeId.ElectricalPotential;
                case Parameter.UnitsType.Frequency:
                    return SpecTypeId.ElectricalFrequency;
                default:
                    return SpecTypeId.Number;                   
            }
        }
        #region Private member variables
        /// <summary>
        /// Set once in the constructor: the factory makes each parameter and the manager records it
        /// by id.
        /// </summary>
        IRevitObjectFactory _revitObjectFactory = null;
        IRevitElementManager _revitElementManager = null;
        #endregion
    }
}
