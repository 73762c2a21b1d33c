/*
 * Base view model for a fabrication swap-out sizes panel. It keeps a static list of size and shape
 * mappings, along with the document's units and connector domain, and forwards hover events from
 * the WPF views to FabPartOperation. InitControls must run first so that GetService can resolve
 * service names against the loaded services, which are sorted by name. A pending text-box edit is
 * pushed to its bound source when the mouse leaves, and UpdateNativeMappings passes the non-null
 * native maps of the size mappings to FabPartOperation. CleanUp disposes mappings, product list
 * sizes and services.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.WPFFramework;
using FabricationPartBrowser.Modules;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace FabricationPartBrowser.ViewModels
{
    public abstract class FabPartSwapOutSizesViewModel : ViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so every instance and derived class shares one list; only derived classes can
        /// replace it.
        /// </summary>
        public static ObservableCollection<SwapOutBase> SizeMappings
        {
            get;
            protected set;
        }
        public static Units Units
        {
            get; private set;
        }
        public static ConnectorDomainType Domain
        {
            get; private set;
        }
        private TextBox m_currentTextBox;
        private CollectionView m_sizeMappingsCollection;
        public CollectionView SizeMappingsCollection
        {
            get
            {
                return m_sizeMappingsCollection;
            }
            protected set
            {
                m_sizeMappingsCollection = value;
                NotifyPropertyChanged("SizeMappingsCollection");
            }
        }
        protected ObservableCollection<FabricationService> m_services;
        /// <summary>
        /// Each command passes its parameter, the UI element that raised the event, to a private
        /// handler.
        /// </summary>
        public FabPartSwapOutSizesViewModel()
        {
            OnMouseEnterExpanderCommand = new DelegateCommand(param => { onMouseEnterExpander(param); });
            OnMouseEnterListViewItemCommand = new DelegateCommand(param => { onMouseEnterListViewItem(param); });
            OnTextBoxKeyDownCommand = new DelegateCommand(param => { onTextBoxKeyDown(param); });
        }
        public ICommand OnMouseEnterExpanderCommand { get; set; }
        public ICommand OnMouseEnterListViewItemCommand { get; set; }
        public ICommand OnTextBoxKeyDownCommand { get; set; }
        private void onMouseEnterExpander(object sender)
        {
            // Walks from the hovered Border to its templated ContentPresenter and then to the
            // header TextBlock to read the service name. A wrong element type, a blank name or an
            // unknown service ends the handler without notifying anyone.
            if (sender is not System.Windows.Controls.Border border)
            {
                return;
            }
            if (border.TemplatedParent is not System.Windows.Controls.ContentPresenter expander)
            {
                return;
            }
            if (expander.Content is not TextBlock textBlock)
            {
                return;
            }
            string serviceName = textBlock.Text;
            if (string.IsNullOrWhiteSpace(serviceName))
            {
                return;
            }
            if (GetService(serviceName) is not FabricationService service)
            {
                return;
            }
            FabPartOperation.OnServiceSwapOutServiceMouseOver(service.ServiceId);
        }
        private void onMouseEnterListViewItem(object sender)
        {
            if (sender is not System.Windows.Controls.ListViewItem item)
            {
                return;
            }
            if (item.Content is not SwapOutBase mapping)
            {
                return;
            }
            // Only size and shape mappings raise hover notifications; any other SwapOutBase item
            // is ignored.
            if (mapping is SwapOutSizeBase)
            {
                FabPartOperation.OnSizeSwapOutMouseOverChanged(mapping as SwapOutSizeBase);
            }
            else if (mapping is SwapOutShape)
            {
                FabPartOperation.OnShapeMouseOverChanged(mapping as SwapOutShape);
            }
        }
        private void onTextBoxKeyDown(object sender)
        {
            if (sender == null)
            {
                return;
            }
            // Remembers the last text box that received a key press so SyncData can flush its
            // binding later. A sender that is not a TextBox leaves the field null because of the
            // as cast.
            m_currentTextBox = sender as TextBox;
        }
        public void InitControls(Document doc, FabricationPartBrowserChangedEventArgs args)
        {
            // Units and Domain are static, so the most recent InitControls call sets them for all
            // instances.
            Units = doc.GetUnits();
            Domain = args.GetServiceSwapOutDomain();
            using FabricationConfiguration config = FabricationConfiguration.GetFabricationConfiguration(doc);
            // Without a fabrication configuration, m_services keeps its previous value, which is
            // null on a new instance, and GetService then returns null.
            if (config != null)
            {
                IList<FabricationService> bindingSpecs = config.GetAllLoadedServices();
                m_services = new ObservableCollection<FabricationService>(bindingSpecs.OrderBy(x => x.Name));
            }
        }
        public static void UpdateNativeMappings()
        {
            if (SizeMappings == null)
            {
                return;
            }
            // The HashSet drops maps that the map type's equality considers duplicates before the
            // set is handed on.
            HashSet<FabricationPartSizeMap> maps = new HashSet<FabricationPartSizeMap>();
            foreach (var m in SizeMappings)
            {
                if (m is SwapOutSizeBase sizeMapping)
                {
                    FabricationPartSizeMap map = sizeMapping.GetMapping();
                    if (map != null)
                    {
                        maps.Add(sizeMapping.GetMapping());
                    }
                }
            }
            FabPartOperation.OnServiceSwapOutSizeMappingsChange(maps);
        }
        public FabricationService GetService(string name)
        {
            if (m_services == null)
            {
                return null;
            }
            // Returns the first service whose name matches exactly, or null if none does.
            return m_services.FirstOrDefault(x => (x.Name == name));
        }
        public void OnMouseLeave()
        {
            // Flushes the pending edit before focus is cleared, then passes null to clear the
            // hovered size.
            SyncData();
            Keyboard.ClearFocus();
            FabPartOperation.OnSizeSwapOutMouseOverChanged(null);
        }
        public void CleanUp()
        {
            CleanUpMappings();
            if (m_services != null)
            {
                // Disposes each service from a copied list before emptying the collection.
                m_services.ToList().ForEach(x => { x.Dispose(); });
                m_services.Clear();
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        private void SyncData()
        {
            if (m_currentTextBox == null)
            {
                return;
            }
            // Pushes the text box's current text into the bound property at once instead of
            // waiting for the binding's usual update trigger.
            BindingExpression expr = m_currentTextBox.GetBindingExpression(TextBox.TextProperty);
            expr.UpdateSource();
        }
        protected void CleanUpMappings()
        {
            if (SizeMappings != null)
            {
                // The view's collection is released first, which raises a change notification so
                // the UI drops its items before they are disposed.
                SizeMappingsCollection = null;
                foreach (SwapOutBase item in SizeMappings)
                {
                    // Only size mappings are disposed here. For product list mappings, each
                    // non-null inner size is disposed and the list emptied first. Shape items are
                    // just removed by the final Clear.
                    if (item is SwapOutSizeBase)
                    {
                        if (item is ProductListSwapOutSize)
                        {
                            ProductListSwapOutSize plItem = item as ProductListSwapOutSize;
                            if (plItem.ProductListSizes != null)
                            {
                                foreach (var plSize in plItem.ProductListSizes)
                                {
                                    if (plSize != null)
                                    {
                                        plSize.Dispose();
                                    }
                                }
                                plItem.ProductListSizes.Clear();
                            }
                        }
                        (item as SwapOutSizeBase).Dispose();
                    }
                }
                SizeMappings.Clear();
            }
        }
    }
}
