using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.UI;
using System.Text;

namespace Autodesk.Assistant.Application.UserInterface
{
	/// <summary>
	/// Provides methods to extract model context information from Revit projects, including element properties,
	/// categories, and room relationships.
	/// </summary>
	/// <remarks>The RevitModelContextRetriever class is designed to support scenarios such as analytics, project
	/// documentation, and context-aware Revit plugins that require detailed information about model elements. All
	/// methods are static and operate on the provided <see cref="UIApplication"/> instance. Use the filtering options to
	/// limit the scope of extracted data to relevant categories and parameters, or to include all available information.
	/// This class does not maintain state between invocations.</remarks>
	public class RevitModelContextRetriever
	{
		/// <summary>
		/// Upper bound, in characters, on the summed length of all context parts returned by
		/// GetContext; each stage adds its size and is checked against it.
		/// </summary>
		private static readonly int s_MaxContextLength = 400000;
		private static readonly string s_ContextSizeExceedsLimitMessage = "Project context exceeds size limit";

		/// <summary>
		/// Retrieves contextual information from the Revit model, including element properties, room relationships, and
		/// categories, limited to a maximum context length.
		/// </summary>
		public static List<string> GetContext(UIApplication revitUIApp, List<string> categoryFilters, List<string> parametersNeeded, bool includeAll)
		{
			int contextPartSize;

			int contextSize = 0;

			// The level and room listing is measured first; if it alone exceeds the cap, only a
			// fixed message is returned instead of any model data.
			string basicContext = GetContextBase(revitUIApp);
			contextSize = basicContext.Length;
			if (contextSize > s_MaxContextLength)
				return [s_ContextSizeExceedsLimitMessage];

			// Room-placed elements are added next; if the running total passes the cap, the
			// per-room and per-category parts are both dropped and only the level listing is
			// returned.
			var elementsWithinRooms = GetElementsWithinAllRoomsByCategories(revitUIApp, categoryFilters, out contextPartSize);
			contextSize += contextPartSize;
			if (contextSize > s_MaxContextLength)
				return [basicContext];

			// The category listing is always collected in full before its size is checked, so a
			// large model pays the whole extraction cost even when the result is discarded.
			var filteredProjectElements = GetFilteredProjectElementsLOFT(revitUIApp, categoryFilters, parametersNeeded, includeAll, out contextPartSize);
			contextSize += contextPartSize;
			if (contextSize > s_MaxContextLength)
				return [basicContext];

			// Order of the output: a heading about duplicate Ids, room-based lines, a second
			// heading, category-based lines, and the level listing last. The heading strings are
			// not counted toward the cap.
			var context =
				new string[] { "Pay attention to the Id properties, because elements may be listed more than once by different categories below \r\n === Element Properties by Room === \r\n" }.Concat(
					elementsWithinRooms).Concat(["=== Element Properties by Category === \r\n"]).Concat(
					filteredProjectElements).Concat([basicContext]).ToList();

			return context;
		}

