using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.SteelConnectionsDB.Tasks;
using System.Linq; // #UNDO
using Autodesk.SteelConnectionsDB.Utils;
using Autodesk.SteelConnectionsDB.Warnings; // #UNDO
using Autodesk.Revit.DB; // #UNDO

namespace Autodesk.SteelConnectionsDB {

  // #UNDO
  
  /// <summary><para/>
  /// Contains infomation related to an undo/redo item.
  ///</summary>  
  internal class UndoItemInfo 
  {   
    // the associated task -associated with the UndoItemInfo -  that will be re/done
    internal IASTask Task { get; set; }         
    // #UNDO_case
    // indicates if on Redo the task will be attached (if True) or detached (if False) from scdm on redo
    internal bool Attach { get; set; }
    // indicates if the undo boject stores actual model changes. 
    //if it does true by default.
    internal bool HasChanges { get; set; }
    /// <summary>
    /// Guids of the steel objects touched by this undo item; created empty in the constructor so
    /// callers can add without a null check.
    /// </summary>
    internal HashSet<Guid> IdsChanged { get; set; }
    /// <summary>
    /// Revit element ids touched by this undo item; also created empty, so a set can be added to
    /// while the item is being filled.
    /// </summary>
    internal HashSet<ElementId> RvtIdsChanged { get; set; }

    internal SteelModelChangesIncrement SmciChanges { get; set; }
    internal SteelModelChangesIncrementInverse SmciChangesInverse { get; set; }
    internal WarningsChanges WarningsChanges { get; set; }    

    internal UndoItemInfo()
    {
      this.Attach = false;
      this.Task = null;
      this.SmciChanges = null;
      this.SmciChangesInverse = null;
      this.IdsChanged = new HashSet<Guid>();                 
      this.RvtIdsChanged = new HashSet<ElementId>();
      // Defaults to true, so an item counts as holding model changes unless a caller clears this
      // flag.
      this.HasChanges = true;
    }
  }
}
