/*
 * Static helpers shared by the project explorer's structures and work-planes panels. They keep the
 * panels currently shown in static fields, rebuild WPF trees from Advance Steel building-structure
 * data, and work out sorted insert positions for new tree nodes. GetTree maps a tree type to a
 * tree owned by CurrentStructuresControl or CurrentWorkPlanesControl, so those fields must be set
 * before the refresh and lookup helpers can do anything. A tree rebuild saves the names of
 * expanded nodes, clears the tree, adds nodes recursively and sets each node's status flags from
 * live model objects inside a safe-code bracket. Most methods catch every exception, pass it to
 * ExceptionHandler and return a default such as null or 0.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Interop;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.BuildingStructure;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.DscExchange;
using Autodesk.AdvanceSteel.DotNetRoots.Utility;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
	/// <summary>
	/// All state here is static, so every panel that calls these helpers reads and writes the same
	/// fields.
	/// </summary>
	public static class Utils
	{
		//this patch addresses the problem of updating correctly the current structures and work planes controls
		public static StructuresControl CurrentStructuresControl = null;
		/// <summary>
		/// FocusToAcad uses this control only when CurrentStructuresControl is null; GetTree uses
		/// it only for the work-plane tree.
		/// </summary>
		public static WorkPlanesControl CurrentWorkPlanesControl = null;

		public static bool wpCreated = false;
		public static bool wpCollapsed = false;
		public static bool singleChanged = false;
		public static bool isSingle = false;

		public static bool lastLevelAbove = true;

		/// <summary>
		/// A static field initializer, so the setting is read once, when the class is first
		/// initialized; a later change to the setting is not seen unless this field is reassigned.
		/// </summary>
		public static double FormLevelCreationDefaultHeight = AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
		public static bool HoldCreateAbove = true;
		public static bool HoldHeight = true;

		/// <summary>
		/// Returns true only when the level has a main working plane with a geometric plane whose
		/// normal is parallel to the Z axis within a tolerance of 1e-5. It returns false when there
		/// is no plane, and also when the level is null, because the NullReferenceException is
		/// caught.
		/// </summary>
		public static bool IsLevelPlaneParallelWithXoY(LevelObject level)
		{
			bool retVal = false;
			try
			{
				if (null != level.MainWorkingPlane)
				{
					Plane wpPlane = level.MainWorkingPlane.GeomPlane;
					if (wpPlane != null)
					{
						// Builds the Z axis that the plane normal is compared against.
						Vector3d zAxis = new Vector3d();
						zAxis.z = 1;
						Tol tol = new Tol(1.0e-5, 1.0e-5);
						retVal = wpPlane.Normal.IsParallelTo(zAxis, tol);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return retVal;
		}

		/// <summary>
		/// Appends the level's absolute main-plane height, formatted in the current document's
		/// length unit, to the name. Example: "Level 1" with display "3000" and symbol "mm" gives
		/// "Level 1 (3000mm)", with no space before the symbol. retVal is changed in a single
		/// assignment, so on any failure the plain name comes back.
		/// </summary>
		public static string GetLevelDisplayString(WPFTreeView tvParent, string sName)
		{
			string retVal = sName;

			try
			{
				// Every BeginSafeCode must be closed by EndSafeCode on success or by
				// HandleSafeCode in the catch.
				LocalTransactionManager.BeginSafeCode();
				// The level is found by name inside the structure that is active in the structures
				// tree, so the panel must be attached to a structures control.
				LevelObject level = ProjectExplorerInquirer.GetLevelObject(tvParent.StructuresControlParent.treeViewStructure.ActiveItemName, sName);
				double height = 0;
				level.CalculateMainPlaneAbsoluteHeight(ref height);

				// The using block disposes the database wrapper once the units have been read.
				using (Autodesk.AdvanceSteel.DocumentManagement.OpenDatabase dbAS = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument().CurrentDatabase)
				{
					UnitsSet units = dbAS.Units;
					string strDisplayString = units.GetUnit(Unit.eUnitType.kLength).GetDisplayString(height, false, false, false, false, ' ', false, false);
					string strSymbol = units.GetUnit(Unit.eUnitType.kLength).Symbol;
					retVal += " (" + strDisplayString.ToString() + strSymbol + ")";
				}
				// If an exception is thrown above, this line is skipped and the catch calls
				// HandleSafeCode.
				LocalTransactionManager.EndSafeCode();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleSafeCode(ex);
			}
			return retVal;
		}

		//static variables to store error message info
		static private string m_strErrorText = "";
		/// <summary>
		/// Together with m_strErrorText, this holds the pending check-out warning until
		/// DisplayCheckOutErrorMessage shows it.
		/// </summary>
		static private Strings m_eStrErrorId;
		/// <summary>
		/// Set after the first display so the warning appears at most once per
		/// SetCheckOutErrorMessageInfo call.
		/// </summary>
		static private bool m_bShown = false;

		/// <summary>
		/// Stores the warning and clears m_bShown, so the next DisplayCheckOutErrorMessage shows it
		/// again.
		/// </summary>
		static public void SetCheckOutErrorMessageInfo(Strings eStrErrorId, string strErrorText)
		{
			m_eStrErrorId = eStrErrorId;
			m_strErrorText = strErrorText;
			m_bShown = false;
		}

		/// <summary>
		/// Shows the stored warning once; repeated calls do nothing until new info is set.
		/// </summary>
		static public void DisplayCheckOutErrorMessage()
		{

			if (!m_bShown)
			{
				// Each text has a hard-coded fallback, used when the prompt database has no entry.
				string sCaption = ReadPrompt(Strings.StringCheckOutWarningTitle, "Warning!");
				string sErrorText = ReadPrompt(m_eStrErrorId, m_strErrorText);
				int udpLock = 0;
				bool bGetResult = false;
				AstExchangeQueueMgd MsgQueue = AstExchangeUtilitiesMgd.getNamedQueue("AstorXRefCommGetStructureResult", udpLock, 1);
				// A nonzero nResult in the named queue suppresses the message box, but the warning
				// still counts as shown.
				if (udpLock != 1 && (int)MsgQueue.getInt("nResult") != 0)
				{
					bGetResult = true;
				}

				if (!bGetResult)
				{
					MessageBox.Show(sErrorText, sCaption, MessageBoxButton.OK, MessageBoxImage.Warning);
				}

				m_bShown = true;
			}
			// The queue is deleted on every call, including calls where the warning was already
			// shown.
			AstExchangeUtilitiesMgd.delNamedQueue("AstorXRefCommGetStructureResult");
		}

		/// <summary>
		/// Reads localized text by its integer key. Text that contains the key's digits is treated
		/// as a missing entry and replaced by strPrompt; for example, key 1234 returning "1234"
		/// gives the fallback. If the lookup throws, or returns null so that Contains throws, the
		/// result is null.
		/// </summary>
		public static string ReadPrompt(Strings prompt, string strPrompt)
		{
			string retPromptText = null;
			try
			{
				int key = (int)prompt;
				retPromptText = AstCrtlDb.Instance.readGUI_PRP(key);
				if (retPromptText.Contains(key.ToString()))
				{
					retPromptText = strPrompt;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return retPromptText;
		}

		/// <summary>
		/// Forwards to whichever panel is current, preferring the structures panel; does nothing
		/// when neither is set.
		/// </summary>
		public static void FocusToAcad()
		{
			try
			{
				if (CurrentStructuresControl != null)
				{
					CurrentStructuresControl.FocusToAcad();
				}
				else if (CurrentWorkPlanesControl != null)
				{
					CurrentWorkPlanesControl.FocusToAcad();
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		/// Returns the title unchanged.
		/// </summary>
		public static string GetFormTitle(string title)
		{
			string sRetVal = null;
			try
			{
				sRetVal = title;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return sRetVal;
		}

		//WPF window owner issue
		public static void SetWindowOwner(Visual owner, Window window)
		{
			// A WPF parent window becomes Owner directly. When the visual is hosted in a non-WPF
			// window, the native handle is set as owner through WindowInteropHelper instead. If
			// the presentation source is not an HwndSource the cast throws and is caught; if the
			// visual has no source, no owner is set.
			try
			{
				var ownerWindow = Window.GetWindow(owner);
				if (ownerWindow != null)
				{
					window.Owner = ownerWindow;
					return;
				}
				HwndSource sourceWindow = (HwndSource)PresentationSource.FromVisual(owner);
				if (sourceWindow != null)
				{
					var windowInteropHelper = new WindowInteropHelper(window);
					windowInteropHelper.Owner = sourceWindow.Handle;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		/// FindResource throws when the key is missing, and that exception is caught and logged.
		/// Null is returned both in that case and when the resource is not a BitmapFrame.
		/// </summary>
		public static BitmapFrame GetImageFromResource(string imageName, Control control)
		{
			BitmapFrame retVal = null;
			try
			{
				object res = null;
				// find embeded image
				res = control.FindResource(imageName);
				if (res != null)
				{
					retVal = res as BitmapFrame;
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return retVal;
		}

		/// <summary>
		/// The style is applied only when the resource exists and is a Style; a missing key is
		/// caught and logged, leaving the element's style unchanged.
		/// </summary>
		public static void SetStyle(FrameworkElement controlToBeStyled, string styleName, Control controlWithResources)
		{
			try
			{
				object res = controlWithResources.FindResource(styleName);
				if (res != null)
				{
					var sp = res as Style;
					if (sp != null)
					{
						controlToBeStyled.Style = sp;
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		/// Builds a horizontal icon-then-text panel. When the image resource is not found, the
		/// panel holds only the text.
		/// </summary>
		public static StackPanel CreateStackPanelWithImageAndText(string sText, string imgName, Control ctrl)
		{
			StackPanel retVal = null;
			try
			{
				retVal = new StackPanel();
				retVal.Orientation = Orientation.Horizontal;

				//1. first we create image
				System.Windows.Controls.Image img = new System.Windows.Controls.Image();
				img.Stretch = System.Windows.Media.Stretch.None;
				img.Source = Utils.GetImageFromResource(imgName, ctrl);
				if (img.Source != null)
				{
					retVal.Children.Add(img);
				}
				img.Stretch = Stretch.Fill;

				//2. then we create text
				TextBlock tb = new TextBlock();
				tb.VerticalAlignment = VerticalAlignment.Center;
				tb.Text = sText;
				tb.Margin = new Thickness(2, 0, 0, 0);

				// The icon is sized from the text's font size: a font size of 12 gives a 16.8 by
				// 16.8 image.
				img.Height = tb.FontSize * 1.4;
				img.Width = tb.FontSize * 1.4;

				retVal.Children.Add(tb);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return retVal;
		}

		/// <summary>
		/// CurrentStructuresControl is dereferenced without a check, so it must be set. After
		/// re-enabling the panel, it refreshes its five trees and then re-evaluates which controls
		/// are enabled.
		/// </summary>
		public static void RefreshStructuresControl()
		{
			CurrentStructuresControl.IsEnabled = true;
			Utils.GetTree(TreeViewType.kStructure).Refresh();
			Utils.GetTree(TreeViewType.kLevel).Refresh();
			Utils.GetTree(TreeViewType.kModelView).Refresh();
			Utils.GetTree(TreeViewType.kQuery).Refresh();
			Utils.GetTree(TreeViewType.kGroup).Refresh();
			Utils.CurrentStructuresControl.EnableDisableControls();
		}

		/// <summary>
		/// Same pattern for the work-planes panel; CurrentWorkPlanesControl must be non-null, and
		/// its texts and enabled state are updated before its tree is refreshed.
		/// </summary>
		public static void RefreshWorkPlanesControl()
		{
			CurrentWorkPlanesControl.IsEnabled = true;
			CurrentWorkPlanesControl.UpdateWorkPlanesTexts();
			CurrentWorkPlanesControl.EnableDisableControls();
			Utils.GetTree(TreeViewType.kWorkPlane).Refresh();
		}

		/// <summary>
		/// Returns null when the owning panel is not set or the type has no mapping; callers such
		/// as the refresh methods call Refresh on the result directly.
		/// </summary>
		public static WPFTreeView GetTree(TreeViewType tvType)
		{
			try
			{
				switch (tvType)
				{
					case TreeViewType.kStructure:
						{
							if (CurrentStructuresControl != null)
								return CurrentStructuresControl.treeViewStructure;
							break;
						}
					case TreeViewType.kLevel:
						{
							if (CurrentStructuresControl != null)
								return CurrentStructuresControl.treeViewLevel;
							break;
						}
					case TreeViewType.kModelView:
						{
							if (CurrentStructuresControl != null)
								return CurrentStructuresControl.treeViewModel;
							break;
						}
					case TreeViewType.kGroup:
						{
							if (CurrentStructuresControl != null)
								return CurrentStructuresControl.treeViewGroups;
							break;
						}
					case TreeViewType.kQuery:
						{
							if (CurrentStructuresControl != null)
								return CurrentStructuresControl.treeViewQueries;
							break;
						}
					case TreeViewType.kWorkPlane:
						{
							if (CurrentWorkPlanesControl != null)
								return CurrentWorkPlanesControl.treeViewWorkPlanes;
							break;
						}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return null;
		}

		/// <summary>
		/// Flat rebuild with one top-level node per structure, named by its parent. Expansion state
		/// is not kept. A null list throws after the clear and leaves the tree empty.
		/// </summary>
		public static void SynchronizeWPFTreeWithAS(WPFTreeView tv, List<BuildingStructureObject> BSOs)
		{
			try
			{
				//we clear current tree
				tv.Items.Clear();

				//we add each item
				foreach (BuildingStructureObject bso in BSOs)
				{
					//first we get tree view type
					TreeViewItemType tvitype = GetTVITypeFromFilerObject(bso);
					string sName = bso.Parent.GetStructureName(bso);
					WPFTreeViewItem tvi = new WPFTreeViewItem(sName, tv, tvitype);
					Utils.SetItemStatus(tvi, bso);
					tv.Items.Add(tvi);
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		/// Full rebuild that keeps expansion. The work-plane tree updates its lock through the
		/// work-planes panel and every other tree through the structures panel. Expanded names are
		/// collected before the clear, because clearing removes the nodes that hold that state. A
		/// null ASNode leaves the tree empty.
		/// </summary>
		public static void SynchronizeWPFTreeWithAS(WPFTreeView tv, BuildingStructureTreeObjectData ASNode)
		{
			try
			{
				if (CurrentStructuresControl != null && tv.TVType != TreeViewType.kWorkPlane)
				{
					CurrentStructuresControl.UpdateLock(tv.TVType);
				}
				else if (CurrentWorkPlanesControl != null && tv.TVType == TreeViewType.kWorkPlane)
				{
					CurrentWorkPlanesControl.UpdateLock(tv.TVType);
				}

				//first we need to find expanded items
				List<string> expandedItems = new List<string>();
				// Expansion is matched only by name, so nodes with equal names at different depths
				// share one expanded state.
				int nCount = tv.Items.Count;
				for (int i = 0; i < nCount; i++)
				{
					WPFTreeViewItem tvi = tv.Items[i] as WPFTreeViewItem;
					if (tvi != null)
					{
						GetExpandedItemsNames(tvi, ref expandedItems);
					}
				}

				//we clear current tree
				tv.Items.Clear();

				//if data is null we return
				if (ASNode == null)
					return;

				foreach(var BSOData in ASNode.Childs)
				{
					TreeViewItemType tvitype = GetTVITypeFromFilerObject(BSOData.RelatedObject);
					WPFTreeViewItem tvi = new WPFTreeViewItem(BSOData.Name, tv, tvitype);
					SetItemStatus(tvi, BSOData.RelatedObject);

					//if model view is related to a level object, do not add it in tag view
					bool bAdd = true;
					// A model view attached to a level is skipped along with its whole subtree.
					if (TreeViewItemType.kModelView == tvi.TVIType && null != BSOData.RelatedObject)
					{
						ModelViewObject model = BSOData.RelatedObject as ModelViewObject;
						if (null != model && null != model.Level)
						{
							bAdd = false;
						}
					}

					if (bAdd)
					{
						tv.Items.Add(tvi);
						SynchronizeWPFTreeNodeWithAS(tvi, BSOData, expandedItems);
						// Set after the children are built, so a node reopens only if it was
						// expanded before and still has children.
						tvi.IsExpanded = (expandedItems.Contains(BSOData.Name) && tvi.Items.Count > 0);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		/// Recursive step under one parent node; each child joins the same owning tree. An
		/// exception stops the remaining siblings at this depth only, because the caller's loop
		/// keeps going.
		/// </summary>
		private static void SynchronizeWPFTreeNodeWithAS(WPFTreeViewItem tvi, BuildingStructureTreeObjectData ASNode, List<string> expandedItems)
		{
			if (ASNode == null)
				return;
			try
			{
				foreach (var BSOData in ASNode.Childs)
				{
					TreeViewItemType tvitype = GetTVITypeFromFilerObject(BSOData.RelatedObject);
					WPFTreeViewItem tvi_child = new WPFTreeViewItem(BSOData.Name, tvi.WPFParentTree, tvitype);
					SetItemStatus(tvi_child, BSOData.RelatedObject);

					//if model view is related to a level object, do not add it in tag view
					bool bAdd = true;
					if (TreeViewItemType.kModelView == tvi_child.TVIType && null != BSOData.RelatedObject)
					{
						Autodesk.AdvanceSteel.BuildingStructure.ModelViewObject model = BSOData.RelatedObject as Autodesk.AdvanceSteel.BuildingStructure.ModelViewObject;
						if (null != model && null != model.Level)
						{
							bAdd = false;
						}
					}

					if (bAdd)
					{
						tvi.Items.Add(tvi_child);
						SynchronizeWPFTreeNodeWithAS(tvi_child, BSOData, expandedItems);
						tvi_child.IsExpanded = (expandedItems.Contains(BSOData.Name) && tvi_child.Items.Count > 0);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		/// Adds status flags by model object kind, comparing against the current structure, level
		/// and work planes. The checks read the model, so they run inside a safe-code bracket.
		/// Nulls give no status.
		/// </summary>
		private static void SetItemStatus(WPFTreeViewItem item, FilerObject source)
		{
			if (source == null || item == null)
			{
				return;
			}
			try
			{
				LocalTransactionManager.BeginSafeCode();
				if ((int)FilerObject.eObjectType.kStructureObject == (int)source.Type())
				{
					Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureObject structure = source as Autodesk.AdvanceSteel.BuildingStructure.BuildingStructureObject;
					if (null != structure)
					{
						BuildingStructureManager manager = BuildingStructureManager.getBuildingStructureManager();
						if (manager != null)
						{
							BuildingStructureObject activeStructure = manager.CurrentBSO;
							if (null != activeStructure)
							{
								// Read-only takes precedence: a read-only structure is never
								// flagged active or on, even when it is the current one.
								if (structure.IsReadOnlyInWorkingDb())
								{
									item.AddStatus(TreeViewItemStatus.kReadOnly);
								}
								else if (activeStructure.GetObjectId().AsOldId() == structure.GetObjectId().AsOldId())
								{
									item.AddStatus(TreeViewItemStatus.kActive);
									item.AddStatus(TreeViewItemStatus.kOn);
								}
							}
						}
					}
				}
				else if ((int)FilerObject.eObjectType.kLevelObject == (int)source.Type())
				{
					LevelObject level = source as LevelObject;
					if (null != level)
					{
						BuildingStructureManager manager = BuildingStructureManager.getBuildingStructureManager();
						if (manager != null)
						{
							BuildingStructureObject activeStructure = manager.CurrentBSO;
							// Objects are matched by old object id, so the level is active only
							// when it is the current level of the current structure.
							if (null != activeStructure && null != activeStructure.CurrentLevel && activeStructure.CurrentLevel.GetObjectId().AsOldId() == level.GetObjectId().AsOldId())
							{
								item.AddStatus(TreeViewItemStatus.kActive);
							}
							// A level counts as on when its own model view is visible.
							if (null != level.ModelView && level.ModelView.Visible != 0)
							{
								item.AddStatus(TreeViewItemStatus.kOn);
							}
							if (level.IsReadOnlyInWorkingDb())
							{
								item.AddStatus(TreeViewItemStatus.kReadOnly);
							}
							if (BuildingStructureFunctionalities.isLevelMarked(level) != 0)
							{
								item.AddStatus(TreeViewItemStatus.kMarked);
							}
						}
					}
				}
				else if ((int)FilerObject.eObjectType.kModelViewObject == (int)source.Type())
				{
					ModelViewObject model = source as ModelViewObject;
					if (null != model && null != BuildingStructureManager.getBuildingStructureManager())
					{
						if (null != model && model.Visible != 0)
						{
							item.AddStatus(TreeViewItemStatus.kOn);
						}
						if (model.IsReadOnlyInWorkingDb())
						{
							item.AddStatus(TreeViewItemStatus.kReadOnly);
						}
						if (null != model.Level && BuildingStructureFunctionalities.isLevelMarked(model.Level) != 0)
						{
							item.AddStatus(TreeViewItemStatus.kMarked);
						}
					}
				}
				else if ((int)FilerObject.eObjectType.kWorkingPlane == (int)source.Type())
				{
					WorkingPlane workPlane = source as WorkingPlane;
					if (null != workPlane)
					{
						BuildingStructureManager manager = BuildingStructureManager.getBuildingStructureManager();
						if (null != manager)
						{
							BuildingStructureObject activeStructure = manager.CurrentBSO;
							if (null != activeStructure)
							{
								// Both the upper and lower current working planes flag an item
								// active; if they are the same plane, kActive is added twice.
								if (workPlane == activeStructure.CurrentUpperWorkingPlane)
								{
									item.AddStatus(TreeViewItemStatus.kActive);
								}
								if (workPlane == activeStructure.CurrentLowerWorkingPlane)
								{
									item.AddStatus(TreeViewItemStatus.kActive);
								}
								if (workPlane.Visible != 0)
								{
									item.AddStatus(TreeViewItemStatus.kOn);
								}
								if (workPlane.IsReadOnlyInWorkingDb())
								{
									item.AddStatus(TreeViewItemStatus.kReadOnly);
								}
							}
						}
					}
				}
				else if ((int)FilerObject.eObjectType.kObjectsGroup == (int)source.Type())
				{
					ObjectsGroup group = source as ObjectsGroup;
					if (null != group)
					{
						if (group.Visible != 0)
						{
							item.AddStatus(TreeViewItemStatus.kOn);
						}
						if (group.IsReadOnlyInWorkingDb())
						{
							item.AddStatus(TreeViewItemStatus.kReadOnly);
						}
					}
				}
				else if ((int)FilerObject.eObjectType.kObjectsQuery == (int)source.Type())
				{
					ObjectsQuery query = source as ObjectsQuery;
					if (null != query)
					{

						if (query.Visible != 0)
						{
							item.AddStatus(TreeViewItemStatus.kOn);
						}
						if (query.IsReadOnlyInWorkingDb())
						{
							item.AddStatus(TreeViewItemStatus.kReadOnly);
						}
					}
				}
				LocalTransactionManager.EndSafeCode();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleSafeCode(ex);
			}
		}

		/// <summary>
		/// A null object or an unmapped type maps to kFolder.
		/// </summary>
		public static TreeViewItemType GetTVITypeFromFilerObject(FilerObject obj)
		{
			TreeViewItemType retVal = TreeViewItemType.kFolder;
			if (null != obj)
			{
				switch (obj.Type())
				{
					case FilerObject.eObjectType.kStructureObject:
						retVal = TreeViewItemType.kStructure;
						break;
					case FilerObject.eObjectType.kLevelObject:
						retVal = TreeViewItemType.kLevel;
						break;
					case FilerObject.eObjectType.kModelViewObject:
						retVal = TreeViewItemType.kModelView;
						break;
					case FilerObject.eObjectType.kObjectsQuery:
						retVal = TreeViewItemType.kQuery;
						break;
					case FilerObject.eObjectType.kObjectsGroup:
						retVal = TreeViewItemType.kGroups;
						break;
					case FilerObject.eObjectType.kWorkingPlane:
						retVal = TreeViewItemType.kWorkPlane;
						break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Depth-first walk that records a node's name before its children's names.
		/// </summary>
		private static void GetExpandedItemsNames(WPFTreeViewItem tvi, ref List<string> expandedItems)
		{
			try
			{
				if (tvi.IsExpanded)
				{
					expandedItems.Add(tvi.TVIName);
				}

				int nCount = tvi.Items.Count;
				for (int i = 0; i < nCount; i++)
				{
					WPFTreeViewItem tvi_child = tvi.Items[i] as WPFTreeViewItem;
					if (tvi_child != null)
					{
						GetExpandedItemsNames(tvi_child, ref expandedItems);
					}
				}
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
		}

		/// <summary>
		/// Fixed folders are the level-tree folders of the active structure. For a fixed folder,
		/// only the fixed siblings are kept, and the result is its index in that sorted list.
		/// Otherwise fixed folders are assumed to come first: siblings [A, B fixed; x; z] with new
		/// "y" give 2 fixed plus index 1 in [x, y, z], which is 3.
		/// </summary>
		public static int GetFolderInsertPosition(string folderName, BuildingStructureTreeObjectData parentFolder, bool isAFixedFolder)
		{
			int retVal = 0;
			try
			{
				LocalTransactionManager.BeginSafeCode();
				List<string> subFolders = new List<string>();
				ProjectExplorerInquirer.GetSubFolders(parentFolder, false, ref subFolders);

				// keep only fixed folders
				List<string> fixedFolders = ProjectExplorerInquirer.GetFolders(ProjectExplorerInquirer.GetActiveStructureName(), TreeViewType.kLevel);
				if (isAFixedFolder)
				{
					if (fixedFolders != null)
					{
						var copy = new List<string>();
						copy.AddRange(subFolders);
						foreach (string item in copy)
						{
							if (!fixedFolders.Contains(item))
							{
								subFolders.Remove(item);
							}
						}
					}
				}
				else
				{
					// Holds the total sibling count for now; subtracting the count left after
					// removal turns it into the number of fixed siblings.
					int nFixedFoldersCount = subFolders.Count;
					if (fixedFolders != null)
					{
						int nFixedFoldersToRemoveCount = fixedFolders.Count;
						for (int i = 0; i < nFixedFoldersToRemoveCount; i++)
						{
							// Remove drops only the first match, so a duplicated name is counted
							// once.
							subFolders.Remove(fixedFolders[i]);
						}
					}
					nFixedFoldersCount -= subFolders.Count;

					//we save the number of fixed folders to add to the index
					retVal = nFixedFoldersCount;
				}

				//insert folder
				subFolders.Add(folderName);
				// The default comparer is culture-sensitive, so the order follows the current
				// culture.
				subFolders.Sort();
				retVal += subFolders.IndexOf(folderName);
				LocalTransactionManager.EndSafeCode();
			}
			catch (Exception ex)
			{
				ExceptionHandler.HandleSafeCode(ex);
			}
			return retVal;
		}

		/// <summary>
		/// Sorted index among the sibling folders, with no fixed-folder handling: siblings [b, d]
		/// with new "c" give 1.
		/// </summary>
		public static int GetFolderInsertPosition(string folderName, BuildingStructureTreeObjectData parentFolder)
		{
			int retVal = 0;

			try
			{
				//folders & groups have no suffix
				List<string> subFolders = new List<string>();
				ProjectExplorerInquirer.GetSubFolders(parentFolder, false, ref subFolders);
				subFolders.Add(folderName);
				subFolders.Sort();
				retVal = subFolders.IndexOf(folderName);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return retVal;
		}

		/// <summary>
		/// Returns the number of sibling folders, which places the new item directly after all
		/// folders.
		/// </summary>
		public static int GetItemInsertPosition(string itemName, BuildingStructureTreeObjectData parentFolder)
		{
			int retVal = 0;

			try
			{
				List<string> subFolders = new List<string>();
				ProjectExplorerInquirer.GetSubFolders(parentFolder, false, ref subFolders);
				retVal = subFolders.Count;
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return retVal;
		}

		// this function takes into account group tree view is different in that folders & groups share the same name space
		public static int GetItemInsertPosition(string itemName, BuildingStructureTreeObjectData parentFolder, TreeViewType tv)
		{
			//we return if it is not a group tree view
			if (tv != TreeViewType.kGroup)
				return GetItemInsertPosition(itemName, parentFolder);

			//folders & groups have no suffix
			int retVal = 0;

			// In group trees the item goes after all folders, then in sorted order among the
			// existing items: 2 folders and items [g1, g3] with new "g2" give 2 + 1 = 3. Other
			// tree types use the plain overload.
			try
			{
				List<string> subFolders = new List<string>();
				ProjectExplorerInquirer.GetSubFolders(parentFolder, false, ref subFolders);
				retVal = subFolders.Count;

				List<string> sortedList = new List<string>();
				ProjectExplorerInquirer.GetSubItems(parentFolder, false, false, ref sortedList);
				sortedList.Add(itemName);
				sortedList.Sort();
				retVal += sortedList.IndexOf(itemName);
			}
			catch (Exception ex)
			{
				ExceptionHandler.Handle(ex);
			}
			return retVal;
		}

		/// <summary>
		/// Forwards to AstorBase, which fills the list of working-plane link methods.
		/// </summary>
		public static void GetWorkingPlaneLinkMethods(out List<string> methods)
		{
			AstorBase.Instance.GetWorkingPlaneLinkMethods(out methods);
		}
	}
}
