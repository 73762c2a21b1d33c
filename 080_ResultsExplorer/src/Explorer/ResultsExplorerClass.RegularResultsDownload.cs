using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using ResultsExplorer.Avf;
using ResultsExplorer.Sdx;
using ResultsExplorer.Dialog;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
	/// <summary>
	/// Runs when the download of package packageName completes. idLoadCase selects the single load
	/// case to read, idPhysical selects the result kind, and physicalName is the measurement name
	/// used by the named bar and surface graph queries. Nothing is returned; the results go to
	/// RevitDocument-based lookups, Project_Header and the visualizer store.
	/// </summary>
	protected virtual void Downloader_OnCompleting_ResultRegular(DialogProgressCallbackManager.Callback progressCallback, Guid packageName, Autodesk.Revit.DB.ElementId idLoadCase = null, int idPhysical = 0, string physicalName = null)
	{
		// Any section that finds data sets this to true. At the end it decides whether output is
		// stored or the no-results message is raised.
		bool isResultsIdNullOrEmpty = false;
		SdxPhysical output = SdxPhysical.Create();

		// try to get the results from the local cache
		RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
		// This is null when the package is not in the local cache. In that case the descriptor
		// below is the only source from which the package can be built.
		ResultsPackage resultsPackage = remoteResultsAccess.GetResultsPackage(packageName);

		// we can get "blank" results only from the remote server
		ResultsPackageDescriptor resultPackageDescriptor = remoteResultsAccess.GetResultsPackageDescriptor(packageName);

        // now we have list of measurements and results types
        IList<MeasurementDescription> listMeasurements = null;
        ResultsPackageTypes listResultTypes = new ResultsPackageTypes();

        // There are three outcomes: a cached package, a package created from the server
        // descriptor, or an early exit when neither is available.
        if (resultsPackage == null)
        {
			// if there is no cache and not connected to server
			if (resultPackageDescriptor == null)
			{
				// Neither the cache nor the server can supply the package, so nothing is extracted
				// and no message is shown.
				return;
			}

			// if there is no cache but server is reachable
			if (resultPackageDescriptor != null)
			{
				// The package is built from the server descriptor so that every later query can
				// use resultsPackage whichever way it was obtained. The measurement list and the
				// types are read from the descriptor.
				resultsPackage = remoteResultsAccess.CreateResultsPackage(resultPackageDescriptor);
				listMeasurements = resultPackageDescriptor.Measurements;
				listResultTypes = resultPackageDescriptor.ResultsPackageTypes;
			}
        }
		else
		{
			// we have results locally
			listMeasurements = resultsPackage.Measurements;
			listResultTypes = resultsPackage.ResultsPackageType;
		}

		// load case
		List<Autodesk.Revit.DB.ElementId> loadCaseRevitIds = new List<Autodesk.Revit.DB.ElementId>();
		// Every query below takes a list of load cases. This list holds only idLoadCase, so all
		// graphs and extremes come from one load case.
		loadCaseRevitIds.Add(idLoadCase);

		// Values below 4000 are cast directly to EPhysical members. Each thousand from 4000 to
		// 6999 folds onto one generic kind, and 7000 or more becomes I_RES_OTHER_SCALAR. For
		// example, 5123 gives I_RES_OTHER_BAR, and idPhysical itself is kept for the result
		// lookups and the store key.
		if (idPhysical < 4000)
		{
			output.Id = (SdxData.EPhysical)idPhysical;
		}
		else if (idPhysical >= 4000 && idPhysical < 5000)
		{
			output.Id = SdxData.EPhysical.I_RES_OTHER_NODE;
		}
		else if (idPhysical >= 5000 && idPhysical < 6000)
		{
			output.Id = SdxData.EPhysical.I_RES_OTHER_BAR;
		}
		else if (idPhysical >= 6000 && idPhysical < 7000)
		{
			output.Id = SdxData.EPhysical.I_RES_OTHER_SURF;
		}
		else
		{
			output.Id = SdxData.EPhysical.I_RES_OTHER_SCALAR;
		}

		output.IdLoadCase = idLoadCase;

		// All sections share this variable and reassign it only for some element categories. A
		// value set for one element can therefore carry into the next element or a later section;
		// -1 stands until the first assignment.
		long idRevit = -1;

		if (output.Id == SdxData.EPhysical.I_RES_DEFORMATION)
		{
			#region DEFORMATION BARS
			// determine if is needed to download deformation for bar
			string[] arrayResDef = new string[] { LinearResultType.BarDisplacementX.ToString(), LinearResultType.BarDisplacementY.ToString(), LinearResultType.BarDisplacementZ.ToString() };

			// Bar deformation needs line-graph measurements with results whose names match the
			// three bar displacement components. Exactly three matches counts as X, Y and Z all
			// being present.
			IList<MeasurementDescription> resultsAvailable = listMeasurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.LineGraph && arrayResDef.Contains(m.Name)).ToList();
			bool enableDownloadDeforBar = resultsAvailable.Count == 3;

			#endregion

			#region DEFORMATION SURFACES
			// determine if is needed to download deformation for surface
			arrayResDef = new string[] { SurfaceResultType.SurfaceDisplacementX.ToString(), SurfaceResultType.SurfaceDisplacementY.ToString(), SurfaceResultType.SurfaceDisplacementZ.ToString() };

			resultsAvailable = listMeasurements.Where(m => m.HasResults && m.ResultType == MeasurementResultType.Surface && arrayResDef.Contains(m.Name)).ToList();
			// This is the same three-component test, applied to the surface displacement
			// measurements of Surface type.
			bool enableDownloadDeforSurf = resultsAvailable.Count == 3;

			#endregion

			bool downloadDeformationBar = false;
			bool downloadDeformationSurf = false;

			if (enableDownloadDeforBar)
			{
				// DownloadDeformationBars fills output itself and returns whether it added
				// anything. The surface call below works the same way.
				downloadDeformationBar = DownloadDeformationBars(resultsPackage, idLoadCase, output);
			}

			if (enableDownloadDeforSurf)
			{
				downloadDeformationSurf = DownloadDeformationSurfaces(resultsPackage, idLoadCase, output);
			}

			if (downloadDeformationBar || downloadDeformationSurf)
			{
				// Deformation counts as found when either download reported data, even if only
				// bars or only surfaces were available.
				isResultsIdNullOrEmpty = true;

				// Single throws unless Project_Header holds exactly one load case with this id.
				// The same lookup guards every extremes block below.
				SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
				// Extremes are recorded once per result and load case. A later call for the same
				// pair skips this block and leaves the stored extreme and the measure range
				// unchanged.
				if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
				{
					double minBar = 0;
					double maxBar = 0;
					double minValue = 0;

					double maxSurf = 0;

					if (enableDownloadDeforBar)
					{
						Project_Header.GetMaxMinDeformationBars(idLoadCase, resultsPackage, out maxBar);
					}

					if (enableDownloadDeforSurf)
					{
						Project_Header.GetMaxDeformationSurfaces(idLoadCase, resultsPackage, out maxSurf);
					}

					// minValue holds the larger of the bar and surface maxima and becomes the
					// extreme's Max. The lower bound is minBar, which stays 0. For example, maxBar
					// 0.012 and maxSurf 0.020 give an extreme from 0 to 0.020.
					minValue = Math.Max(maxBar, maxSurf);

					SdxResultInfo result = Project_Header.Result[idPhysical];

					SdxExtreme me = SdxExtreme.Create(result);
					me.IdLoadCase = loadCase.Id;

					me.MinValue = minBar;
					me.Max = minValue;

					result.LoadCaseExtremes.Add(me);

					// Project_Header.Measure keeps one range per measure type, shared by every
					// result and load case. Each extremes block only widens it with Math.Max and
					// Math.Min.
					Project_Header.Measure[result.MeasureType].MaxValue = Math.Max(Project_Header.Measure[result.MeasureType].MaxValue, minValue);
					Project_Header.Measure[result.MeasureType].MinValue = Math.Min(Project_Header.Measure[result.MeasureType].MinValue, minBar);
				}
			}
		}
		else
		{
			// SI parameters set the units of the line graphs. The position math below divides each
			// U by the member length converted to metres.
			var param = new LineGraphParameters(UnitsSystem.SI);

			// OTHER RESULTS BAR
			if (output.Id == SdxData.EPhysical.I_RES_OTHER_BAR)
			{
				// The named-bar path marks results as found before the query runs, so it counts as
				// found even when no graphs come back. It records no extremes.
				isResultsIdNullOrEmpty = true;

				// loop only over bars
				var graphs = resultsPackage.GetLineGraphs(resultsPackage.ElementIds.ToList(), loadCaseRevitIds, new List<string> { physicalName }, param);

				if (graphs.Count > 0)
				{
					// pos numbers the points of one graph from 1 and is reset after each graph.
					// IdNode is therefore a point index within its element.
					int pos = 0;
					foreach (LineGraph g in graphs)
					{
						Autodesk.Revit.DB.Element e = RevitDocument.GetElement(g.ElementId);

						// The element's category id is cast to BuiltInCategory, and that category
						// decides whether and how the graph is placed on a curve.
						Autodesk.Revit.DB.BuiltInCategory builtInCat = (Autodesk.Revit.DB.BuiltInCategory)e.Category.Id.Value;

						if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMember
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberTopChord
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberBottomChord
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberWeb
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralColumns
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation)
						{
							Autodesk.Revit.DB.Structure.AnalyticalMember analytical = e as Autodesk.Revit.DB.Structure.AnalyticalMember;

							// For truss top chord, bottom chord and web members the id is read
							// from the cast AnalyticalMember. For the other bar categories it is
							// read from the element.
							if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberTopChord
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberBottomChord
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberWeb)
							{
								idRevit = analytical.Id.Value;
							}
							else
							{
								idRevit = e.Id.Value;
							}

							// Only elements that are AnalyticalMember instances get points. A
							// column, framing or foundation element that is not one is passed over
							// after idRevit is set.
							if (analytical != null)
							{
								Autodesk.Revit.DB.Curve curve = analytical.GetCurve();

								Autodesk.Revit.DB.XYZ firstPoint = curve.GetEndPoint(0);
								Autodesk.Revit.DB.XYZ point = null;

								double length = curve.Length;
								double currentPosition = 0;

								foreach (var pt in g.Points)
								{
									pos++;

									// U is a distance along the member in metres, while
									// Curve.Length is in feet, so the length is converted before
									// dividing. For a 10 ft member (3.048 m), U = 1.524 gives 0.5.
									// The ratio is clamped to 0..1 because Evaluate receives a
									// normalized parameter.
									currentPosition = pt.U / (length * 0.3048);

									if (currentPosition < 0) { currentPosition = 0; }
									if (currentPosition > 1) { currentPosition = 1; }

									// With normalized set to true, Evaluate maps 0 and 1 to the
									// curve's two ends. It returns a point in Revit's internal
									// feet, which is the unit curRes.Point keeps.
									point = curve.Evaluate(currentPosition, true);

									// convert from feet to meters
									double x;
									double y;
									double z;

									x = point.X * 0.3048;
									y = point.Y * 0.3048;
									z = point.Z * 0.3048;

									var curRes = new SdxPhysicalValue();

									curRes.Value = pt.V;
									// ValueXYZ carries the scalar in its Z component, with X and Y
									// at 0.
									curRes.ValueXYZ = new Autodesk.Revit.DB.XYZ(0, 0, pt.V);
									curRes.IdNode = pos;
									curRes.IdRevit = idRevit;


									Autodesk.Revit.DB.XYZ vectorBar = new Autodesk.Revit.DB.XYZ(x, y, z);
									curRes.Point = point;

									output.Add(curRes);

								}
							}
						}

						pos = 0;
					}
				}
			}

			#region OTHER RESULTS LINES

			List<LinearResultType> otherBar = new List<LinearResultType>();

			// The SDX id is mapped to a LinearResultType. A value of 0 means there is no mapping,
			// and the typed bar section is skipped.
			LinearResultType convertedOtherBar = ConvertBarTypeResultsSdxToResBuilder(idPhysical);

			otherBar.Add(convertedOtherBar);

			// bars
			if (convertedOtherBar != 0)
			{
				// Unlike the named path, this section marks results as found only when at least
				// one graph comes back.
				IList<LineGraph> graphs = resultsPackage.GetLineGraphs(resultsPackage.ElementIds.ToList(), loadCaseRevitIds, otherBar, param);

				if (graphs.Count > 0)
				{
					// verifico que se an obtenido resultados
					isResultsIdNullOrEmpty = true;

					int pos;
					SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
					if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
					{
						double min = 0;
						double max = 0;

						// The extremes come from the package for the whole load case and result
						// type, not from the graphs just read.
						resultsPackage.GetLineGraphsExtremes(loadCaseRevitIds, otherBar, out min, out max);

						// Types whose integer value lies between BarArea and BarShearStressZ are
						// multiplied by 0.001 * 0.001, so 2.5e6 becomes 2.5. This test depends on
						// the declaration order of LinearResultType.
						if ((int)otherBar[0] >= (int)LinearResultType.BarArea && (int)otherBar[0] <= (int)LinearResultType.BarShearStressZ)
						{
							min *= 0.001 * 0.001;
							max *= 0.001 * 0.001;
						}

						// reduction percentage
						if ((int)otherBar[0] == (int)LinearResultType.BarReductionPercentage && output.Id == SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE)
						{
							// A reduction percentage is shown as (1 - v) * 100, which reverses the
							// order. The old max gives the new min and the old min gives the new
							// max: 0.2 and 0.9 become 10 and 80. minReduction holds the new min
							// while max is overwritten.
							double minReduction = (1 - max) * 100;
							max = (1 - min) * 100;
							min = minReduction;
						}

						SdxResultInfo result = Project_Header.Result[idPhysical];

						SdxExtreme me = SdxExtreme.Create(result);
						me.IdLoadCase = loadCase.Id;

						me.MinValue = min;
						me.Max = max;

						result.LoadCaseExtremes.Add(me);


						Project_Header.Measure[result.MeasureType].MaxValue = Math.Max(Project_Header.Measure[result.MeasureType].MaxValue, max);
						Project_Header.Measure[result.MeasureType].MinValue = Math.Min(Project_Header.Measure[result.MeasureType].MinValue, min);
					}

					// pos is reset here and after each graph, so point numbering starts at 1 for
					// every element.
					pos = 0;
					foreach (LineGraph g in graphs)
					{
						Autodesk.Revit.DB.Element e = RevitDocument.GetElement(g.ElementId);

						Autodesk.Revit.DB.BuiltInCategory builtInCat = (Autodesk.Revit.DB.BuiltInCategory)e.Category.Id.Value;

						if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMember
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberTopChord
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberBottomChord
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberWeb
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralColumns
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation)
						{
							Autodesk.Revit.DB.Structure.AnalyticalMember analytical = null;

							analytical = e as Autodesk.Revit.DB.Structure.AnalyticalMember;

							if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberTopChord
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberBottomChord
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberWeb)
							{
								idRevit = analytical.Id.Value;
							}
							else
							{
								idRevit = e.Id.Value;
							}

							if (analytical != null)
							{
								Autodesk.Revit.DB.Curve curve = analytical.GetCurve();

								Autodesk.Revit.DB.XYZ point = null;

								double length = curve.Length;
								double currentPosition = 0;

								foreach (var pt in g.Points)
								{
									pos++;

									currentPosition = pt.U / (length * 0.3048);

									if (currentPosition < 0) { currentPosition = 0; }
									if (currentPosition > 1) { currentPosition = 1; }

									point = curve.Evaluate(currentPosition, true);

									// convert from feet to meters
									double x;
									double y;
									double z;

									x = point.X * 0.3048;
									y = point.Y * 0.3048;
									z = point.Z * 0.3048;

									var curRes = new SdxPhysicalValue();

									// The per-point value gets the same scaling or percentage
									// conversion as the extremes above, so values and range agree.
									// ValueXYZ below keeps the raw pt.V.
									if ((int)otherBar[0] >= (int)LinearResultType.BarArea && (int)otherBar[0] <= (int)LinearResultType.BarShearStressZ)
									{
										curRes.Value = pt.V * 0.001 * 0.001;
									}
									else if ((int)otherBar[0] == (int)LinearResultType.BarReductionPercentage && output.Id == SdxData.EPhysical.I_LTD_REDUCTION_PERCENTAGE)
									{
										curRes.Value = (1 - pt.V) * 100;
									}
									else
									{
										curRes.Value = pt.V;
									}

									curRes.ValueXYZ = new Autodesk.Revit.DB.XYZ(0, 0, pt.V);
									curRes.IdNode = pos;
									curRes.IdRevit = idRevit;

									curRes.Point = point;

									output.Add(curRes);
								}
							}
						}

						// try to get vector for support

						else if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_LinearBoundary)
						{
							// Among line supports, only BoundaryConditions of Line type have a
							// curve to place the points on. Other conditions in this category add
							// nothing.
							if (e is Autodesk.Revit.DB.Structure.BoundaryConditions)
							{
								Autodesk.Revit.DB.Structure.BoundaryConditions boundCond = e as Autodesk.Revit.DB.Structure.BoundaryConditions;
								if (boundCond.GetBoundaryConditionsType() == Autodesk.Revit.DB.Structure.BoundaryConditionsType.Line)
								{
									Autodesk.Revit.DB.Curve curve = boundCond.GetCurve();

									Autodesk.Revit.DB.XYZ point = null;

									double length = curve.Length;
									double currentPosition = 0;

									foreach (var pt in g.Points)
									{
										pos++;

										currentPosition = pt.U / (length * 0.3048);

										if (currentPosition < 0) { currentPosition = 0; }
										if (currentPosition > 1) { currentPosition = 1; }

										point = curve.Evaluate(currentPosition, true);

										// convert from feet to meters
										double x;
										double y;
										double z;

										x = point.X * 0.3048;
										y = point.Y * 0.3048;
										z = point.Z * 0.3048;

										var curRes = new SdxPhysicalValue();

										curRes.ValueXYZ = new Autodesk.Revit.DB.XYZ(0, 0, pt.V);
										curRes.Value = pt.V;
										curRes.IdNode = pos;
										// Support values are tied to the host element of the
										// boundary condition, not to the condition itself.
										curRes.IdRevit = boundCond.HostElementId.Value;

										curRes.Point = point;

										output.Add(curRes);
									}
								}
							}
						}

						pos = 0;
					}
				}
			}

			#endregion

			#region OTHER RESULTS JOINT

			// pointpos is not reset between the joint, bar-node and surface-node sections. The
			// node ids created there keep counting upward and do not repeat within one call.
			int pointpos = 0;

			// joint
			NodeResultType convertedOtherNode = ConvertNodeTypeResultsSdxToResBuilder(idPhysical);
			// A NodeResultType of 0 means the SDX id has no joint counterpart, and the joint
			// section is skipped.
			if (convertedOtherNode != 0)
			{
				IList<NodeResult> graphs = resultsPackage.GetNodeResults(resultsPackage.ElementIds.ToList(), loadCaseRevitIds, convertedOtherNode);

				if (graphs.Count > 0)
				{
					// verifico que se an obtenido resultados
					isResultsIdNullOrEmpty = true;

					// calcular los extremos de los resultados

					SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
					if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
					{
						Autodesk.Revit.DB.XYZ min = new Autodesk.Revit.DB.XYZ();
						Autodesk.Revit.DB.XYZ max = new Autodesk.Revit.DB.XYZ();

						// Node extremes come back as vectors. The switch below chooses which
						// component becomes the scalar range.
						resultsPackage.GetNodeResultsExtremes(loadCaseRevitIds, convertedOtherNode, out min, out max);

						SdxResultInfo result = Project_Header.Result[idPhysical];

						SdxExtreme me = SdxExtreme.Create(result);
						me.IdLoadCase = loadCase.Id;

						// The X component serves FX, MX, UX and RX; Y and Z follow the same
						// pattern, and I_LTD_REACTIONS_POINT uses Z. For any other kind, MinValue
						// and Max stay as SdxExtreme.Create left them.
						switch (output.Id)
						{
							case SdxData.EPhysical.I_EVT_REACTION_FX:
							case SdxData.EPhysical.I_EVT_REACTION_MX:
							case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
							case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
							{
								me.MinValue = min.X;
								me.Max = max.X;
								break;
							}
							case SdxData.EPhysical.I_EVT_REACTION_FY:
							case SdxData.EPhysical.I_EVT_REACTION_MY:
							case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
							case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
							{
								me.MinValue = min.Y;
								me.Max = max.Y;
								break;
							}
							case SdxData.EPhysical.I_EVT_REACTION_FZ:
							case SdxData.EPhysical.I_EVT_REACTION_MZ:
							case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
							case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
							case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
							{
								me.MinValue = min.Z;
								me.Max = max.Z;
								break;
							}
						}

						result.LoadCaseExtremes.Add(me);

						Project_Header.Measure[result.MeasureType].MaxValue = Math.Max(Project_Header.Measure[result.MeasureType].MaxValue, me.Max);
						Project_Header.Measure[result.MeasureType].MinValue = Math.Min(Project_Header.Measure[result.MeasureType].MinValue, me.MinValue);
					}

					// get the values per element
					foreach (NodeResult g in graphs)
					{
						Autodesk.Revit.DB.Element e = RevitDocument.GetElement(g.ElementId);
						// Only boundary conditions produce values here; node results on other
						// elements add nothing.
						if (e is Autodesk.Revit.DB.Structure.BoundaryConditions)
						{
							pointpos++;

							long idRevitSup = 0;

							Autodesk.Revit.DB.Structure.BoundaryConditions boundCond = e as Autodesk.Revit.DB.Structure.BoundaryConditions;
							// The support point is copied in feet for curRes.Point and converted
							// to metres for the node below.
							Autodesk.Revit.DB.XYZ pointSup = new Autodesk.Revit.DB.XYZ(boundCond.Point.X, boundCond.Point.Y, boundCond.Point.Z);
							idRevitSup = boundCond.HostElementId.Value;

							var curRes = new SdxPhysicalValue();

							switch (output.Id)
							{
								case SdxData.EPhysical.I_EVT_REACTION_FX:
								case SdxData.EPhysical.I_EVT_REACTION_MX:
								case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
								case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RX:
								{
									curRes.Value = g.Value.X;
									break;
								}
								case SdxData.EPhysical.I_EVT_REACTION_FY:
								case SdxData.EPhysical.I_EVT_REACTION_MY:
								case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
								case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RY:
								{
									curRes.Value = g.Value.Y;
									break;
								}
								case SdxData.EPhysical.I_EVT_REACTION_FZ:
								case SdxData.EPhysical.I_EVT_REACTION_MZ:
								case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
								case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_RZ:
								case SdxData.EPhysical.I_LTD_REACTIONS_POINT:
								{
									curRes.Value = g.Value.Z;
									break;
								}
							}


							curRes.Point = pointSup;
							curRes.IdNode = pointpos;
							// Support values carry IdRevit 0. Their link to the model is the node
							// whose Id equals this IdNode and whose IdRelative is the host element
							// id.
							curRes.IdRevit = 0;

							output.Add(curRes);

							// Each support value gets a matching SdxNode, registered through Add,
							// so the value and the node share the id pointpos.
							SdxNode node = SdxNode.Create(null);
							// NODE of a SUPPORT
							node.IdRevit = 0; ;
							node.Id = pointpos;
							node.IdRobot = 0;
							node.IdRelative = idRevitSup;
							// Node coordinates are stored in metres, as feet times 0.3048.
							node.Set(pointSup.X * 0.3048, pointSup.Y * 0.3048, pointSup.Z * 0.3048);

							Add(node);
						}
						else
						{
							Autodesk.Revit.DB.BuiltInCategory builtInCat = (Autodesk.Revit.DB.BuiltInCategory)e.Category.Id.Value;
						}
					}
				}
			}

			#endregion

			#region OTHER RESULTS BAR NODE

			// Bar-node results use the same mapping pattern: a converted type of 0 skips the
			// section.
			LinearResultType convertedOtherBarNode = ConvertBarNodeTypeResultsSdxToResBuilder(idPhysical);
			if (convertedOtherBarNode != 0)
			{
				// OTHER BAR NODE
				IList<BarNodeResult> graphs = resultsPackage.GetBarNodeResults(resultsPackage.ElementIds.ToList(), loadCaseRevitIds, new List<LinearResultType> { convertedOtherBarNode });

				if (graphs.Count > 0)
				{
					int pos = 0;

					isResultsIdNullOrEmpty = true;

					// This is a REGULAR RESULT OTHER BAR NODE
					Autodesk.Revit.DB.Structure.AnalyticalMember analytical = null;

					double min = 0;
					double max = 0;
					// Project_Header computes the range before the extremes check. The same range
					// can then either create the load case extreme or widen an existing one.
					Project_Header.GetMinMaxValuesBarsNode(convertedOtherBarNode, resultsPackage, idLoadCase, out min, out max);

					SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
					if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
					{
						SdxResultInfo result = Project_Header.Result[idPhysical];

						SdxExtreme me = SdxExtreme.Create(result);
						me.IdLoadCase = loadCase.Id;

						me.MinValue = min;
						me.Max = max;

						result.LoadCaseExtremes.Add(me);

						Project_Header.Measure[result.MeasureType].MaxValue = Math.Max(Project_Header.Measure[result.MeasureType].MaxValue, max);
						Project_Header.Measure[result.MeasureType].MinValue = Math.Min(Project_Header.Measure[result.MeasureType].MinValue, min);
					}
					else
					{
						// An extreme already exists for this load case, for instance from an
						// earlier call or section, so it is widened in place. The measure range is
						// not updated on this path.
						SdxExtreme me = Project_Header.Result[idPhysical].LoadCaseExtremes[loadCase.Id];

						me.Max = Math.Max(me.Max, max);
						me.MinValue = Math.Min(me.MinValue, min);
					}

					pos = 0;
					foreach (BarNodeResult g in graphs)
					{
						// pos is incremented here and reset at the end of the same iteration, so
						// it is 1 whenever it is used as IdNode below.
						pos++;

						Autodesk.Revit.DB.Element e = RevitDocument.GetElement(g.ElementId);

						Autodesk.Revit.DB.BuiltInCategory builtInCat = (Autodesk.Revit.DB.BuiltInCategory)e.Category.Id.Value;

						if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMember
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberTopChord
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberBottomChord
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberWeb
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralColumns
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFraming
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation)
						{
							// pointpos counts only bar-category results and continues from the
							// joint section.
							pointpos++;

							analytical = e as Autodesk.Revit.DB.Structure.AnalyticalMember;

							if (builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberTopChord
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberBottomChord
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalMemberWeb)
							{
								// Both branches take the element's own id.
								idRevit = e.Id.Value;
							}
							else
							{
								idRevit = e.Id.Value;
							}

							if (analytical != null)
							{
								Autodesk.Revit.DB.Curve curve = analytical.GetCurve();

								Autodesk.Revit.DB.XYZ firstPoint = curve.GetEndPoint(0);
								Autodesk.Revit.DB.XYZ point = null;

								double length = curve.Length;
								double currentPosition = 0;

								// g.X is the position along the bar in metres. It is divided by
								// the length in metres and clamped to 0..1, as for the line
								// points.
								currentPosition = g.X / (length * 0.3048);

								if (currentPosition < 0) { currentPosition = 0; }
								if (currentPosition > 1) { currentPosition = 1; }

								point = curve.Evaluate(currentPosition, true);

								var curRes = new SdxPhysicalValue();

								curRes.Value = g.Value;
								curRes.ValueXYZ = new Autodesk.Revit.DB.XYZ(0, 0, g.Value);

								// Points of a non-linear displacement diagram are turned into
								// nodes: IdNode is the shared pointpos and IdRevit is 0, and the
								// bar id moves to the node's IdRelative. Other types keep the bar
								// id on the value.
								if ((int)convertedOtherBarNode == (int)LinearResultType.BarNonLinearDiagramsDisplacement)
								{
									curRes.IdNode = pointpos;
									curRes.IdRevit = 0;
								}
								else
								{
									curRes.IdNode = pos;
									curRes.IdRevit = idRevit;
								}

								curRes.Point = point;

								output.Add(curRes);

								// si existen ptos de mnimos y maximos para calcular las desplazadas por pls lo aado como nodo
								if ((int)convertedOtherBarNode == (int)LinearResultType.BarNonLinearDiagramsDisplacement)
								{
									SdxNode node = SdxNode.Create(null);
									// NODE for deformada node of a barelement
									node.IdRevit = 0;
									node.Id = pointpos;
									node.IdRobot = 0;
									node.IdRelative = idRevit;
									// point comes from Evaluate in feet, so it is converted to
									// metres for the node.
									node.Set(point.X * 0.3048, point.Y * 0.3048, point.Z * 0.3048);

									Add(node);
								}
							}
						}

						pos = 0;
					}
				}
			}

			#endregion

			#region OTHER RESULTS SURF NODE

			// Surface-node results: the SDX id is mapped to a SurfaceResultType, and 0 skips the
			// section.
			SurfaceResultType convertedOtherSurfNode = ConvertSurfNodeTypeResultsSdxToResBuilder(idPhysical);
			if (convertedOtherSurfNode != 0)
			{
				// OTHER BAR NODE
				IList<SurfaceNodeResult> graphs = resultsPackage.GetSurfaceNodeResults(resultsPackage.ElementIds.ToList(), loadCaseRevitIds, new List<SurfaceResultType> { convertedOtherSurfNode });

				if (graphs.Count > 0)
				{
					int pos = 0;
					isResultsIdNullOrEmpty = true;

					// This is a REGULAR RESULT OTHER SURF NODE
					double min = 0;
					double max = 0;
					// As with bar nodes, the range is fetched first so it can either create the
					// load case extreme or widen the stored one.
					Project_Header.GetMinMaxValuesSurfsNode(convertedOtherSurfNode, resultsPackage, idLoadCase, out min, out max);

					SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
					if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
					{
						SdxResultInfo result = Project_Header.Result[idPhysical];

						SdxExtreme me = SdxExtreme.Create(result);
						me.IdLoadCase = loadCase.Id;

						me.MinValue = min;
						me.Max = max;

						result.LoadCaseExtremes.Add(me);

						Project_Header.Measure[result.MeasureType].MaxValue = Math.Max(Project_Header.Measure[result.MeasureType].MaxValue, max);
						Project_Header.Measure[result.MeasureType].MinValue = Math.Min(Project_Header.Measure[result.MeasureType].MinValue, min);
					}
					else
					{
						SdxExtreme me = Project_Header.Result[idPhysical].LoadCaseExtremes[loadCase.Id];

						me.Max = Math.Max(me.Max, max);
						me.MinValue = Math.Min(me.MinValue, min);
					}

					pos = 0;
					foreach (var g in graphs)
					{						
						// pointpos continues from the earlier node sections. pos is reset at the
						// end of each iteration.
						pointpos++;
						pos++;

						Autodesk.Revit.DB.Element e = RevitDocument.GetElement(g.ElementId);

						Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanel = e as Autodesk.Revit.DB.Structure.AnalyticalPanel;
						Autodesk.Revit.DB.BuiltInCategory builtInCat = (Autodesk.Revit.DB.BuiltInCategory)e.Category.Id.Value;

						if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalPanel
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalSlab
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalLinearWall
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalArea
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalCurtainWall
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalWall
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_Floors
							|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_Walls)
						{
							// idRevit is taken from the element only for categories outside the
							// analytical wall, area, curtain wall, slab and linear wall group. For
							// those five it keeps whatever value it already held.
							if (builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalWall
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalArea
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalCurtainWall
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalSlab
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalLinearWall)
							{
								idRevit = e.Id.Value;
							}

							var curRes = new SdxPhysicalValue();
							curRes.Value = g.Value;
							curRes.ValueXYZ = new Autodesk.Revit.DB.XYZ(0, 0, g.Value);
							curRes.IdNode = pointpos;
							// Values here carry IdRevit 0 and a point id from the shared pointpos.
							curRes.IdRevit = 0;

							// Surface node coordinates arrive in metres and are divided by 0.3048
							// so they are stored in feet like the other points: 3.048 m becomes 10
							// ft.
							Autodesk.Revit.DB.XYZ vectorPanel = new Autodesk.Revit.DB.XYZ(g.X / 0.3048, g.Y / 0.3048, g.Z / 0.3048);
							curRes.Point = vectorPanel;

							output.Add(curRes);

							// si existen ptos de mnimos y maximos para calcular las desplazadas por pls lo aado como nodo
							if (convertedOtherSurfNode == SurfaceResultType.NonMembraneDisplacement)
							{
								// For non-membrane displacement, each point is also registered as
								// a node, with the current idRevit in IdRelative.
								SdxNode node = SdxNode.Create(null);
								// NODE for deformada node of a plate/shell element
								node.IdRevit = 0;
								node.Id = pointpos;
								node.IdRobot = 0;
								node.IdRelative = idRevit;

								// he tenido que hacer lo siguiente porque creo que devuelve un vector1
								if (convertedOtherSurfNode == SurfaceResultType.NonMembraneDisplacement)
								{
									// Like the other node paths, the node is stored in
									// metres, converted back from vectorPanel in feet.
									node.Set(vectorPanel.X * 0.3048, vectorPanel.Y * 0.3048, vectorPanel.Z * 0.3048);
								}

								Add(node);
							}
						}

						pos = 0;
					}
				}
			}

			#endregion

			#region OTHER RESULTS SURF

			// A generic surface result is read by its measurement name. No extremes are recorded
			// on this path.
			if (output.Id == SdxData.EPhysical.I_RES_OTHER_SURF)
			{
				// OTHER SURF
				IList<SurfaceGraph> graphs = resultsPackage.GetSurfaceGraphs(resultsPackage.ElementIds.ToList(), loadCaseRevitIds, new List<string> { physicalName }, new SurfaceGraphParameters(UnitsSystem.SI));

				if (graphs.Count > 0)
				{
					// verifico que se an obtenido resultados
					isResultsIdNullOrEmpty = true;

					pointpos = 0;

					foreach (var g in graphs)
					{
						SurfaceGraph surfaceGraph = g;

						Autodesk.Revit.DB.Element e = RevitDocument.GetElement(g.ElementId);

						Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanel = e as Autodesk.Revit.DB.Structure.AnalyticalPanel;
						Autodesk.Revit.DB.BuiltInCategory builtInCat = (Autodesk.Revit.DB.BuiltInCategory)e.Category.Id.Value;

						if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalPanel
						|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalSlab
						|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalLinearWall
						|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalArea
						|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalCurtainWall
						|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalWall
						|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation
						|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_Floors
						|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_Walls)
						{
							if (builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalWall
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalArea
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalCurtainWall
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalSlab
								&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalLinearWall)
							{
								idRevit = e.Id.Value;
							}

						}

						// The graph's local X axis is copied into Project_Header.Element under the
						// current idRevit. For the five excluded categories that key is the
						// idRevit left by an earlier element or section.
						Project_Header.Element[idRevit].Lcs.BasisX.X = surfaceGraph.LocalCoordinateSystem.BasisX.X;
						Project_Header.Element[idRevit].Lcs.BasisX.Y = surfaceGraph.LocalCoordinateSystem.BasisX.Y;
						Project_Header.Element[idRevit].Lcs.BasisX.Z = surfaceGraph.LocalCoordinateSystem.BasisX.Z;

						// Point numbering restarts at 1 for every surface graph.
						pointpos = 0;
						for (int i = 0; i < surfaceGraph.Points.Count; i++)
						{							
							pointpos++;



							var curRes = new SdxPhysicalValue();
							// Values and Points are read with the same index i, so Values must
							// hold at least as many entries as Points.
							curRes.Value = surfaceGraph.Values[i];
							curRes.ValueXYZ = new Autodesk.Revit.DB.XYZ(0, 0, surfaceGraph.Values[i]);
							curRes.IdNode = pointpos;
							curRes.IdRevit = idRevit;

							// Surface graph points are converted from metres to Revit feet.
							Autodesk.Revit.DB.XYZ point = new Autodesk.Revit.DB.XYZ(surfaceGraph.Points[i].X / 0.3048, surfaceGraph.Points[i].Y / 0.3048, surfaceGraph.Points[i].Z / 0.3048);
							curRes.Point = point;

							output.Add(curRes);			
						}
					}
				}
			}
			else
			{
				// Typed surface results: when the SDX id has no SurfaceResultType mapping, the
				// surface line graph query in the else branch is tried instead.
				SurfaceResultType convertedOtherSurf = ConvertSurfTypeResultsSdxToResBuilder(idPhysical);
				if (convertedOtherSurf != 0)
				{
					pointpos = 0;

					// OTHER SURF
					IList<SurfaceGraph> graphs = resultsPackage.GetSurfaceGraphs(resultsPackage.ElementIds.ToList(), loadCaseRevitIds, new List<SurfaceResultType> { convertedOtherSurf }, new SurfaceGraphParameters(UnitsSystem.SI));

					if (graphs.Count > 0)
					{
						// verifico que se an obtenido resultados
						isResultsIdNullOrEmpty = true;

						SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
						if (!Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
						{
							double min = 0;
							double max = 0;

							resultsPackage.GetSurfaceGraphsExtremes(loadCaseRevitIds, new List<SurfaceResultType> { convertedOtherSurf }, out min, out max);

							// In-plane trajectory stresses, from InPlaneTrajectoriesStressX to
							// InPlaneTrajectoriesShearStress by enum value, are multiplied by
							// 0.001 * 0.001 both here and for each point value below.
							if ((int)convertedOtherSurf >= (int)SurfaceResultType.InPlaneTrajectoriesStressX && (int)convertedOtherSurf <= (int)SurfaceResultType.InPlaneTrajectoriesShearStress)
							{
								min *= 0.001 * 0.001;
								max *= 0.001 * 0.001;
							}

							SdxResultInfo result = Project_Header.Result[idPhysical];

							SdxExtreme me = SdxExtreme.Create(result);
							me.IdLoadCase = loadCase.Id;

							me.MinValue = min;
							me.Max = max;

							result.LoadCaseExtremes.Add(me);

							Project_Header.Measure[result.MeasureType].MaxValue = Math.Max(Project_Header.Measure[result.MeasureType].MaxValue, max);
							Project_Header.Measure[result.MeasureType].MinValue = Math.Min(Project_Header.Measure[result.MeasureType].MinValue, min);
						}

						foreach (var g in graphs)
						{
							SurfaceGraph surfaceGraph = g;

							Autodesk.Revit.DB.Element e = RevitDocument.GetElement(g.ElementId);

							Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanel = e as Autodesk.Revit.DB.Structure.AnalyticalPanel;
							Autodesk.Revit.DB.BuiltInCategory builtInCat = (Autodesk.Revit.DB.BuiltInCategory)e.Category.Id.Value;

							if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalPanel
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalArea
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalCurtainWall
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalSlab
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalLinearWall
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalWall
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_Floors
								|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_Walls)
							{
								if (builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalWall
									&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalArea
									&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalCurtainWall
									&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalSlab
									&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalLinearWall)
								{
									idRevit = e.Id.Value;
								}

							}

							Project_Header.Element[idRevit].Lcs.BasisX.X = surfaceGraph.LocalCoordinateSystem.BasisX.X;
							Project_Header.Element[idRevit].Lcs.BasisX.Y = surfaceGraph.LocalCoordinateSystem.BasisX.Y;
							Project_Header.Element[idRevit].Lcs.BasisX.Z = surfaceGraph.LocalCoordinateSystem.BasisX.Z;

							pointpos = 0;
							for (int i = 0; i < surfaceGraph.Points.Count; i++)
							{
								pointpos++;




								var curRes = new SdxPhysicalValue();

								if ((int)convertedOtherSurf >= (int)SurfaceResultType.InPlaneTrajectoriesStressX && (int)convertedOtherSurf <= (int)SurfaceResultType.InPlaneTrajectoriesShearStress)
								{
									curRes.Value = surfaceGraph.Values[i] * 0.001 * 0.001;
								}
								else if ((int)convertedOtherSurf >= (int)SurfaceResultType.NonMembraneTrajectoriesMomentX
									&& (int)convertedOtherSurf <= (int)SurfaceResultType.NonMembraneTrajectoriesTwist)
								{
									// Non-membrane trajectory results from MomentX to Twist are
									// stored as absolute values, so -3.2 is stored as 3.2.
									curRes.Value = Math.Abs(surfaceGraph.Values[i]);
								}
								else
								{
									curRes.Value = surfaceGraph.Values[i];
								}

								// ValueXYZ keeps the raw graph value, without the scaling or
								// Math.Abs applied to Value.
								curRes.ValueXYZ = new Autodesk.Revit.DB.XYZ(0, 0, surfaceGraph.Values[i]);
								curRes.IdNode = pointpos;
								curRes.IdRevit = idRevit;

								Autodesk.Revit.DB.XYZ point = new Autodesk.Revit.DB.XYZ(surfaceGraph.Points[i].X / 0.3048, surfaceGraph.Points[i].Y / 0.3048, surfaceGraph.Points[i].Z / 0.3048);
								curRes.Point = point;

								output.Add(curRes);			
							}
						}
					}
				}
				else
				{
					// we have to recover the desired result
					SurfaceResultType convertedTuboRes = ConvertLineSurfTypeResultsSdxToResBuilder(idPhysical);
					// Surface line results: a mapping of 0 means this result kind has no surface
					// section at all.
					if (convertedTuboRes != 0)
					{
						IList<SurfaceLineGraph> graphsTubo = null;

						try
						{
							// If the query throws, its stack trace is shown in a message box and
							// graphsTubo stays null. The check below then treats that as no
							// results.
							graphsTubo = resultsPackage.GetSurfaceLineGraphs(resultsPackage.ElementIds.ToList(), loadCaseRevitIds, new List<SurfaceResultType> { convertedTuboRes });
						}
						catch (Exception e)
						{
							System.Windows.Forms.MessageBox.Show(e.StackTrace.ToString());
						}
						

						if (graphsTubo != null && graphsTubo.Count > 0)
						{
							// verifico que se an obtenido resultados
							isResultsIdNullOrEmpty = true;

							SdxLoadCase loadCase = Project_Header.LoadCase.Single(s => s.Id.Equals(idLoadCase));
							// When an extreme already exists, only
							// NonMembraneEnvelopeTubeRotationAroundAxisX widens it; other types
							// leave it as stored. The else branch creates the extreme and widens
							// the measure range.
							if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(loadCase.Id))
							{
								if (convertedTuboRes == SurfaceResultType.NonMembraneEnvelopeTubeRotationAroundAxisX)
								{
									double min = 0;
									double max = 0;

									resultsPackage.GetSurfaceLineGraphsExtremes(loadCaseRevitIds, new List<SurfaceResultType> { convertedTuboRes }, out min, out max);

									SdxExtreme me = Project_Header.Result[idPhysical].LoadCaseExtremes[loadCase.Id];
									me.Max = Math.Max(max, me.Max);
									me.MinValue = Math.Min(min, me.MinValue);
								}
							}
							else
							{
								double min = 0;
								double max = 0;

								resultsPackage.GetSurfaceLineGraphsExtremes(loadCaseRevitIds, new List<SurfaceResultType> { convertedTuboRes }, out min, out max);

								SdxResultInfo result = Project_Header.Result[idPhysical];

								SdxExtreme me = SdxExtreme.Create(result);
								me.IdLoadCase = loadCase.Id;

								me.MinValue = min;
								me.Max = max;

								result.LoadCaseExtremes.Add(me);

								Project_Header.Measure[result.MeasureType].MaxValue = Math.Max(Project_Header.Measure[result.MeasureType].MaxValue, max);
								Project_Header.Measure[result.MeasureType].MinValue = Math.Min(Project_Header.Measure[result.MeasureType].MinValue, min);
							}							

							foreach (var g in graphsTubo)
							{								
								Autodesk.Revit.DB.Element e = RevitDocument.GetElement(g.ElementId);

								Autodesk.Revit.DB.Structure.AnalyticalPanel analyticalPanel = e as Autodesk.Revit.DB.Structure.AnalyticalPanel;
								Autodesk.Revit.DB.BuiltInCategory builtInCat = (Autodesk.Revit.DB.BuiltInCategory)e.Category.Id.Value;

								if (builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalPanel
									|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalArea
									|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalCurtainWall
									|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalSlab
									|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalLinearWall
									|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalWall
									|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_StructuralFoundation
									|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_Floors
									|| builtInCat == Autodesk.Revit.DB.BuiltInCategory.OST_Walls)
								{
									if (builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalWall
									&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalArea
									&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalCurtainWall
									&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalSlab
									&& builtInCat != Autodesk.Revit.DB.BuiltInCategory.OST_AnalyticalLinearWall)
									{
										idRevit = e.Id.Value;
									}

								}

								// Point numbering restarts at 1 for each line graph.
								pointpos = 0;

								for (int i = 0; i < g.Points.Count; i++)
								{
									pointpos++;

									var curRes = new SdxPhysicalValue();
									curRes.Value = g.Values[i];
									curRes.ValueXYZ = new Autodesk.Revit.DB.XYZ(0, 0, g.Values[i]);
									curRes.IdRevit = idRevit;
									curRes.IdNode = pointpos;

									// Line graph points arrive in metres and are stored in feet.
									Autodesk.Revit.DB.XYZ point = new Autodesk.Revit.DB.XYZ(g.Points[i].X / 0.3048, g.Points[i].Y / 0.3048, g.Points[i].Z / 0.3048);
									curRes.Point = point;

									output.Add(curRes);
								}
							}
						}
					}

				}
			}

			#endregion
		}

		// True means at least one section produced data or, on the named-bar path, ran its query.
		if (isResultsIdNullOrEmpty)
		{
			// The lock serializes this write to Visualizer_ResultRegularData with any other code
			// that locks syncVisualizerRegularData.
			lock (syncVisualizerRegularData)
			{
				switch (output.Id)
				{
					// The three generic kinds share one EPhysical value across a whole range of
					// ids, so they are keyed by idPhysical; that keeps 5001 and 5002 apart. All
					// other kinds, including I_RES_OTHER_SCALAR, are keyed by the enum value,
					// which equals idPhysical below 4000.
					case SdxData.EPhysical.I_RES_OTHER_NODE:
					case SdxData.EPhysical.I_RES_OTHER_BAR:
					case SdxData.EPhysical.I_RES_OTHER_SURF:
					{
						Visualizer_ResultRegularData.Add(idPhysical, output);
						break;
					}
					default:
					{
						Visualizer_ResultRegularData.Add((int)output.Id, output);
						break;
					}
				}
			}
		}
	    else
	    {
			// The flag is set after the first message, so later calls without data stay silent
			// while it remains true.
			if (!Visualizer_IsShowNoResultMessage)
			{
				// do not show bad message
				HandleError(string.Format(Resources.Resources.PARSER_ERROR_ResultsIdsNullOrEmpty, resultsPackage.AnalysisName));
				Visualizer_IsShowNoResultMessage = true;
			}
		}

		// This detaches the handler so the next completion of progressCallback does not run it
		// again. The early return above exits before this line.
		progressCallback.OnCompleting -= Downloader_OnCompleting_ResultRegular;
	}
    }
}