		/// <summary>
		/// Retrieves a skeleton context string containing document-level, project-level, and application-level properties.
		/// </summary>
		/// <remarks>The returned context includes high-level metadata about the Revit document, project, and
		/// Revit application, followed by the names of all categories and parameters used in the project. This is
		/// suitable for cases requiring a lightweight context snapshot.</remarks>
		/// <param name="revitUIApp">The <see cref="UIApplication"/> instance representing the current Revit session.</param>
		/// <returns>A <see cref="List{String}"/> containing the skeleton context as a single string. Returns null if
		/// <paramref name="revitUIApp"/> is null.</returns>
		public static List<string> GetSkeletonContext(UIApplication revitUIApp)
		{
			// Only the null case returns null; an open UIApplication without an active document
			// fails further down when ActiveUIDocument is dereferenced.
			if (revitUIApp == null)
				return null;

			StringBuilder sbAll = new StringBuilder();

			//APPLICATION DATA
			sbAll.AppendLine("=== APPLICATION DATA ===");
			sbAll.AppendLine($"Revit Product Type: {revitUIApp.Application.Product.ToString()}");
			sbAll.AppendLine($"Revit Version Name: {revitUIApp.Application.VersionName}");
			sbAll.AppendLine($"Revit Version Number: {revitUIApp.Application.VersionNumber}");
			sbAll.AppendLine($"Revit Subversion Number: {revitUIApp.Application.SubVersionNumber}");
			sbAll.AppendLine($"Revit Version Build: {revitUIApp.Application.VersionBuild}");
			sbAll.AppendLine($"Is user logged in: {Autodesk.Revit.ApplicationServices.Application.IsLoggedIn}");
			sbAll.AppendLine($"Login User Id: {revitUIApp.Application.LoginUserId}");
			sbAll.AppendLine($"User Name: {revitUIApp.Application.Username}");
			sbAll.AppendLine($"Application Language: {revitUIApp.Application.Language.ToString()}");
			sbAll.AppendLine();

			//PROJECT METADATA
			Autodesk.Revit.DB.ProjectInfo projectInfo = revitUIApp.ActiveUIDocument.Document.ProjectInformation;
			if (projectInfo != null)
			{
				sbAll.AppendLine("=== PROJECT METADATA ===");
				sbAll.AppendLine($"Project Name: {projectInfo.Name}");
				sbAll.AppendLine($"Project Number: {projectInfo.Number}");
				sbAll.AppendLine($"Project Status: {projectInfo.Status}");
				sbAll.AppendLine($"Issue Date: {projectInfo.IssueDate}");
				sbAll.AppendLine($"Author: {projectInfo.Author}");
				sbAll.AppendLine($"Organization: {projectInfo.OrganizationName}");
				sbAll.AppendLine();
			}

			//PROJECT DATA
			sbAll.AppendLine("=== PROJECT-WIDE DATA ===");
			// Fixed text describing the internal units Revit reports raw values in; AsDouble
			// values in the parameter listings are in these units, not in the project's display
			// units.
			sbAll.AppendLine("Project property units: |Length: feet|Area: feet^2|Volume: feet^3|Angle: Radian|Mass: Kilogram|Time: Second|Electric Current: Ampere|Temperature: Kelvin|Luminous Intensity: Candela");
			sbAll.AppendLine();

			// Extract project data
			GetProjectCategoriesAndParameters(revitUIApp, out HashSet<string> categories, out HashSet<string> parameters);

			//CATEGORIES
			sbAll.AppendLine("=== CATEGORIES ===");
			foreach (var cat in categories)
			{
				sbAll.AppendLine(cat);
			}
			sbAll.AppendLine();

			//PARAMETERS
			sbAll.AppendLine("=== PARAMETERS ===");
			foreach (var param in parameters)
			{
				sbAll.AppendLine(param);
			}

			// Returned as a single-element list so the shape matches GetContext.
			return [sbAll.ToString()];
		}

		/// <summary>
		/// Returns one string per non-type element in the project, holding its Id, category and the parameters whose
		/// name or value matches one of the requested keywords, optionally limited to the given categories.
		/// </summary>
		private static List<string> GetFilteredProjectElementsLOFT(UIApplication revitUIApp, List<string> categoryFilters, List<string> parametersNeeded, bool includeAll, out int contextPartSize)
		{
			contextPartSize = 0;

			if (revitUIApp == null)
				return null;

			List<string> filteredElements = new List<string>();

			Document doc = revitUIApp.ActiveUIDocument.Document;

			var collector = new FilteredElementCollector(doc)
				.WhereElementIsNotElementType()
				.ToElements();

			foreach (Element element in collector)
			{
				try
				{
					string categoryName = element.Category?.Name ?? "N/A";

					// Skip element if includeAll is false and its category isn't in our filter list
					if (!includeAll && categoryFilters != null && !categoryFilters.Contains(categoryName))
						continue;

					List<string> elementStringsList = [$"Id:{element.Id.Value}", $"Category:{categoryName}"];

					List<string> paramsFound = new List<string>();

					foreach (Parameter param in element.Parameters)
					{
						try
						{
							string pName = param.Definition.Name;
							// The value is looked up again by name, so when two parameters share a
							// name the first match is reported for both.
							object value = GetParameterValue(element, pName);
							if (value != null)
							{
								if (value is double)
								{
									double val = (double)value;
									// Doubles are rounded to two decimals, for example 3.14159
									// becomes "3.14".
									value = val.ToString("F2");
								}
								if (value is string)
								{
									// Pipes and colons are replaced because "|" separates fields
									// and ":" separates a name from its value in each output line.
									value = ((string)value).Replace("|", "/").Replace(":", "-");
								}
								paramsFound.Add($"{pName}:{value}");
							}
						}
						catch { }
					}
					//Filter parameters needed
					paramsFound = paramsFound.Where(param => parametersNeeded.Any(keyword => param.ToLower().Contains(keyword.ToLower()))).ToList();

					elementStringsList.AddRange(paramsFound);

					// Every element that passes the category check is listed, even with no
					// matching parameters, as just "Id:…|Category:…".
					filteredElements.Add(string.Join(@"|", elementStringsList));
					contextPartSize += filteredElements[filteredElements.Count - 1].Length;
				}
				catch { continue; }
			}

			return filteredElements;
		}

