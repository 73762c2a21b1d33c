using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using eTransmitForRevitDB;
using Autodesk.Revit.ApplicationServices; // for Application

namespace eTransmitForRevitDB
{
    // this is the main unit of code for eTransmit
    public class eTransmit
    {
        eTransmitUpgradeOMatic m_upgradeOMatic;
        Autodesk.Revit.ApplicationServices.Application m_revitApp;

        public static event FileAddedHandler FileAdded;

        public eTransmit(Autodesk.Revit.ApplicationServices.Application revitApp)
        {
            m_upgradeOMatic = new eTransmitUpgradeOMatic(revitApp);
            m_revitApp = revitApp;
        }

        public static TransmissionGraph CreateTransmissionGraph(
                IEnumerable<ModelPath> modelPaths,
                TransmissionCallbackHandler handler,
                Application revitApp,
                TransmissionOptions uiOptions,
                ref IList<string> additionalFiles)
        {
            //here is a list enumerating all the reference types - have to use this based upon the uiOption's currently selected.
            List<ExternalFileReferenceType> allTypes = new List<ExternalFileReferenceType>();
            // These types are always inspected; NWD is added only when the caller's options
            // include it.
            allTypes.Add(ExternalFileReferenceType.RevitLink);
            allTypes.Add(ExternalFileReferenceType.CADLink);
            allTypes.Add(ExternalFileReferenceType.DWFMarkup);
            allTypes.Add(ExternalFileReferenceType.AssemblyCodeTable);
            allTypes.Add(ExternalFileReferenceType.KeynoteTable);


            if (uiOptions.GetIncludedTypes().Contains(ExternalFileReferenceType.NWD))
            {
                allTypes.Add(ExternalFileReferenceType.NWD);
            }



            //now set up the graph options
            TransmissionOptions newOptions = new TransmissionOptions("",  //current revit app doesn't need this
                                                                    allTypes);

            TransmissionGraph graph = new TransmissionGraph(modelPaths, newOptions);

            //subscribe to the graph-created event so we can pass it along to subscribers in the client app
            graph.FileAdded +=
                    new FileAddedHandler(graph_FileAdded);

            graph.BuildGraph(ref handler, revitApp, ref additionalFiles);
            
            return graph;
        }

        private static void graph_FileAdded(object sender, FileEventArgs e)
        {
            //pass the event along
            if (FileAdded != null)
            {
                FileAdded(sender, e);
            }
        }
    
