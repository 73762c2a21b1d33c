				namespace Autodesk.MCP.Tools.Tools;

						/// <summary>
						/// Input parameters for conduit creation via an MCP tool.
						/// </summary>
					public class ConduitCreationInput
				{
						/// <summary>
						/// Conduit type Id.
						/// </summary>
					public long conduitTypeId { get; set; }

					/// <summary>
						/// Level Id.
					/// </summary>
					public long levelId { get; set; }

					/// <summary>
						/// Start point X coordinate.
					/// </summary>
					public double startX { get; set; }

					/// <summary>
						/// Start point Y coordinate.
					/// </summary>
					public double startY { get; set; }

					/// <summary>
						/// Start point Z coordinate.
					/// </summary>
					public double startZ { get; set; }

					/// <summary>
						/// End point X coordinate.
					/// </summary>
					public double endX { get; set; }

					/// <summary>
						/// End point Y coordinate.
					/// </summary>
					public double endY { get; set; }

					/// <summary>
						/// End point Z coordinate.
					/// </summary>
					public double endZ { get; set; }

					/// <summary>
						/// Conduit diameter.
					/// </summary>
					public double diameter { get; set; }
				}