		/// <summary>
		/// Retrieves the value of a specified parameter from a Revit element.
		/// </summary>
		/// <param name="element">The Revit element from which to retrieve the parameter value. Cannot be null.</param>
		/// <param name="paramName">The name of the parameter whose value should be retrieved. The lookup is case-sensitive.</param>
		/// <returns>The value of the specified parameter if found; otherwise, null. The return type depends on the parameter's
		/// storage type: string, int, double, or ElementId.Value, or null if unsupported.</returns>
		private static object GetParameterValue(Element element, string paramName)
		{
			Parameter param = element.LookupParameter(paramName);
			if (param == null) return null;

			// Return based on storage type
			switch (param.StorageType)
			{
				case StorageType.String:
					return param.AsString();
				case StorageType.Integer:
					return param.AsInteger();
				case StorageType.Double:
					return param.AsDouble();
				case StorageType.ElementId:
					// Returns the raw Id number rather than the referenced element's name.
					return param.AsElementId()?.Value;
				default:
					return null;
			}
		}

		/// <summary>
		/// Gets the Id property, basic project date (including level and room information) as a string
		/// </summary>
		/// <returns> string </returns>
		private static string GetContextBase(UIApplication revitUIApp)
		{
			if (revitUIApp == null)
				return null;

			Document doc = revitUIApp.ActiveUIDocument.Document;
			StringBuilder levelBasedInformation = new StringBuilder();

			// ---------- Get all levels and rooms ----------
			levelBasedInformation.AppendLine("=== LEVELS AND ROOMS ===");

			var levels = new FilteredElementCollector(doc)
				.OfClass(typeof(Level))
				.Cast<Level>()
				.OrderBy(l => l.Elevation)
				.ToList();

			var rooms = new FilteredElementCollector(doc)
				.OfCategory(BuiltInCategory.OST_Rooms)
				.WhereElementIsNotElementType()
				.Cast<Room>();

			var roomsByLevel = rooms
				.Where(r => r.LevelId != ElementId.InvalidElementId)
				.GroupBy(r => r.LevelId)
				.ToDictionary(g => g.Key, g => g.ToList());

			foreach (Level level in levels)
			{
				levelBasedInformation.AppendLine($"Level: {level.Id.Value}, {level.Name}|Elevation: {level.Elevation:F2}");

				if (roomsByLevel.TryGetValue(level.Id, out var roomsOnLevel))
				{
					foreach (Room room in roomsOnLevel)
						levelBasedInformation.AppendLine($"\tRoom: {room.Id.Value}, {room.Number}, {room.Name}");
				}
				else
				{
					levelBasedInformation.AppendLine("\t(No rooms)");
				}
				levelBasedInformation.AppendLine();
			}

			return levelBasedInformation.ToString();
		}

