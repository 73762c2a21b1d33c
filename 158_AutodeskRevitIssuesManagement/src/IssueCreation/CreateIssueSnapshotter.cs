/*
 * Renders a JPEG snapshot of the active Revit view, with a temporary pin marking the picked 3D
 * point. TakeSnapshot places the pin through the temporary graphics manager inside a committed
 * transaction. It then exports the visible region to a uniquely named file in the temp folder and
 * reads the bytes back. Finally it deletes the file and removes the pin. Each injected dependency
 * is null-checked at construction.
 */
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Mocking;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.Factories;
using System;
using System.IO;

namespace Autodesk.Revit.Issues.Management.IssueCreation
{
    public class CreateIssueSnapshotter : ICreateIssueSnapshotter
    {
        private readonly IFile _file;
        private readonly IImageExportOptionsFactory _imageExportOptionsFactory;
        private readonly IAdapterFactory _adapterFactory;
        private readonly IXYZFactory _xyzFactory;

        public CreateIssueSnapshotter(
            IFile file,
            IImageExportOptionsFactory imageExportOptionsFactory,
            IAdapterFactory adapterFactory,
            IXYZFactory xyzFactory
        )
        {
            Check.IsNotNull(file);
            Check.IsNotNull(imageExportOptionsFactory);
            Check.IsNotNull(adapterFactory);
            Check.IsNotNull(xyzFactory);

            _file = file;
            _imageExportOptionsFactory = imageExportOptionsFactory;
            _adapterFactory = adapterFactory;
            _xyzFactory = xyzFactory;
        }

        public byte[] TakeSnapshot(IDocument document, IPicked3DReference picked3DReference)
        {
            Check.IsNotNull(document);
            Check.IsNotNull(picked3DReference);

            IView? activeView = document.ActiveView;
            if (activeView is null || !activeView.IsValidObject)   // we must check if it is null first, because the underlying object for ActiveView can be a NULL reference, having the wrapper to return an ActiveView object but with a NULL reference underneath
                return Array.Empty<byte>();

            ITemporaryGraphicsManager temporaryGraphicsManager = _adapterFactory.TemporaryGraphics.GetManager(document);
            // The pin is added before the export so that it appears in the image. Its control id
            // is kept so the pin can be removed afterwards.
            int tempPinControlId = AddPinControlAtCreationPoint(document, activeView.Id, picked3DReference, temporaryGraphicsManager);
            IImageExportOptions imageExportOptions = GetImageExportOptions();

            // The finally block deletes the temporary file and removes the pin whether ExportImage
            // and ReadAllBytes succeed or throw, so neither outlives the call.
            try
            {
                document.ExportImage(imageExportOptions);
                return _file.ReadAllBytes(imageExportOptions.FilePath);
            }
            finally
            {
                _file.Delete(imageExportOptions.FilePath);
                temporaryGraphicsManager.RemoveControl(tempPinControlId);
            }
        }

        private int AddPinControlAtCreationPoint(
            IDocument document,
            IElementId activeViewId,
            IPicked3DReference picked3DReference,
            ITemporaryGraphicsManager temporaryGraphicsManager
        )
        {
            IXYZ xyz = _xyzFactory.Create(
                picked3DReference.GlobalX,
                picked3DReference.GlobalY,
                picked3DReference.GlobalZ
            );

            int tempPinControlId;
            // The control is added inside a named transaction that is committed before the using
            // block disposes it. The id returned by AddControl is the one TakeSnapshot later
            // removes.
            using (ITransaction createPinTransaction = _adapterFactory.CreateTransaction(document))
            {
                string transactionName = "Revit Issues Addin - Add temporary pin at issue creation point for snapshot";
                createPinTransaction.Start(transactionName);
                IInCanvasControlData inCanvasControlData = _adapterFactory.TemporaryGraphics.CreateInCanvasControlData(GetSnapshotPinImagePath(), xyz);
                tempPinControlId = temporaryGraphicsManager.AddControl(inCanvasControlData, activeViewId);
                createPinTransaction.Commit();
            }
            return tempPinControlId;
        }

        private IImageExportOptions GetImageExportOptions()
        {
            IImageExportOptions imageExportOptions = _imageExportOptionsFactory.Create();
            imageExportOptions.ExportRange = ExportRange.VisibleRegionOfCurrentView;
            imageExportOptions.ZoomType = ZoomFitType.FitToPage;
            // Exports the visible part of the current view, fitted to the page, at a pixel size of
            // 1920.
            imageExportOptions.PixelSize = 1920;
            const string fileSuffix = ".jpg";   // same suffix as in Revit snapshots
            // Path.GetTempPath returns a path ending in a separator, so plain concatenation gives
            // <temp>\<new guid>.jpg. The fresh GUID keeps repeated snapshots from sharing a file.
            imageExportOptions.FilePath = Path.GetTempPath() + Guid.NewGuid().ToString() + fileSuffix;

            return imageExportOptions;
        }

        private string GetSnapshotPinImagePath()
        {
            // Resolves the pin bitmap from a TemporaryGraphics subfolder next to this assembly,
            // joined with backslash separators.
            string assemblyFolderPath = Path.GetDirectoryName(GetType().Assembly.Location)!;
            return $@"{assemblyFolderPath}\TemporaryGraphics\SnapshotPin.bmp";
        }
    }
}