        /// <summary>
        /// Copies one file into outputPath and, for Revit models, rewrites its stored link paths in
        /// the copy; any upgrade result comes back through upgradeFailureType.
        /// </summary>
        private TransmissionFailureType TransmitOneFile(AReferencedFile aFile,
                                                ref TransmissionGraph graph,
                                                TransmissionOptions options,
                                                TransmissionCallbackHandler handler,
                                                ref UpgradeFailureType upgradeFailureType,
                                                String outputPath,
                                                AReferencedFile sourceModel)
        {
            //give the client a chance to intercept and update their progress indicator
            handler.PreTransmitFile(ref aFile, ref graph);
                        
            //create a simple FilePath by stripping the path and prepending something we get from the options class
            ModelPath oldPath = aFile.GetPath();

            String userOldPath = ModelPathUtils.ConvertModelPathToUserVisiblePath(oldPath);

            // we test if the path is a local and actually exists before we try transmitting it
            // we can't test a server or cloud path this way.
            if(!oldPath.ServerPath && ! File.Exists(userOldPath) )
            {
                return TransmissionFailureType.FileNotFound;
            }

            // Every file is copied flat into the output folder under its short name, which is what
            // lets the links below become bare file names.
            String newPath = Path.Combine(outputPath, aFile.GetShortName());
            // An existing file is never overwritten, so two inputs with the same short name cannot
            // both go into one folder.
            if (File.Exists(newPath))
            {
                return TransmissionFailureType.FileAlreadyExists;
            }

            try
            {
                m_revitApp.CopyModel(oldPath, newPath, false);
            }
            catch (FileArgumentAlreadyExistsException ex)
            {
                m_revitApp.WriteJournalComment("eTransmit - failed to copy model from " + ModelPathUtils.ConvertModelPathToUserVisiblePath(oldPath) + " to " + newPath + ". Extended message follows: " + ex.Message, true);
                return TransmissionFailureType.FileAlreadyExists;
            }
            catch (CentralModelContentionException ex)
            {
                m_revitApp.WriteJournalComment("eTransmit - failed to copy model from " + ModelPathUtils.ConvertModelPathToUserVisiblePath(oldPath) + " to " + newPath + ". Extended message follows: " + ex.Message, true);
                return TransmissionFailureType.RevitServerFileInUse;
            }
            catch (RevitServerException ex)
            {
                m_revitApp.WriteJournalComment("eTransmit - failed to copy model from " + ModelPathUtils.ConvertModelPathToUserVisiblePath(oldPath) + " to " + newPath + ". Extended message follows: " + ex.Message, true);
                return TransmissionFailureType.RevitServerError;
            }
            catch (FileAccessException ex)
            {
                m_revitApp.WriteJournalComment("eTransmit - failed to copy model from " + ModelPathUtils.ConvertModelPathToUserVisiblePath(oldPath) + " to " + newPath + ". Extended message follows: " + ex.Message, true);
                return TransmissionFailureType.DirectoryNotWritable;
            }
            catch (Exception ex)
            {
                m_revitApp.WriteJournalComment("eTransmit - failed to copy model from " + ModelPathUtils.ConvertModelPathToUserVisiblePath(oldPath) + " to " + newPath + ". Unexpected type of exception occurred. Extended message follows: " + ex.Message, true);
                return TransmissionFailureType.UnknownError;
            }


            // if this is part of a Revit project, read the TransmissionData and:
            //    *upgrade the project data as appropriate without duplicating the work for shared references
            //    *use eTransmit data to repath somehow
            //    *write the tweaked TransmissionData to the output
            if(aFile.GetFileType() == ExternalFileReferenceType.RevitLink 
                    && ! aFile.AdditionalFile )
            {
                TransmissionData transmissionData = null;
                ModelPath newPathModelPath = ModelPathUtils.ConvertUserVisiblePathToModelPath(newPath);
                try
                {
                    // A copy whose transmission data can't be read is reported as
                    // UnableToRepathLinks below, and is not upgraded.
                    transmissionData = new TransmissionData( TransmissionData.ReadTransmissionData(newPathModelPath));
                }
                catch( Exception ex )
                {
                    m_revitApp.WriteJournalComment("eTransmit - failed to read transmission data after copying model from " + ModelPathUtils.ConvertModelPathToUserVisiblePath(oldPath) + " to " + newPath + ". Extended message follows: " + ex.Message, true);
                }

                bool doUpgrade = options.OpenAndUpgrade;
                if (doUpgrade && (transmissionData != null))
                {
                    // The upgrade opens and saves the copy, so it runs before the transmission
                    // data is rewritten at the end.
                    upgradeFailureType = m_upgradeOMatic.openUpgradeSave(newPathModelPath, options);
                }

                if (transmissionData != null)
                {
                    ICollection<ElementId> elemIds = transmissionData.GetAllExternalFileReferenceIds();
                    foreach (ElementId id in elemIds)
                    {
                        ExternalFileReference efr = transmissionData.GetDesiredReferenceData(id);

                        // Resolving against oldPath, not the copy, finds the original linked file
                        // so it matches the graph entry.
                        AReferencedFile subFile = new AReferencedFile(efr, oldPath);

                        AReferencedFile actualFile = graph.GetReferencedFile(subFile.GetPath());

                        ModelPath sourcePath = new ModelPath("");
                        if (sourceModel != null)
                        {
                            sourcePath = sourceModel.GetPath();
                        }

                        // Excluded, duplicated or missing links keep pointing at their original
                        // location, since no copy of them will sit next to this file.
                        if (!graph.FileIsIncluded(efr, oldPath) 
                            || graph.FileIsDuplicate(sourcePath, subFile.GetPath(), m_revitApp)
                            || ( actualFile.InspectionFailureType == InspectionFailureType.FileNotFound)   )
                        {

                            //we currently only change to relative links when a file is excluded.
                            ExternalFileReferenceType type = efr.ExternalFileReferenceType;
                            if (type == ExternalFileReferenceType.RevitLink
                                || type == ExternalFileReferenceType.CADLink
                                || type == ExternalFileReferenceType.DWFMarkup)
                            {
                                transmissionData.SetDesiredReferenceData(id, efr.GetPath(), efr.PathType, false);
                            }

                            // do nothing for unknown path types and for other categories
                        }
                        else
                        {
                            // An included link points to the copy sitting beside this file in the
                            // same folder; unloaded links stay unloaded.
                            String newRelativePath = AReferencedFile.GetShortName(efr.GetPath());
                            transmissionData.SetDesiredReferenceData(id, new FilePath(newRelativePath), PathType.Relative, (efr.GetLinkedFileStatus() != LinkedFileStatus.Unloaded));
                        }
                    }

                    try
                    {
                        // IsTransmitted is written together with the new paths, so a failed write
                        // leaves both unchanged and the file is reported as UnableToRepathLinks.
                        transmissionData.IsTransmitted = true;
                        TransmissionData.WriteTransmissionData(newPathModelPath, transmissionData);
                    }
                    catch (Exception ex)
                    {
                        m_revitApp.WriteJournalComment("eTransmit - failed to write transmission data to " + newPath + ". Extended message follows: " + ex.Message, true);
                        return TransmissionFailureType.UnableToRepathLinks;
                    }

                }
                else
                {
                    return TransmissionFailureType.UnableToRepathLinks;
                }
            }

            return TransmissionFailureType.NoFailure;
        }