		/// <summary>
		/// Retrieves a list of strings, each summarizing the parameters of an element that is within a room and
		/// matches one of the specified categories.
		/// </summary>
		/// <remarks>Elements are included only if they fall within the spatial bounds of a room and their category
		/// matches one of the provided category names. Category matching is case-insensitive.</remarks>
		private static List<string> GetElementsWithinAllRoomsByCategories(UIApplication revitUIApp, List<string> categoryFilters, out int contextPartSize)
		{
			contextPartSize = 0;

			if (revitUIApp == null)
				return null;

			Document doc = revitUIApp.ActiveUIDocument.Document;

			List<string> filteredRoomElements = [];

			// Collect all placed rooms
			var rooms = new FilteredElementCollector(doc)
				.OfCategory(BuiltInCategory.OST_Rooms)
				.WhereElementIsNotElementType()
				.Cast<Room>()
				.Where(r => r.Area > 0)
				.ToList();

			// Both sides are lower-cased with the invariant culture, which makes the ordinal set
			// compare case-insensitively. A null categoryFilters throws here.
			HashSet<string> categorySet = new HashSet<string>(categoryFilters.Select(c => c.ToLowerInvariant()), StringComparer.Ordinal);

			StringBuilder sbRoomElements = new StringBuilder();
			// Only family instances are considered, so system elements such as walls and floors
			// are never listed per room.
			var elementsInRoomsWithinGivenCategories = new FilteredElementCollector(
								doc)
								.WhereElementIsNotElementType()
								.OfClass(typeof(FamilyInstance))
								.ToElements();
			foreach (Room room in rooms)
			{
				var bb = room.get_BoundingBox(null);
				if (bb == null) continue;

				// Every room is tested against every instance, so the cost grows with rooms times
				// instances.
				foreach (Element e in elementsInRoomsWithinGivenCategories)
				{
					if (e.Category == null || !categorySet.Contains(e.Category.Name.ToLowerInvariant()))
						continue;

					// Only point-located instances are tested; line-based ones are skipped.
					if (!(e.Location is LocationPoint lp))
						continue;

					XYZ p = lp.Point;
					// Each bounding-box side is widened by 3% of its extent. For a box 10 ft wide,
					// a point 0.3 ft outside still counts. Because of the widening and the box
					// shape, one element can be listed under several rooms.
					double eps = 0.03;
					if (p.X >= bb.Min.X - (Math.Abs(bb.Max.X - bb.Min.X) * eps) && p.X <= bb.Max.X + (Math.Abs(bb.Max.X - bb.Min.X) * eps) &&
						p.Y >= bb.Min.Y - (Math.Abs(bb.Max.Y - bb.Min.Y) * eps) && p.Y <= bb.Max.Y + (Math.Abs(bb.Max.Y - bb.Min.Y) * eps) &&
						p.Z >= bb.Min.Z - (Math.Abs(bb.Max.Z - bb.Min.Z) * eps) && p.Z <= bb.Max.Z + (Math.Abs(bb.Max.Z - bb.Min.Z) * eps))
					{
						// The builder is reused for every match, so it is cleared before each line
						// and its Length is read before the next reuse.
						sbRoomElements.Clear();
						sbRoomElements
							.Append("Room Id:").Append((int)room.Id.Value)
							.Append("|Room Number:").Append(room.Number)
							.Append("|Room Name:").Append(room.Name)
							.Append("|Element Id:").Append((int)e.Id.Value)
							.Append("|Element Name:").Append(e.Name)
							.Append("|Type:").Append(doc.GetElement(e.GetTypeId())?.get_Parameter(BuiltInParameter.ALL_MODEL_TYPE_NAME)?.AsValueString())
							.Append("|Category Name:").Append(e.Category.Name);
								
						filteredRoomElements.Add(sbRoomElements.ToString());
						contextPartSize += sbRoomElements.Length;
					}
				}
			}

			return filteredRoomElements;
		}

		/// <summary>
		/// Retrieves all unique categories and parameter names from elements in the current Revit document.
		/// </summary>
		/// <remarks>This method iterates through all non-type elements in the document to collect unique
		/// category names and parameter names. Elements without categories or parameters are ignored.</remarks>
		/// <param name="revitUIApp">The Revit UI application instance containing the active document.</param>
		/// <param name="categories">A HashSet that will contain all unique category names found in the document.</param>
		/// <param name="parameters">A HashSet that will contain all unique parameter names found across all elements in the document.</param>
		/// <exception cref="System.NullReferenceException">Thrown when the ActiveUIDocument is null.</exception>
		private static void GetProjectCategoriesAndParameters(UIApplication revitUIApp, out HashSet<string> categories, out HashSet<string> parameters)
		{
			categories = new HashSet<string>();
			parameters = new HashSet<string>();

			if (revitUIApp == null)
				return;

			Document doc = revitUIApp.ActiveUIDocument.Document;

			var collector = new FilteredElementCollector(doc)
				.WhereElementIsNotElementType();

			foreach (Element element in collector)
			{
				try
				{
					string categoryName = element.Category?.Name;
					// Elements without a category are skipped entirely, so their parameter names
					// are not collected either.
					if (string.IsNullOrEmpty(categoryName)) continue;
					categories.Add(categoryName);

					foreach (Parameter param in element.Parameters)
					{
						string pName = param.Definition?.Name;
						if (!string.IsNullOrEmpty(pName))
						{
							parameters.Add(pName);
						}
					}
				}
				catch { continue; }
			}
		}
	}
}
