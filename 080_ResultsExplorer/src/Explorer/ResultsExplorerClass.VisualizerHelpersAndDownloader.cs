/*
 * Turns the results the user selected in the dialog grid into display names, legend text and Revit
 * result types, and queues their asynchronous download. Downloader_InitializeAsyncDownload reads
 * the selected NitrogenId and the load cases in Project_Header. It registers one download per
 * grid-selected result on the DownloadCallbackManager, each with Downloader_DownloadAsync as its
 * work and a regular or complementary completion handler. When a download runs, it reports
 * completion through its callback and copies the load case's min/max extremes into the grid row
 * once. Visualizer helpers name results, step the progress bar, build the SpatialFieldManager
 * legend text and show a no-model message once, while the converters map SDX physical ids onto
 * Revit ResultsBuilder enums.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.ResultsBuilder;
using ResultsExplorer.Avf;
using ResultsExplorer.Sdx;
using ResultsExplorer.Dialog;
using ResultsExplorer.Forms;
using ResultsExplorer.Resources;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// Klasa reprezentujca wyniki.
    /// </summary>
    public partial class ResultsExplorerClass : AvfClient
    {
        /// <summary>
        /// Builds the display name for a physical result id, returning an empty string when the id
        /// is not a defined EPhysical member. With complementary set, the name is built from the
        /// base result given by GetResultFromIdEnvelope plus an envelope prefix. Otherwise it is
        /// built from the id itself. A category word (bars, nodes, surfaces) is inserted only for
        /// the displacement groups.
        /// </summary>
        string Visualizer_GetResultName( int idPhysical, bool complementary )
        {
            // Stays empty when the id is undefined, or when the envelope type matches neither
            // I_ENV_BOTTOM nor I_ENV_TOP in the complementary branch.
            string resultName = String.Empty;

            // Revit representation of the result as string.
            if( Enum.IsDefined( typeof( SdxData.EPhysical ), idPhysical ) )
            {
                SdxData.EPhysical physical = ( SdxData.EPhysical )idPhysical;

                if( complementary )
                {
                    // Switches on the base result rather than on the envelope id, so every
                    // envelope variant of a displacement falls into the same category group.
                    switch( SdxData.GetResultFromIdEnvelope( idPhysical ) )
                    {
                        // members displacements
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                        {
                            // The envelope type decides the MAX or MIN word: I_ENV_BOTTOM yields
                            // String_MAX and I_ENV_TOP yields String_MIN.
                            switch( SdxData.GetEnvelopeTypeFromPhysical( physical ) )
                            {
                                case SdxData.EEnvelopeType.I_ENV_BOTTOM:
                                    // Produces four parts, e.g. envelope text, MAX text, bars
                                    // text, then the friendly form of the trimmed base enum name.
                                    resultName = string.Format( "{0} {1} {2} {3}",
                                        Resources.Resources.String_Envelope,
                                        Resources.Resources.String_MAX,
                                        Resources.Resources.String_Bars,
                                        GetFriendlyName( SdxData.GetResultFromIdEnvelope( idPhysical ).ToString().Trim() ) );
                                        break;

                                case SdxData.EEnvelopeType.I_ENV_TOP:
                                    resultName = string.Format( "{0} {1} {2} {3}",
                                        Resources.Resources.String_Envelope,
                                        Resources.Resources.String_MIN,
                                        Resources.Resources.String_Bars,
                                        GetFriendlyName( SdxData.GetResultFromIdEnvelope( idPhysical ).ToString().Trim() ) );
                                    break;
                            }
                        }
                        break;

                        // nodes displacements
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                        {
                            // Same MAX/MIN selection as for bars, with the nodes category word.
                            switch( SdxData.GetEnvelopeTypeFromPhysical( physical ) )
                            {
                                case SdxData.EEnvelopeType.I_ENV_BOTTOM:
                                    resultName = string.Format( "{0} {1} {2} {3}",
                                        Resources.Resources.String_Envelope,
                                        Resources.Resources.String_MAX,
                                        Resources.Resources.String_Nodes,
                                        GetFriendlyName( SdxData.GetResultFromIdEnvelope( idPhysical ).ToString().Trim() ) );
                                    break;

                                case SdxData.EEnvelopeType.I_ENV_TOP:
                                    resultName = string.Format( "{0} {1} {2} {3}",
                                        Resources.Resources.String_Envelope,
                                        Resources.Resources.String_MIN,
                                        Resources.Resources.String_Nodes,
                                        GetFriendlyName( SdxData.GetResultFromIdEnvelope( idPhysical ).ToString().Trim() ) );
                                    break;
                            }
                        }
                        break;

                        // shell displacements.
                        case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX:
                        case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY:
                        case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ:
                        {
                            // Same MAX/MIN selection, with the surfaces category word.
                            switch( SdxData.GetEnvelopeTypeFromPhysical( physical ) )
                            {
                                case SdxData.EEnvelopeType.I_ENV_BOTTOM:
                                    resultName = string.Format( "{0} {1} {2} {3}",
                                        Resources.Resources.String_Envelope,
                                        Resources.Resources.String_MAX,
                                        Resources.Resources.String_Surfaces,
                                        GetFriendlyName( SdxData.GetResultFromIdEnvelope( idPhysical ).ToString().Trim() ) );
                                    break;

                                case SdxData.EEnvelopeType.I_ENV_TOP:
                                    resultName = string.Format( "{0} {1} {2} {3}",
                                        Resources.Resources.String_Envelope,
                                        Resources.Resources.String_MIN,
                                        Resources.Resources.String_Surfaces,
                                        GetFriendlyName( SdxData.GetResultFromIdEnvelope( idPhysical ).ToString().Trim() ) );
                                    break;
                            }
                        }
                        break;

                        // default names.
                        default:
                        {
                            // Results outside the displacement groups get only three parts:
                            // envelope text, MAX or MIN text, and the friendly base name.
                            switch( SdxData.GetEnvelopeTypeFromPhysical( physical ) )
                            {
                                case SdxData.EEnvelopeType.I_ENV_BOTTOM:
                                    resultName = string.Format( "{0} {1} {2}",
                                        Resources.Resources.String_Envelope,
                                        Resources.Resources.String_MAX,
                                        GetFriendlyName( SdxData.GetResultFromIdEnvelope( idPhysical ).ToString().Trim() ) );
                                    break;

                                case SdxData.EEnvelopeType.I_ENV_TOP:
                                    resultName = string.Format( "{0} {1} {2}",
                                        Resources.Resources.String_Envelope,
                                        Resources.Resources.String_MIN,
                                        GetFriendlyName( SdxData.GetResultFromIdEnvelope( idPhysical ).ToString().Trim() ) );
                                    break;
                            }
                        }
                        break;
                    }
                }
                else
                {
                    // Non-complementary names are chosen from the id itself, without any envelope
                    // lookup.
                    switch( physical )
                    {
                        // members displacements
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_BAR_UZ:
                            // Two parts: the bars category word followed by the friendly form of
                            // the enum member name.
                            resultName = string.Format( "{0} {1}", Resources.Resources.String_Bars, GetFriendlyName( ( (SdxData.EPhysical)idPhysical ).ToString().Trim() ) );
                            break;

                            // nodes displacements
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UX:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UY:
                        case SdxData.EPhysical.I_EVT_DISPLACEMENT_NODE_UZ:
                            resultName = string.Format( "{0} {1}", Resources.Resources.String_Nodes, GetFriendlyName( ( (SdxData.EPhysical)idPhysical ).ToString().Trim() ) );
                            break;

                            // shell displacements.
                        case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UX:
                        case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UY:
                        case SdxData.EPhysical.I_FRT_DISPLACEMENT_NODE_UZ:
                            resultName = string.Format( "{0} {1}", Resources.Resources.String_Surfaces, GetFriendlyName( ( (SdxData.EPhysical)idPhysical ).ToString().Trim() ) );
                            break;

                            // concentrated load on members.
                        case SdxData.EPhysical.I_LTD_POINT_LOAD_BAR_FZ:
                            // The four load results below use fixed resource strings instead of a
                            // name derived from the enum member.
                            resultName = Resources.Resources.ConcentratedMembers;
                            break;

                            // concentrated load on surfaces.
                        case SdxData.EPhysical.I_LTD_POINT_LOAD_SURF_FZ:
                            resultName = Resources.Resources.ConcentratedSurfaces;
                            break;

                            // linear load on members.
                        case SdxData.EPhysical.I_LTD_LOAD_BAR_FZ:
                            resultName = Resources.Resources.LinearMembers;
                            break;

                            // linear load on surfaces.
                        case SdxData.EPhysical.I_LTD_LOAD_SURF_FZ:
                            resultName = Resources.Resources.LinearSurfaces;
                            break;

                        default:
                            // Any other defined id is shown by the friendly form of its trimmed
                            // enum member name.
                            resultName = GetFriendlyName( ( (SdxData.EPhysical)idPhysical ).ToString().Trim() );
                            break;
                    }
                }
            }

            return resultName;
        }

        /// <summary>
        /// Advances the dialog progress bar by one step and refreshes the status text. It does
        /// nothing while the results dialog is hidden.
        /// </summary>
        private void Visualizer_ProgressStep()
        {
            // Dialog_ResultsForm visibility defines the loading visibility.
            if( Dialog_IsVisible() )
            {
                // Goes through Dialog_TryToInvoke instead of calling the form directly, with an
                // empty argument array because the step method takes no parameters.
                Dialog_TryToInvoke( new Action( Dialog_ResultsForm.PerformStatusProgressStep ), new object[0] );

                // Get the progress data.
                int done, inner, count, total;

                // Get the progress data.
                if( Dialog_ResultsForm.GetStatusProgressData( out done, out inner, out count, out total ) )
                {
                    // print progress
                    string progress = string.Format( Resources.Resources.FORMAT_Dialog_SetData, count / (double)inner );
                    // count is cast to double before dividing, so the ratio is fractional: count 3
                    // and inner 4 give 0.75 for the format string, not the integer result 0.
                    Dialog_TryToInvoke( new DelegateToSetText( Dialog_ResultsForm.SetStatusText ), new object[] { progress } );
                }
            }
        }

        /// <summary>
        /// Gets the SpatialFieldManager.
        /// Note: the SpatialFieldManager is your gateway to setting and retrieving the results in a spatial manner. 
        /// Any model post-processing app will work primarily with the SpatialFieldManager.Do all this if there are no SpatialFieldManager in the current results.
        /// </summary>
        /// <returns>The Spatial Field Manager.</returns>
        SpatialFieldManager Visualizer_GetSpatialFieldManager( UIApplication app )
        {
            // The analysis, model and load case used for the legend come from the item currently
            // selected in the dialog's project and view.
            NitrogenId id = NitrogenId.GetSelected( Dialog_DataSet.Project, Dialog_DataSet.View );

            string message = String.Empty;
            string[] info = null;
            // A single load case whose key value is -1 marks an envelope-only result. Its legend
            // text omits a load case name, and the analysis coherency check picks between the
            // coherent and incoherent wording.
            if( ( Dialog_DataSet.Project.DataLoadCase[id.AnalysisGuid].Count == 1 )
                && ( Dialog_DataSet.Project.DataLoadCase[id.AnalysisGuid].Keys.ElementAt( 0 ).Value == -1 ) )
            {
                // envelope only result
                message = OnEvent_Dialog_ProvideAnalysisCoherency( id.AnalysisGuid ) ? ResultsExplorer.Resources.Resources.Info_LegendNameWithoutLoads : ResultsExplorer.Resources.Resources.Info_LegendNameIncoherentWithoutLoads;
                info = new string[] { string.Format( message,
                    Dialog_DataSet.Project.DataModel[id.Model],
                    Dialog_DataSet.Project.DataAnalysis[id.Model][id.AnalysisGuid],
                    Dialog_DataSet.Project.DataAnalysisParameters[id.AnalysisGuid].AnalysisInfo )
                };
            }
            else if( Dialog_DataSet.Project.DataLoadCase[id.AnalysisGuid].Count > 0 )
            {
                // With real load cases, the legend format receives four values: model, analysis,
                // selected load case and analysis info.
                message = OnEvent_Dialog_ProvideAnalysisCoherency( id.AnalysisGuid ) ? ResultsExplorer.Resources.Resources.Info_LegendName : ResultsExplorer.Resources.Resources.Info_LegendNameIncoherent;
                info = new string[] { string.Format( message,
                    Dialog_DataSet.Project.DataModel[id.Model],
                    Dialog_DataSet.Project.DataAnalysis[id.Model][id.AnalysisGuid],
                    Dialog_DataSet.Project.DataLoadCase[id.AnalysisGuid][id.LoadCase],
                    Dialog_DataSet.Project.DataAnalysisParameters[id.AnalysisGuid].AnalysisInfo )
                };
            }

            // With no load cases, neither branch runs and info is passed on as null.
            return GetSpatialFieldManager( app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView, info, null );
        }

        /// <summary>
        /// Shows the given caption/text pair at most once while Visualizer_IsShowNoModelMessage
        /// stays false. The flag is cleared right after the message is handled.
        /// </summary>
        void Visualizer_ShowNoModelMessage(KeyValuePair<string, string> message)
        {
            if( Visualizer_IsShowNoModelMessage )
            {
                HandleMessage( message );

                Visualizer_IsShowNoModelMessage = false;
            }
        }

        /// <summary>
        /// Gets the downloader manager.
        /// </summary>
        DownloadCallbackManager Downloader_Manager { get; set; }


        /// <summary>
        /// Initialize asynchronous download of results from server.
        /// </summary>
        /// <param name="manager">Callback manager.</param>
        /// <param name="results">List of received regular results.</param>
        /// <param name="complementaryResults">List of received complementary results.</param>
        /// <returns>True if everything goes well, false otherwise.</returns>
        protected virtual bool Downloader_InitializeAsyncDownload( DownloadCallbackManager manager, out List<DialogGridTreeResult> results, out List<DialogGridTreeResult> complementaryResults )
        {
            // Both outputs are set to null first, so every return path leaves them assigned. Each
            // successful branch fills only one of them.
            results = null;
            complementaryResults = null;

            // The selected id supplies the analysis and load case given to every download created
            // below.
            NitrogenId id = NitrogenId.GetSelected( Dialog_DataSet.Project, Dialog_DataSet.View );

            // The same -1 single-load-case marker used for the legend means envelope-only data.
            // Every grid-selected result is then queued with the regular completion handler.
            if( ( Project_Header.LoadCase.Count == 1 ) && ( Project_Header.LoadCase[0].Id.Value == -1 ) )
            {
                // get all results from the Grid
                var gridResultCallbacks = Dialog_ResultsForm.GetGridSelectedResultCallback( manager );

                foreach( DialogGridTreeResult gridResult in gridResultCallbacks.Keys )
                {
                    // Registers a download whose work delegate is Downloader_DownloadAsync and
                    // whose progress callback is the one the grid created for this result.
                    var download = manager.CreateAsyncDownload( id, gridResult, Downloader_DownloadAsync, gridResultCallbacks[gridResult] );

                    DialogProgressCallbackManager.Callback callback = download.Callback;

                    // The completing handler is attached after creation, on the callback object
                    // the download exposes.
                    callback.OnCompleting += new DialogProgressCallbackManager.Callback.OnCompletingHandler( Downloader_OnCompleting_ResultRegular );
                }

                results = gridResultCallbacks.Keys.ToList();
            }
            else if( Project_Header.LoadCase.Count > 0 )
            {
                // Single requires exactly one load case matching the selected id. LINQ throws
                // InvalidOperationException when there is none or more than one.
                SdxLoadCase loadCase = Project_Header.LoadCase.Single( item => item.Id.Equals( id.LoadCase ) );

                if( loadCase.IsNotEmpty )
                {
                    // For an envelope load case, each grid result chooses its handler from its own
                    // IsEnvelope flag: envelope rows complete as complementary results, the rest
                    // as regular results.
                    if( loadCase.IsEnvelope )
                    {
                        // get all results from the Grid
                        var gridResultCallbacks = Dialog_ResultsForm.GetGridSelectedResultCallback( manager );

                        foreach( DialogGridTreeResult file in gridResultCallbacks.Keys )
                        {
                            if( file.IsEnvelope )
                            {
                                DownloadCallbackManager.AsyncDownload download = manager.CreateAsyncDownload( id, file, Downloader_DownloadAsync, gridResultCallbacks[file] );

                                DialogProgressCallbackManager.Callback callback = download.Callback;

                                callback.OnCompleting += new DialogProgressCallbackManager.Callback.OnCompletingHandler( Downloader_OnCompleting_ResultComplementary );
                            }
                            else
                            {
                                DownloadCallbackManager.AsyncDownload download = manager.CreateAsyncDownload( id, file, Downloader_DownloadAsync, gridResultCallbacks[file] );

                                DialogProgressCallbackManager.Callback callback = download.Callback;

                                callback.OnCompleting += new DialogProgressCallbackManager.Callback.OnCompletingHandler( Downloader_OnCompleting_ResultRegular );
                            }
                        }

                        // All selected rows, envelope or not, are returned as complementary
                        // results here, and results stays null.
                        complementaryResults = gridResultCallbacks.Keys.ToList();
                    }
                    else
                    {
                        var gridResultCallbacks = Dialog_ResultsForm.GetGridSelectedResultCallback( manager );

                        foreach( DialogGridTreeResult gridResult in gridResultCallbacks.Keys )
                        {
                            DownloadCallbackManager.AsyncDownload download = manager.CreateAsyncDownload( id, gridResult, Downloader_DownloadAsync, gridResultCallbacks[gridResult] );

                            DialogProgressCallbackManager.Callback callback = download.Callback;

                            callback.OnCompleting += new DialogProgressCallbackManager.Callback.OnCompletingHandler( Downloader_OnCompleting_ResultRegular );
                        }

                        // A non-envelope load case queues every selected row with the regular
                        // handler and returns them as regular results.
                        results = gridResultCallbacks.Keys.ToList();
                    }
                }
                else
                {
                    // message about no results found.
                    var gridResultCallbacks = Dialog_ResultsForm.GetGridSelectedResultCallback( manager );

                    string textList = "\n";
                    int index = 0;
                    foreach( DialogGridTreeResult gridResult in gridResultCallbacks.Keys )
                    {
                        textList += gridResult.Text;
                        if( index < gridResultCallbacks.Keys.Count - 1 )
                        {
                            textList += ",\n";
                        }

                        index++;
                    }
                    textList += "\n";

                    // A load case without data shows a warning and ends the operation without
                    // queuing any download.
                    string message = ResultsExplorer.Resources.Resources.Dialog_Verification_NoResults_For_LoadCase;

                    HandleMessage( new KeyValuePair<string, string>( ResultsExplorer.Resources.Resources.String_CaptionWarning, message ) );

                    // Signals completion and resets the status bar to its default and analysis
                    // text, so the dialog does not stay in a loading state after this early exit.
                    InternalEvent_SignalFinished();

                    // Set the default status text and refresh project data form.
                    Dialog_ResultsForm.SetStatusTextDefault();

                    // Set the status text, that we are loading project data.
                    Dialog_ResultsForm.SetStatusAnalysis();

                    return false;
                }
            }

            // Reports success only when the manager holds at least one download. With nothing
            // selected in the grid, or no load cases in the header, this is false.
            return( manager.Downloads.Count > 0 );
        }

        /// <summary>
        /// This call back function is called when a dialog has to be finalized.
        /// </summary>
        /// <param name="callback">The download callback manager.</param>
        protected virtual void Downloader_DownloadManager_OnFinalize( DialogProgressCallbackManager.Callback callback )
        {
            // Finalizing a dialog callback counts as one progress step.
            Visualizer_ProgressStep();
        }

        /// <summary>
        /// This call back function retrieves one Resources asynchronously from a (C-Sharp-) Thread.
        /// </summary>
        /// <param name="downloader">The downloader.</param>
        protected void Downloader_DownloadAsync( DownloadCallbackManager.AsyncDownload downloader )
        {
            // Runs the per-result work for one queued download. If the downloader, its result file
            // or its callback is missing, nothing happens.
            if( ( downloader != null ) && ( downloader.ResultFile != null ) && ( downloader.Callback != null ) )
            {
                // These defaults, -1 and null, reach OnComplete when the result file is not a
                // DialogGridTreeResult.
                int idPhysical = -1;
                string physicalName = null;

                if( downloader.ResultFile is DialogGridTreeResult )
                {
                    idPhysical = ( downloader.ResultFile as DialogGridTreeResult ).IdPhysical;
                    physicalName = ( downloader.ResultFile as DialogGridTreeResult ).PhysicalName;
                }

                // Completion is reported before the extremes are filled in, with the analysis guid
                // and load case from the download's id.
                downloader.Callback.OnComplete( downloader.Id.AnalysisGuid, downloader.Id.LoadCase, idPhysical, physicalName );

                if( downloader.ResultFile is DialogGridTreeResult )
                {
                    DialogGridTreeResult gridResult = downloader.ResultFile as DialogGridTreeResult;

                    // The min/max pair is copied into a grid row only once. The
                    // IsSetMinAndMaxValue flag stops later downloads of the same row from
                    // overwriting it.
                    if( gridResult.IsSetMinAndMaxValue == false )
                    {
                        double max = 0;
                        double min = 0;

                        // The extremes are used only if the header has them for this load case. If
                        // not, the row stays unset and the next download of it tries again.
                        if( Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains( downloader.Id.LoadCase ) )
                        {
                            max = Project_Header.Result[idPhysical].LoadCaseExtremes[downloader.Id.LoadCase].Max;
                            // The minimum comes from MinValue and the maximum from Max on the same
                            // extremes entry.
                            min = Project_Header.Result[idPhysical].LoadCaseExtremes[downloader.Id.LoadCase].MinValue;

                            gridResult.MaxValue = max;
                            gridResult.MinValue = min;

                            gridResult.IsSetMinAndMaxValue = true;

                            // The grid cell for this physical id is refreshed only after both
                            // values and the flag are stored.
                            Dialog_ResultsForm.SetMinMaxValueForCell( idPhysical );
                        }
                    }
                }
            }
        }

        #region resultType struct

        /// <summary>
        /// Convert bar & node results for load cases from SDX to RevitAPI type
        /// </summary>
        /// <param name="id">Physical result ID</param>
        /// <returns>Converted result type</returns>
        LinearResultType ConvertBarNodeTypeResultsSdxToResBuilder( int id )
        {
            // Ids not listed below return default(LinearResultType), the enum's zero value,
            // because the switch has no default branch.
            LinearResultType resultType = default( LinearResultType );
            switch( (SdxData.EPhysical)id )
            {
                case SdxData.EPhysical.I_EVT_REACTION_FX:                                           // Bars - Reactions                              Fx [kN]
                    resultType = LinearResultType.ReactionForceX;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_FY:                                           // Bars - Reactions                              Fy [kN]
                    resultType = LinearResultType.ReactionForceY;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_FZ:                                           // Bars - Reactions                              Fz [kN]
                // Both the bar Fz reaction and the reaction to concentrated loads map to
                // ReactionForceZ, so the returned type cannot tell them apart.
                case SdxData.EPhysical.I_LTD_REACTIONS_POINT:                                       // Reactions to Concentrated Loads               Fzt [kN]
                    resultType = LinearResultType.ReactionForceZ;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_MX:                                           // Bars - Reactions                              Mx [kNm]
                    resultType = LinearResultType.ReactionMomentX;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_MY:                                           // Bars - Reactions                              My [kNm]
                    resultType = LinearResultType.ReactionMomentY;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_MZ:                                           // Bars - Reactions                              Mz [kNm]
                    resultType = LinearResultType.ReactionMomentZ;
                    break;
                case SdxData.EPhysical.I_LTD_POINT_LOAD_BAR_FZ:                                     // Concentrated Loads on Bars                    Fm [kN]
                    // Concentrated loads on bars have no dedicated reaction type and use the
                    // custom Dim2Results6 slot.
                    resultType = LinearResultType.Dim2Results6;                                   // Custom dim2results     
                    break;
            }
            return resultType;
        }

        /// <summary>
        /// Convert bar & node results for envelope from SDX to RevitAPI type
        /// </summary>
        /// <param name="id">Physical result ID</param>
        /// <returns>Converted result type</returns>
        LinearResultType ConvertBarNodeTypeResultsEnvelopeSdxToResBuilder( int id )
        {
            // Each BOTTOM/TOP pair maps to the same reaction type. The envelope side is not
            // carried by the returned value, and unlisted ids return the enum's zero value.
            LinearResultType resultType = default( LinearResultType );
            switch( (SdxData.EPhysical)id )
            {
                // Reactions
                case SdxData.EPhysical.I_EVT_REACTION_FX_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FX_TOP:                       // Bars - Reactions  Fx [kN]
                    resultType = LinearResultType.ReactionForceX;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_FY_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FY_TOP:                       // Bars - Reactions  Fy [kN]
                    resultType = LinearResultType.ReactionForceY;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_FZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_FZ_TOP:                       // Bars - Reactions  Fz [kN]
                    resultType = LinearResultType.ReactionForceZ;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_MX_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MX_TOP:                       // Bars - Reactions  Mx [kNm]
                    resultType = LinearResultType.ReactionMomentX;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_MY_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MY_TOP:                       // Bars - Reactions  My [kNm]
                    resultType = LinearResultType.ReactionMomentY;
                    break;

                case SdxData.EPhysical.I_EVT_REACTION_MZ_BOTTOM:
                case SdxData.EPhysical.I_EVT_REACTION_MZ_TOP:                       // Bars - Reactions  Mz [kNm]
                    resultType = LinearResultType.ReactionMomentZ;
                    break;
            }
            return resultType;
        }

        /// <summary>
        /// Convert surface results for load cases from SDX to RevitAPI type
        /// </summary>
        /// <param name="id">Physical result ID</param>
        /// <returns>Converted result type</returns>
        SurfaceResultType ConvertSurfNodeTypeResultsSdxToResBuilder( int id )
        {
            // Ids not listed below return default(SurfaceResultType), the enum's zero value.
            SurfaceResultType resultType = default( SurfaceResultType );
            switch( (SdxData.EPhysical)id )
            {
                case SdxData.EPhysical.I_EVT_REACTION_FX:                   // when any analyzes results found
                    resultType = SurfaceResultType.FXReaction;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_FY:                   // when any analyzes results found
                    resultType = SurfaceResultType.FYReaction;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_FZ:                   // when any analyzes results found
                    resultType = SurfaceResultType.FZReaction;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_MX:                   // when any analyzes results found
                    resultType = SurfaceResultType.MXReaction;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_MY:                   // when any analyzes results found
                    resultType = SurfaceResultType.MYReaction;
                    break;
                case SdxData.EPhysical.I_EVT_REACTION_MZ:                   // when any analyzes results found
                    resultType = SurfaceResultType.MZReaction;
                    break;
                case SdxData.EPhysical.I_LTD_POINT_LOAD_SURF_FZ:            // when only load cases result found
                    // Concentrated loads on surfaces use the custom Dim1Results1 slot.
                    resultType = SurfaceResultType.Dim1Results1;          // Custom dim1results
                    break;
                case SdxData.EPhysical.I_LTD_REACTIONS_POINT:               // when only load cases result found
                    // Shares FZReaction with I_EVT_REACTION_FZ, so both ids yield the same surface
                    // result type.
                    resultType = SurfaceResultType.FZReaction;            // Reactions to Concentrated Loads               Fzt [kN]
                    break;
            }
            return resultType;
        }

        #endregion
    }
}