        /// <summary>
        /// Transmits every untried file in the graph, records one result per file, and returns true
        /// only when every main model succeeded.
        /// </summary>
        public bool TransmitFiles(TransmissionGraph graph,
                                TransmissionOptions options,
                                TransmissionCallbackHandler handler)
        {
            handler.PreTransmitPackage(ref graph, ref options);

            IEnumerator<AReferencedFile> iter = graph.GetEnumerator();
            while (iter.MoveNext())
            {
                UpgradeFailureType upgradeFailureType = UpgradeFailureType.UpgradeNotSelected;
                
                // Files already tried, whether they succeeded or failed, are skipped, so running
                // again only handles the rest.
                if(iter.Current.GetTransmissionStatus() == FileTransmissionStatus.NotTried)
                {
                    // A cancel stops further copies, but the loop still runs to the end and
                    // post-package handling still happens.
                    if( ! handler.CancelOperation() )
                    {

                        // this dictionary stores an association of model files to their transmission result. 
                        // The purpose of the dictionary is for collecting some transmission progress where 
                        // multiple separate unique paths exist in the list, and were succesfully generated 
                        // for output. Eg. {file1 & file2 -> output1 -> succeeded} and {file1 & file2 -> output2 -> succeeded}. 
                        // Here, we are keeping a seperate list/dictionary of transmited files. 
                        // we want to have a list of the succesfully created outputs between differen packages,
                        // then we can determine if more outputs should have been created for this file.
                        Dictionary<string, TransmissionFailureType> iterableDict = new Dictionary<string, TransmissionFailureType>();

                        try
                        {
                            IEnumerable<AReferencedFile> models = graph.GetSourceModels(iter.Current);
                            String outputDirRoot = options.GetBaseOutputDirectory();

                            // if multiple output directories = true, then see that the main files was 
                            // created 
                            if (options.MultipleOutputDirectories)
                            {
                                foreach(AReferencedFile model in models)
                                {
                                    String outputDir = Path.Combine(outputDirRoot, Path.GetFileNameWithoutExtension(ModelPathUtils.ConvertModelPathToUserVisiblePath(model.GetPath())));
                                    // With one folder per source model, a shared link goes only
                                    // into folders that already exist, which keeps it out of
                                    // folders for models not written; a file with a single source
                                    // model always creates its own.
                                    if (Directory.Exists( outputDir ) || models.Count() <= 1)
                                    {
                                        TransmissionFailureType transmissionTry = TransmitOneFile(iter.Current, ref graph, options, handler, ref upgradeFailureType, outputDir, model);
                                        iterableDict.Add(outputDir, transmissionTry);
                                    }



                                }
                            }
                            else
                            {
                                TransmissionFailureType transmissionSucceeded = TransmitOneFile(iter.Current, ref graph, options, handler, ref upgradeFailureType, outputDirRoot, null);
                                iterableDict.Add(outputDirRoot, transmissionSucceeded);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The file then keeps its failure fields from before, but it may still
                            // be marked Succeeded below if nothing was recorded before the
                            // exception.
                            m_revitApp.WriteJournalComment("eTransmit - Transmitting a single file failed in an unexpected way. File was " + iter.Current.GetLongName() + ". Extended message follows: " + ex.Message, true);
                        }


                        // this provides an indication of how the actual packaging went for each specific file in the list. 
                        // Here, we are keeping track on errors so we can let the Delegate class know what erro messages 
                        // to show the user. 
                        handler.PostTransmitFile(iter.Current, graph);


                        // finaly, at this stage see what was created relative to our package - and make errors for the Transmission Package box based on that:
                        AReferencedFile actualFile = graph.GetReferencedFile(iter.Current.GetPath());
                        if(actualFile != null)
                        {

                            // here we are checking for a matching output file. This is the end result of the whole thing.
                            var match = iterableDict.FirstOrDefault(x => x.Value != TransmissionFailureType.NoFailure && x.Value != TransmissionFailureType.UnableToRepathLinks);
                            if (match.Equals(default(KeyValuePair<string, TransmissionFailureType>))) 
                            {
                                // A repath failure still counts as transmitted, since the copy
                                // exists with its old link paths.
                                bool pathsFailure = iterableDict.Any(x => x.Value == TransmissionFailureType.UnableToRepathLinks);

                                actualFile.TransmissionFailureType = ( pathsFailure ? TransmissionFailureType.UnableToRepathLinks : TransmissionFailureType.NoFailure);
                                actualFile.SetTransmissionStatus(FileTransmissionStatus.Succeeded);
                            }
                            else
                            {
                                actualFile.TransmissionFailureType = match.Value;
                                actualFile.SetTransmissionStatus(FileTransmissionStatus.Failed);
                            }

                            actualFile.UpgradeFailureType = upgradeFailureType;
                        }
                    }
                }
            }

            handler.PostTransmitPackage( graph, options );

            // The upgrade errors gathered across all files are handed to the graph before
            // collection stops.
            graph.Errors = m_upgradeOMatic.Errors;
            m_upgradeOMatic.stopProcessingErrors();
            return (graph.GetMainModels().All(x => x.GetTransmissionStatus() == FileTransmissionStatus.Succeeded));
        }

        /// <summary>
        /// Turns a link path relative to parentPath into an absolute one; for a server parent the
        /// path is returned as it is.
        /// </summary>
        public static ModelPath GetUnrelativizedPath(ModelPath relativePath, ModelPath parentPath)
        {
            if (parentPath.ServerPath)
            {
                return relativePath;
            }

            String parentString = ModelPathUtils.ConvertModelPathToUserVisiblePath(parentPath);
            String parentDir = Path.GetDirectoryName(parentString);

            String childDir = ModelPathUtils.ConvertModelPathToUserVisiblePath(relativePath);

            // Path.Combine returns childDir alone when it is rooted, and GetFullPath then folds
            // "..", so "C:\P\M.rvt" with "..\L\A.rvt" gives "C:\L\A.rvt".
            String unrelativized = Path.Combine( parentDir, childDir );
            try
            {
                String fullPath = Path.GetFullPath(unrelativized);
                
                return  ModelPathUtils.ConvertUserVisiblePathToModelPath(fullPath);
            }
            catch (Exception)
            {
                // Any path that can't be normalised turns into an empty model path instead of
                // throwing.
                return ModelPathUtils.ConvertUserVisiblePathToModelPath("");
            }

        }
    }
}
