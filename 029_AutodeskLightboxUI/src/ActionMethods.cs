/*
 * Applies changes reported for elements of a linked reference to their associated elements in a
 * Revit document, or reports those changes in a message box or a text file. Each action resolves
 * the document from the local project id. It maps each ChangeInfo's external id to a local
 * ElementId through the associations repository, then edits that element. Most actions run the
 * edits for all changes in one transaction and commit it only if at least one edit was made; a
 * transaction disposed without commit is rolled back by Revit. Private helpers format the text,
 * pick property changes by category and name, and turn change bounding boxes into offsets or
 * length ratios.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Autodesk.Revit.DB;
using LightboxCore;
using LightboxCore.Model;
using LightboxCore.Repository;
using Autodesk.LightboxDB;

namespace Autodesk.LightboxUI
{
	public class ActionMethods
	{
		/// <summary>
		/// Shows the formatted change text in a modal box and returns Success on every path,
		/// including when no document is found for the project id.
		/// </summary>
		public ErrorCode ShowMessageBox(string localProjId, int nReferenceId, List<ChangeInfo> changes)
		{
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);

			string message = GetChangesMessage(doc, changes);
			if (true == string.IsNullOrEmpty(message))
			{
				message = "No changes for associated elements were detected !";
			}

			MessageBox.Show(message);
			return ErrorCode.Success;
		}

		/// <summary>
		/// Writes the formatted changes to a text file beside the saved model, or in the process's
		/// current directory when there is no document or it has never been saved (empty PathName).
		/// The file is named after the reference, for example ProjectId "P1" and LineageId "L2"
		/// give "P1 / L2", which becomes "P1 _ L2.txt" because '/' is an invalid file-name
		/// character.
		/// </summary>
		public ErrorCode ExportChangesToFile(string localProjId, int nReferenceId, List<ChangeInfo> changes)
		{
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);

			// generate the file path relative to the Document
			string rvtDocDir = (null != doc) ? doc.PathName : string.Empty;
			if (true == string.IsNullOrEmpty(rvtDocDir))
			{
				rvtDocDir = Directory.GetCurrentDirectory();
			}
			else
			{
				rvtDocDir = Path.GetDirectoryName(rvtDocDir);
			}

			// get the Instance Display Name for naming the export text doc
			string instDisplayName = "";
			// The reference lookup only supplies the file name; any missing repository or
			// reference falls back to the name "unknown".
			var refsRepo = Engine.GetReferencesRepository(localProjId);
			if (null != refsRepo)
			{
				LightboxCore.Model.Reference currRef = refsRepo.FindById(nReferenceId);
				if (null != currRef)
				{
					instDisplayName = currRef.ProjectId + " / " + currRef.LineageId;
				}
			}
			if (true == string.IsNullOrEmpty(instDisplayName))
			{
				instDisplayName = "unknown";
			}
			string changesFilePath = Path.Combine(rvtDocDir, GetFileNameFor(instDisplayName));

			// format changes
			string message = GetChangesMessage(doc, changes);
			if (true == string.IsNullOrEmpty(message))
			{
				message = "Nothing changed!";
			}

			// save the changes into file
			if (false == File.Exists(changesFilePath))
			{
				File.Create(changesFilePath).Dispose();
				using (TextWriter tw = new StreamWriter(changesFilePath))
				{
					tw.WriteLine(message);
				}
			}
			else
			{
				using (TextWriter tw = new StreamWriter(changesFilePath, false))
				{
					tw.WriteLine(message);
				}
			}

			MessageBox.Show("Changes for associated elements were exported to " + changesFilePath);

			return ErrorCode.Success;
		}

		/// <summary>
		/// Propagates only the "Structural Material" property. The element's old and new material
		/// names must both exist as materials in the document, and the element must expose
		/// STRUCTURAL_MATERIAL_PARAM. Unlike the other actions, each change gets its own
		/// transaction, so earlier commits stay when a later change fails. Returns Generic unless
		/// at least one transaction committed.
		/// </summary>
		public ErrorCode PropagateMaterialChanges(string localProjId, int nReferenceId, List<ChangeInfo> changes)
		{
			ErrorCode retCode = ErrorCode.Generic;
			bool bPropagated = true;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			// A null document, a null list or an empty list returns Generic without showing any
			// message.
			if ((null != doc) && (null != changes) && (true == changes.Any()))
			{
				bool bSomePropagated = false;
				foreach (ChangeInfo ci in changes)
				{
					try
					{
						// The repository is fetched again for every change; a null repository
						// skips that change.
						var assocRepo = Engine.GetAssociationsRepository(localProjId);
						if (null != assocRepo)
						{
							// find associated element
							Association assoc = assocRepo.FindByExternalId(nReferenceId, ci.ExternalId).FirstOrDefault();
							if ((null != assoc) && (false == string.IsNullOrEmpty(assoc.LocalId)))
							{
								ElementId locElemId = ElementId.InvalidElementId;
								if (true == ElementId.TryParse(assoc.LocalId, out locElemId))
								{
									if (locElemId > ElementId.InvalidElementId)
									{
										Element associatedElem = doc.GetElement(locElemId);
										if (null != associatedElem)
										{
											// find the property with the material id
											if (null != ci.PropertiesChanges)
											{
												string propName = "Structural Material";

												// On a dictionary, FirstOrDefault with no match
												// returns a default pair whose Key is null, and the
												// IsNullOrEmpty test below rejects that case.
												string propValueKey = ci.PropertiesChanges.FirstOrDefault(x => x.Value.propName == propName).Key;
												ChangeInfo.PropertyOldNewMap mats;
												if ((false == string.IsNullOrEmpty(propValueKey))
													&& ci.PropertiesChanges.TryGetValue(propValueKey, out mats))
												{
													// find associated element's current material by old name
													Autodesk.Revit.DB.Material existingMaterial = LightboxDB.Utils.GetMaterialByName(doc, mats.oldValue);
													if (null != existingMaterial)
													{
														// find the new change material by name
														Autodesk.Revit.DB.Material newMaterial = LightboxDB.Utils.GetMaterialByName(doc, mats.newValue);
														if (null != newMaterial)
														{
															var paramStructMat = associatedElem.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
															if (null != paramStructMat)
															{
																// update the material in the associated element
																using (Transaction tx = new Transaction(doc, "Propagate material changes"))
																{
																	tx.Start();
																	paramStructMat.Set(newMaterial.Id);
																	var status = tx.Commit();
																	if (TransactionStatus.Committed == status)
																	{
																		// bPropagated is set true at the start, so any
																		// committed transaction sets bSomePropagated.
																		bSomePropagated |= bPropagated;
																	}
																}
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
					catch (Exception exc)
					{
						// An exception for one change is posted as a debug warning and the loop
						// goes on with the next change.
						Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(exc.Message, "Alex Example", "2021/07/26", 165,
							"F:\\Ship_4_0\\2027_px64\\RevitAdditions\\Source\\Addins\\Lightbox\\Source\\LightboxUI\\ActionMethods.cs");
					}
				}
				if (true == bSomePropagated)
				{
					retCode = ErrorCode.Success;
					MessageBox.Show("Material changes were propagated!");
				}
				else
				{
					MessageBox.Show("No propagation of material changes");
				}
			}
			return retCode;
		}

		/// <summary>
		/// Copies writable parameter values whose name and group label match a property change onto
		/// the associated element, all in one transaction. The changes list must not be null
		/// because it is enumerated directly. Returns Success on every path.
		/// </summary>
		public ErrorCode PropagateElementParameters(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate element parameters."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							// find element
							var associatedElem = doc.GetElement(associatedId);
							if (null != associatedElem)
							{
								// Returns an empty list when the change has no property changes,
								// so such changes add nothing.
								List<ParamData> lstParams = GetListOfParamsToChange(ci, associatedElem);
								foreach (var p in lstParams)
								{
									// The flag records whether any SetParameterValue call
									// succeeded, which decides whether the transaction
									// commits.
									bPropagated |= SetParameterValue(associatedElem, p);
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}
			return retCode;
		}

		/// <summary>
		/// Moves each associated element by the translation between the centers of its old and new
		/// bounding boxes. Elements whose boxes differ in size or shape get a zero offset and are
		/// not moved. Returns Success on every path.
		/// </summary>
		public ErrorCode PropagatePositionOffset(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate position offset."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							BoundingBoxXYZ origBBox = null;
							BoundingBoxXYZ newBBox = null;
							if (true == GetBBoxesFromChange(ci, out origBBox, out newBBox))
							{
								var offset = CheckBoundingBoxOffset(origBBox, newBBox);
								// A zero offset is skipped, so only actual moves cause a commit.
								if (offset.GetLength() > 0)
								{
									ElementTransformUtils.MoveElement(doc, associatedId, offset);
									bPropagated = true;
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}

			return retCode;
		}

		/// <summary>
		/// Writes "Identity Data" property changes into writable parameters of the same name whose
		/// group label reads "Identity Data". Values are parsed according to the parameter's
		/// storage type. A parse failure is not caught, so the exception leaves the method and the
		/// uncommitted transaction is rolled back when disposed.
		/// </summary>
		public ErrorCode PropagateIdentity(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate identity parameters."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							// find element
							var associatedElem = doc.GetElement(associatedId);
							if (null != associatedElem)
							{
								Dictionary<string, string> identityParams = GetListOfIdentityParamsToChange(ci);

								foreach (KeyValuePair<string, string> ip in identityParams)
								{
									// GetParameters can return several parameters with the same
									// name; every writable one in the matching group is set.
									IList<Autodesk.Revit.DB.Parameter> idParams = associatedElem.GetParameters(ip.Key);
									foreach (var p in idParams)
									{
										if (false == p.IsReadOnly)
										{
											string strGroup = Autodesk.Revit.DB.LabelUtils.GetLabelForGroup(p.Definition.GetGroupTypeId());
											// string.Compare without options is case-sensitive and
											// culture-aware, so the group label must match the
											// displayed text exactly.
											if (0 == string.Compare(strGroup, "Identity Data"))
											{
												switch (p.StorageType)
												{
													case StorageType.Integer:
														p.Set(int.Parse(ip.Value));
														break;
													case StorageType.ElementId:
														p.Set(ElementId.Parse(ip.Value));
														break;
													case StorageType.Double:
														p.Set(double.Parse(ip.Value));
														break;
													default:
														p.Set(ip.Value);
														break;
												}
												bPropagated = true;
											}
										}
									}
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}

			return retCode;
		}

		/// <summary>
		/// Sets the created and demolished phases of associated walls by looking up phases whose
		/// names exactly equal the new values. Elements that are not walls are skipped. The two
		/// phases are set independently, so either one alone counts as a propagation.
		/// </summary>
		public ErrorCode PropagatePhases(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate phases."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							// find element
							var associatedElem = doc.GetElement(associatedId) as Wall;
							if (null != associatedElem)
							{
								GetConstructionPhasesChange(ci, associatedElem, out string newPhaseConstructed, out string newPhaseDemolished);

								// set the new phases we got
								if (false == string.IsNullOrEmpty(newPhaseConstructed))
								{
									// When several phases share a name, the first one the
									// collector returns is used.
									var rvtPhase = new FilteredElementCollector(doc)
										.OfClass(typeof(Phase))
										.Cast<Phase>()
										.FirstOrDefault(x => 0 == string.Compare(x.Name, newPhaseConstructed));
									if (null != rvtPhase)
									{
										associatedElem.CreatedPhaseId = rvtPhase.Id;
										bPropagated = true;
									}
								}
								if (false == string.IsNullOrEmpty(newPhaseDemolished))
								{
									var rvtPhase = new FilteredElementCollector(doc)
										.OfClass(typeof(Phase))
										.Cast<Phase>()
										.FirstOrDefault(x => 0 == string.Compare(x.Name, newPhaseDemolished));
									if (null != rvtPhase)
									{
										associatedElem.DemolishedPhaseId = rvtPhase.Id;
										bPropagated = true;
									}
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}

			return retCode;
		}

		/// <summary>
		/// Changes the type of associated walls to the wall type whose name equals the "Type Name"
		/// identity change. Nothing happens when no wall type has that exact name.
		/// </summary>
		public ErrorCode PropagateWallType(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate type."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							// find element
							var associatedElem = doc.GetElement(associatedId) as Wall;
							if (null != associatedElem)
							{
								// When several "Type Name" entries exist, GetTypeChange returns
								// the last one enumerated.
								string newTypeName = GetTypeChange(ci);

								if (false == string.IsNullOrEmpty(newTypeName))
								{
									var rvtWallType = new FilteredElementCollector(doc)
										.OfClass(typeof(WallType))
										.Cast<WallType>()
										.FirstOrDefault(x => 0 == string.Compare(x.Name, newTypeName));
									if (null != rvtWallType)
									{
										// we found the new type -> set the type to wall
										associatedElem.WallType = rvtWallType;
										bPropagated = true;
									}
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}

			return retCode;
		}

		/// <summary>
		/// Applies matching parameter changes to the wall's type, not to the wall. Every wall of
		/// that type in the document therefore sees the new values.
		/// </summary>
		public ErrorCode PropagateWallTypeParameters(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate type parameters."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							// find element
							var associatedWall = doc.GetElement(associatedId) as Wall;
							if (null != associatedWall)
							{
								// A wall with no resolvable type yields null here, and
								// GetListOfParamsToChange then returns an empty list.
								var associatedType = doc.GetElement(associatedWall.GetTypeId()) as ElementType;
								List<ParamData> lstParams = GetListOfParamsToChange(ci, associatedType);
								foreach (var p in lstParams)
								{
									// As with element parameters, any successful set decides
									// the commit.
									bPropagated |= SetParameterValue(associatedType, p);
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}
			return retCode;
		}


		/// <summary>
		/// Extends or trims straight walls in place from the ratios GetWallLengthChange derives
		/// from the old and new bounding boxes. Curved walls are skipped. The wall's dominant axis
		/// decides whether the ratio pair must be swapped so that each ratio lands on the correct
		/// endpoint.
		/// </summary>
		public ErrorCode PropagateWallLengthChange(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate wall length changes."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							var associatedWall = doc.GetElement(associatedId) as Wall;
							if ((null != associatedWall)
								&& GetWallLengthChange(ci, out double offsetStartRatio, out double offsetEndRatio))
							{
								var rvtLoc = associatedWall.Location as LocationCurve;
								if ((null != rvtLoc) && (rvtLoc.Curve is Line))
								{
									var lineLoc = rvtLoc.Curve as Line;
									var p1 = lineLoc.GetEndPoint(0);
									var p2 = lineLoc.GetEndPoint(1);
									// Whichever of X or Y the wall direction leans toward more is
									// treated as its axis; at exactly 45 degrees the Y branch is
									// taken.
									var vctWallDir = (p2 - p1).Normalize();
									double dot = vctWallDir.DotProduct(XYZ.BasisX);
									double dotY = vctWallDir.DotProduct(XYZ.BasisY);
									if (true == (Math.Abs(dot) > Math.Abs(dotY)))
									{
										//logical X axis
										if (true == (p1.X > p2.X))
										{
											//cut on left will be on the right and right cut is on the left: GROW Left or SHRINK Right
											var tmp = offsetEndRatio;
											offsetEndRatio = offsetStartRatio;
											offsetStartRatio = tmp;
										}
										else
										{
											//grows to the right or shrinks from left or both
										}
									}
									else
									{
										//logical Y axis
										if (true == (p1.Y > p2.Y))
										{
											//cut on left will be on the right: GROW Left or SHRINK Right
											var tmp = offsetEndRatio;
											offsetEndRatio = offsetStartRatio;
											offsetStartRatio = tmp;
										}
										else
										{
											//grows to the right or shrinks from left or both
										}
									}

									// update location
									p1 -= offsetStartRatio * lineLoc.Length * lineLoc.Direction;
									p2 += offsetEndRatio * lineLoc.Length * lineLoc.Direction;
									var newLocation = Line.CreateBound(p1, p2);

									// Assigning a new Curve to the LocationCurve is what moves the
									// wall's endpoints in the model.
									rvtLoc.Curve = newLocation;

									bPropagated = true;
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}
			return retCode;
		}

		/// <summary>
		/// Sets the wall's location line from a WALL_KEY_REF_PARAM change by mapping its displayed
		/// label to a WallLocationLine value. Walls without that change are skipped.
		/// </summary>
		public ErrorCode PropagateWallConstructionLine(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate wall constructin line location changes."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							var associatedWall = doc.GetElement(associatedId) as Wall;
							if (null != associatedWall)
							{
								List<ParamData> lstParams = GetListOfParamsToChange(ci, associatedWall);
								// ParamData is a struct, so FirstOrDefault yields a default value
								// instead of null when nothing matches; the paramId comparison
								// below detects that case.
								ParamData paramLocation = lstParams.FirstOrDefault(x => (int)x.paramId == (int)BuiltInParameter.WALL_KEY_REF_PARAM);
								if ((int)paramLocation.paramId == (int)BuiltInParameter.WALL_KEY_REF_PARAM)
								{
									var p = associatedWall.get_Parameter(paramLocation.paramId);
									if (null != p)
									{
										// The current value is the starting point, so an
										// unrecognised label writes the existing location line
										// back unchanged and still counts as propagated.
										WallLocationLine wallLoc = (WallLocationLine)p.AsInteger();
										switch (paramLocation.value)
										{
											case "Wall Centerline":
												wallLoc = WallLocationLine.WallCenterline;
												break;
											case "Core Centerline":
												wallLoc = WallLocationLine.CoreCenterline;
												break;
											case "Finish Face: Exterior":
												wallLoc = WallLocationLine.FinishFaceExterior;
												break;
											case "Finish Face: Interior":
												wallLoc = WallLocationLine.FinishFaceInterior;
												break;
											case "Core Face: Exterior":
												wallLoc = WallLocationLine.CoreExterior;
												break;
											case "Core Face: Interior":
												wallLoc = WallLocationLine.CoreInterior;
												break;
										}
										p.Set((int)wallLoc);
										bPropagated = true;
									}
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}
			return retCode;
		}

		/// <summary>
		/// Sets the base constraint and top constraint of associated walls to the level whose name
		/// appears in the change value.
		/// </summary>
		public ErrorCode PropagateWallLevelConstraints(string localProjId, int referenceId, List<ChangeInfo> changes)
		{
			var retCode = ErrorCode.Success;

			bool bPropagated = false;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				using (Transaction tx = new Transaction(doc, "Propagate wall level constraints changes."))
				{
					tx.Start();
					foreach (var ci in changes)
					{
						// we should have only one Association
						ElementId associatedId = GetLocalRevitElementId(localProjId, referenceId, ci);
						if (associatedId != ElementId.InvalidElementId)
						{
							var associatedWall = doc.GetElement(associatedId) as Wall;
							if (null != associatedWall)
							{
								var lstParams = GetListOfParamsToChange(ci, associatedWall)
									.Where(x => ((int)x.paramId == (int)BuiltInParameter.WALL_BASE_CONSTRAINT) ||
										((int)x.paramId == (int)BuiltInParameter.WALL_HEIGHT_TYPE));
								foreach (var p in lstParams)
								{
									var param = associatedWall.get_Parameter(p.paramId);
									if (null != param)
									{
										// The top constraint value carries a prefix, for example
										// "Up to level: Level 2" becomes "Level 2". Values without
										// the prefix pass through unchanged.
										string strLevel = p.value.Replace("Up to level: ", "");
										ElementId rvtLevelId = GetLevelId(doc, strLevel);
										// A name that matches no level is skipped rather than
										// clearing the constraint.
										if (ElementId.InvalidElementId != rvtLevelId)
										{
											param.Set(rvtLevelId);
											bPropagated = true;
										}
									}
								}
							}
						}
					}
					if (true == bPropagated)
					{
						var status = tx.Commit();
						if (TransactionStatus.Committed == status)
						{
							retCode = ErrorCode.Success;
						}
					}
				}
			}

			return retCode;
		}


		// helper methods

		// format the changes into text message
		private string GetChangesMessage(Document doc, List<ChangeInfo> changes)
		{
			string message = string.Empty;
			if ((changes != null) && (true == changes.Any()))
			{
				string instDisplayName = "";
				// The name is always empty at this point, so the header always reads "Changes for
				// unknown".
				if (string.IsNullOrEmpty(instDisplayName))
				{
					instDisplayName = "unknown";
				}
				message = "Changes for " + instDisplayName + " : " + "\n";
				message += "ElementsModified : Total Number of Elements = " + changes.Count.ToString() + "\n";
				message += "Elements : " + "\n";
				string elemList = "";
				// Repeated string concatenation copies the growing text on each append, which
				// matters only for very large change lists.
				foreach (var obj in changes)
				{
					elemList += "Id : " + obj.ExternalId + " \n";
					if (obj.ChangeType == ChangeTypeEnum.Delete)
					{
						elemList += "Element deleted" + "\n";
					}
					else
					{
						if (null != obj.PropertiesChanges)
						{
							elemList += "Changes : " + "\n";
							foreach (var prop in obj.PropertiesChanges)
							{
								string oldValue = prop.Value.oldValue;
								// Empty old or new values print as "[]", for example
								// "PropertyValue : [] => 3000".
								if (string.IsNullOrEmpty(oldValue))
								{
									oldValue = "[]";
								}
								string newValue = prop.Value.newValue;
								if (string.IsNullOrEmpty(newValue))
								{
									newValue = "[]";
								}
								elemList += "PropertyCategory : " + prop.Value.propCategory + " \n";
								elemList += "PropertyName : " + prop.Value.propName + " \n";
								elemList += "PropertyValue : " + oldValue + " => " + newValue + " \n";
								elemList += "\n";
							}
						}
						// Deleted elements never reach this, so their geometry is not reported
						// even when present.
						if (true == obj.GeomChange.HasValue)
						{
							elemList += "Changes in geometry (bounding box):" + "\n";

							string strOldBBox = string.Format("({0},{1})",
								FormatBBoxPoint(obj.GeomChange.Value.Key.Min),
								FormatBBoxPoint(obj.GeomChange.Value.Key.Max));
							string strNewBBox = string.Format("({0},{1})",
								FormatBBoxPoint(obj.GeomChange.Value.Value.Min),
								FormatBBoxPoint(obj.GeomChange.Value.Value.Max));

							elemList += strOldBBox + " => " + strNewBBox + "\n";
						}
					}
				}
				message += elemList;
			}
			else
			{
				message = "Nothing changed!";
			}

			return message;
		}

		/// <summary>
		/// Replaces every character that is invalid in file names with an underscore and appends
		/// ".txt"; an empty name would give just ".txt".
		/// </summary>
		private string GetFileNameFor(string instDisplayName)
		{
			string file = instDisplayName;

			// get invalid characters and replace them with underscore
			var eInvChars = Path.GetInvalidFileNameChars();
			foreach (var ic in eInvChars)
			{
				file = file.Replace(ic.ToString(), "_");
			}

			// add extension
			file += ".txt";

			return file;
		}

		/// <summary>
		/// Prints each coordinate with at most two decimals and no trailing zeros, for example
		/// 3.14159 as "3.14" and 4.0 as "4". The decimal separator follows the current culture.
		/// </summary>
		private string FormatBBoxPoint(BoundingBox.Point pt)
		{
			return string.Concat("(",
				pt.x.ToString("0.##"), ",", pt.y.ToString("0.##"), ",", pt.z.ToString("0.##"), ")");
		}

		/// <summary>
		/// Copies the change box's min and max coordinates into a Revit box without scaling or
		/// transform.
		/// </summary>
		private BoundingBoxXYZ GetRevitBBoxFromChangeBBox(BoundingBox changeBBox)
		{
			BoundingBoxXYZ newBBox = new BoundingBoxXYZ()
			{
				Min = new XYZ(changeBBox.Min.x, changeBBox.Min.y, changeBBox.Min.z),
				Max = new XYZ(changeBBox.Max.x, changeBBox.Max.y, changeBBox.Max.z)
			};
			return newBBox;
		}

		/// <summary>
		/// Returns true exactly when the change carries geometry, since both boxes are then created
		/// from its old and new entries.
		/// </summary>
		private bool GetBBoxesFromChange(ChangeInfo ci,
			out BoundingBoxXYZ origBBox, out BoundingBoxXYZ newBBox)
		{
			bool bGotGeomChanged = false;

			origBBox = null; newBBox = null;
			if (true == ci.GeomChange.HasValue)
			{
				origBBox = GetRevitBBoxFromChangeBBox(ci.GeomChange.Value.Key);
				newBBox = GetRevitBBoxFromChangeBBox(ci.GeomChange.Value.Value);
			}
			bGotGeomChanged = (null != origBBox) && (null != newBBox);

			return bGotGeomChanged;
		}

		/// <summary>
		/// Returns the center-to-center translation when the new box is a shifted copy of the old
		/// one, otherwise XYZ.Zero. The so-called area is the length of the box diagonal. Example:
		/// old (0,0,0)-(2,1,1) and new (3,0,0)-(5,1,1) have equal diagonals with a zero cross
		/// product, so the result is (3,0,0).
		/// </summary>
		private XYZ CheckBoundingBoxOffset(BoundingBoxXYZ origBBox, BoundingBoxXYZ newBBox)
		{
			var retOffset = XYZ.Zero;

			var origBounds = origBBox.Max - origBBox.Min;
			var origArea = origBounds.GetLength();

			var newBounds = newBBox.Max - newBBox.Min;
			var newArea = newBounds.GetLength();

			// if areas are not (almost) same
			double eps = 0.001;
			// Only a diagonal that grows by eps or more stops here; a shorter one continues to the
			// direction test.
			if (eps <= (newArea - origArea))
			{
				return retOffset;
			}

			// if we don't have a translation vector
			var vct = newBounds.CrossProduct(origBounds);
			// A non-zero cross product means the diagonals point in different directions, so the
			// box changed shape rather than just moving.
			if (false == vct.IsZeroLength())
			{
				return retOffset;
			}

			// we should have simple translation now
			var origCenter = origBBox.Min + 0.5 * (origBBox.Max - origBBox.Min);
			var newCenter = newBBox.Min + 0.5 * (newBBox.Max - newBBox.Min);

			retOffset = newCenter - origCenter;

			return retOffset;
		}

		/// <summary>
		/// Resolves the first association for this reference and external id to a local ElementId.
		/// Returns InvalidElementId when the document, repository or association is missing, the
		/// local id is empty or unparsable, or the parsed id is not above InvalidElementId.
		/// </summary>
		private ElementId GetLocalRevitElementId(string localProjId, int nReferenceId, ChangeInfo ci)
		{
			// we should have only one Association
			ElementId associatedId = ElementId.InvalidElementId;
			var doc = RevitRepoStorageHelper.GetRevitDocument(localProjId);
			if (null != doc)
			{
				var assocRepo = Engine.GetAssociationsRepository(localProjId);
				if (null != assocRepo)
				{
					Association assoc = assocRepo.FindByExternalId(nReferenceId, ci.ExternalId).FirstOrDefault();
					if ((null != assoc) && (false == string.IsNullOrEmpty(assoc.LocalId)))
					{
						ElementId locElemId = ElementId.InvalidElementId;
						if ((false == ElementId.TryParse(assoc.LocalId, out locElemId)) ||
							(locElemId <= ElementId.InvalidElementId))
						{
							// element is not in associated Revit model
							locElemId = ElementId.InvalidElementId;
						}
						else
						{
							// we found local element id
							associatedId = locElemId;
						}
					}
				}
			}

			return associatedId;
		}

		/// <summary>
		/// Maps each "Identity Data" property name to its new value; a later entry with the same
		/// name overwrites an earlier one.
		/// </summary>
		private Dictionary<string, string> GetListOfIdentityParamsToChange(ChangeInfo ci)
		{
			Dictionary<string, string> paramsRet = new Dictionary<string, string>();
			// A null PropertiesChanges yields an empty result, since foreach over null throws.
			if (null == ci.PropertiesChanges)
			{
				return paramsRet;
			}
			foreach (var prop in ci.PropertiesChanges)
			{
				if (0 == string.Compare(prop.Value.propCategory, "Identity Data"))
				{
					paramsRet[prop.Value.propName] = prop.Value.newValue;
				}
			}
			return paramsRet;
		}

		/// <summary>
		/// Returns the new "Type Name" value, or an empty string when there is none, which callers
		/// treat as no type change.
		/// </summary>
		private string GetTypeChange(ChangeInfo ci)
		{
			string retType = string.Empty;
			if (null == ci.PropertiesChanges)
			{
				return retType;
			}
			foreach (var prop in ci.PropertiesChanges)
			{
				if ((0 == string.Compare(prop.Value.propCategory, "Identity Data"))
					&& (0 == string.Compare(prop.Value.propName, "Type Name")))
				{
					retType = prop.Value.newValue;
				}
			}
			return retType;
		}

		/// <summary>
		/// One writable parameter to update. A paramId left at its default value marks a parameter
		/// that is not built in, so SetParameterValue finds it by name instead.
		/// </summary>
		struct ParamData
		{
			public ElementId elemId;
			public string name;
			public BuiltInParameter paramId;
			public string value;
			public StorageType storageType;
		}

		/// <summary>
		/// For each property change, collects every writable parameter of the element that has that
		/// name and whose group label equals the property category. A single property can therefore
		/// produce several entries, and a null element or null property map produces none.
		/// </summary>
		private List<ParamData> GetListOfParamsToChange(ChangeInfo ci, Element rvtElem)
		{
			List<ParamData> paramsRet = new List<ParamData>();
			if (null == rvtElem || null == ci.PropertiesChanges)
			{
				return paramsRet;
			}
			foreach (var prop in ci.PropertiesChanges)
			{
				string propName = prop.Value.propName;
				string propCategory = prop.Value.propCategory;

				IList<Autodesk.Revit.DB.Parameter> parameters = rvtElem.GetParameters(propName);
				foreach (var p in parameters)
				{
					if (false == p.IsReadOnly)
					{
						string strGroup = Autodesk.Revit.DB.LabelUtils.GetLabelForGroup(p.Definition.GetGroupTypeId());
						if (0 == string.Compare(strGroup, propCategory))
						{
							ParamData pd = new ParamData()
							{
								elemId = p.Element.Id,
								name = propName
							};

							// paramId is set only for built-in parameters. Otherwise it keeps its
							// default, and SetParameterValue looks up by name.
							var itf = p.Definition as InternalDefinition;
							if (null != itf)
							{
								pd.paramId = itf.BuiltInParameter;
							}

							pd.value = prop.Value.newValue;
							pd.storageType = p.StorageType;

							paramsRet.Add(pd);
						}
					}
				}
			}
			return paramsRet;
		}

		/// <summary>
		/// Writes one value by storage type and returns true once the parameter is found, even if
		/// nothing was written. ElementId parameters and integers other than "True" or "False" are
		/// left as they are. Because bSet is set before the switch, a parse or Set exception is
		/// swallowed and the method still returns true.
		/// </summary>
		private bool SetParameterValue(Element rvtElem, ParamData data)
		{
			bool bSet = false;
			try
			{
				// Both INVALID and the default enum value route to a lookup by name, matching how
				// GetListOfParamsToChange leaves paramId unset for parameters that are not built
				// in.
				var eParam = ((BuiltInParameter.INVALID == data.paramId) || (default(BuiltInParameter) == data.paramId))
					? rvtElem.LookupParameter(data.name)
					: rvtElem.get_Parameter(data.paramId);
				if (null != eParam)
				{
					bSet = true;
					switch (data.storageType)
					{
						case StorageType.ElementId:
						{
							break;
						}
						case StorageType.Integer:
						{
							// boolean type?
							if (0 == string.Compare(data.value, "True"))
							{
								eParam.Set(1);
							}
							else if (0 == string.Compare(data.value, "False"))
							{
								eParam.Set(0);
							}
							break;
						}
						case StorageType.Double:
						{
							// double.Parse uses the current culture, so the decimal separator in
							// the stored text must match it.
							eParam.Set(double.Parse(data.value));
							break;
						}
						case StorageType.String:
						{
							eParam.Set(data.value);
							break;
						}
						default:
						{
							break;
						}
					}
				}
			}
			catch (Exception) { }
			return bSet;
		}

		/// <summary>
		/// Returns the old and new "Dimensions"/"Length" values of the last matching entry, or null
		/// when there is none.
		/// </summary>
		private Tuple<string, string> GetLengthParamChange(ChangeInfo ci)
		{
			Tuple<string, string> retParamVals = null;
			if (null == ci.PropertiesChanges)
			{
				return retParamVals;
			}
			foreach (var prop in ci.PropertiesChanges)
			{
				if ((0 == string.Compare(prop.Value.propCategory, "Dimensions"))
					&& (0 == string.Compare(prop.Value.propName, "Length")))
				{
					retParamVals = new Tuple<string, string>(prop.Value.oldValue, prop.Value.newValue);
				}
			}
			return retParamVals;
		}

		/// <summary>
		/// Derives, along the axis whose bounding-box extent changed more, how far the box grew at
		/// its low and high ends as fractions of the original extent. Example: X extent 0..10
		/// becoming -2..10 gives start 0.2 and end 0. A length property change must be present, but
		/// only its presence is checked here.
		/// </summary>
		private bool GetWallLengthChange(ChangeInfo ci, out double offsetStartRatio, out double offsetEndRatio)
		{
			bool bGotChange = false;
			offsetStartRatio = offsetEndRatio = 0;

			if (true == ci.GeomChange.HasValue)
			{
				var lenValues = GetLengthParamChange(ci);
				if (null != lenValues)
				{
					var origBBox = GetRevitBBoxFromChangeBBox(ci.GeomChange.Value.Key);
					var newBBox = GetRevitBBoxFromChangeBBox(ci.GeomChange.Value.Value);
					var bboxDiffs = (newBBox.Max - newBBox.Min) - (origBBox.Max - origBBox.Min);

					// A tie in the absolute extent changes goes to the Y branch.
					if (true == (Math.Abs(bboxDiffs.X) > Math.Abs(bboxDiffs.Y)))
					{
						var origSize = origBBox.Max.X - origBBox.Min.X;
						// A zero original extent gives infinite or NaN ratios, because double
						// division does not throw.
						offsetStartRatio = (origBBox.Min.X - newBBox.Min.X) / origSize;
						offsetEndRatio = (newBBox.Max.X - origBBox.Max.X) / origSize;
					}
					else
					{
						var origSize = origBBox.Max.Y - origBBox.Min.Y;
						offsetStartRatio = (origBBox.Min.Y - newBBox.Min.Y) / origSize;
						offsetEndRatio = (newBBox.Max.Y - origBBox.Max.Y) / origSize;
					}
					bGotChange = true;
				}
			}

			return bGotChange;
		}

		/// <summary>
		/// Returns the id of the first level whose name matches exactly (case-sensitive), or
		/// InvalidElementId when no level does.
		/// </summary>
		private ElementId GetLevelId(Document doc, string levelName)
		{
			ElementId retLevelId = ElementId.InvalidElementId;

			var levels = new FilteredElementCollector(doc)
				.OfClass(typeof(Level))
				.ToElements();
			var level = levels.Where(x => 0 == string.Compare(x.Name, levelName)).FirstOrDefault();
			if (null != level)
			{
				retLevelId = level.Id;
			}

			return retLevelId;
		}

		/// <summary>
		/// Extracts the new created and demolished phase names from built-in phase parameter
		/// changes, leaving empty strings when a phase is absent. The default-struct check after
		/// each FirstOrDefault tells a real match from no match.
		/// </summary>
		private void GetConstructionPhasesChange(ChangeInfo ci, Element rvtElem,
			out string constructed, out string demolished)
		{
			constructed = string.Empty;
			demolished = string.Empty;
			ParamData param;
			param = GetListOfParamsToChange(ci, rvtElem)
				.Where(x => (int)x.paramId == (int)BuiltInParameter.PHASE_CREATED)
				.FirstOrDefault();
			if ((int)param.paramId == (int)BuiltInParameter.PHASE_CREATED)
			{
				constructed = param.value;
			}
			param = GetListOfParamsToChange(ci, rvtElem)
				.Where(x => (int)x.paramId == (int)BuiltInParameter.PHASE_DEMOLISHED)
				.FirstOrDefault();
			if ((int)param.paramId == (int)BuiltInParameter.PHASE_DEMOLISHED)
			{
				demolished = param.value;
			}
		}
	}
}
