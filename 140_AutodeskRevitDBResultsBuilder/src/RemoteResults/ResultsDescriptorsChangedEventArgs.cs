/*
 * Carries one descriptor-change notification: the action is fixed at construction, while the
 * document and descriptor list are assigned by the raiser afterwards and may stay null.
 */
using System;
using System.Collections.Generic;
namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
   using ResultsDescriptorsChanged = EventHandler<ResultsDescriptorsChangedEventArgs>;

   public class ResultsDescriptorsChangedEventArgs: EventArgs
   {
      public ResultsDescriptorsChangedEventArgs(ResultsDescriptorsChangedAction action)
      {
         Action = action;
      }

      public Document Document
      {
         get;
         set;
      }

      /// <summary>
      /// The private setter leaves the constructor as the only place that sets it.
      /// </summary>
      public ResultsDescriptorsChangedAction Action
      {
         get;
         private set;
      }

      public List<ResultsPackageDescriptor> Descriptors
      {
         get;
         set;
      }
   }
}
