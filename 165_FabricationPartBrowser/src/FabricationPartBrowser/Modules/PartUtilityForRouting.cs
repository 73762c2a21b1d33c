/*
 * Holds the view-model objects used to swap fabrication part types and to describe shapes in a
 * swap-out dialog. A PartTypeSwap wraps one element type together with a sorted list of candidate
 * replacements, each itself a PartTypeSwap. It picks its first selection from a default id or from
 * the element type itself. SwapOutBase and SwapOutShape carry the service identity and profile
 * information, and map connector profile types to localized labels for display.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Data;
using System.Linq;
using Autodesk.Revit;
using Autodesk.Revit.ApplicationServices;
using System.ComponentModel;
using Autodesk.Revit.DB.Plumbing;
using System.Collections.ObjectModel;
using Autodesk.Revit.DB.Mechanical;

namespace FabricationPartBrowser.Modules
{
    public class PartTypeSwap : FabricationPartTypeInfo
    {
        /// <summary>
        /// The outer swap and all its candidates share this index, so they report the same
        /// JournalName.
        /// </summary>
        private readonly int m_index;
        public string JournalName => "InlineFittingsCombo_" + m_index;

        public ObservableCollection<FabricationPartTypeInfo> SwapOuts { get; private set; }

        public FabricationPartTypeInfo SelectedSwapOut { get; set; }

        /// <summary>
        /// Used for candidates; it leaves SwapOuts and SelectedSwapOut unset.
        /// </summary>
        private PartTypeSwap(ElementType elemType, int index) : base(elemType)
            => m_index = index;

        public PartTypeSwap(ElementType elemType, IEnumerable<ElementType> swapOuts, int index, ElementId defaultElemId) : base(elemType)
        {
            m_index = index;
            var list = new List<FabricationPartTypeInfo>();
            foreach (ElementType swapOut in swapOuts)
            {
                var partTypeSwap = new PartTypeSwap(swapOut, index);
                // With a valid default id, the candidate matching it is selected; otherwise the
                // candidate that is the element type itself is selected. If several candidates
                // match, the last one wins, and if none matches, SelectedSwapOut stays null.
                if (defaultElemId != ElementId.InvalidElementId && defaultElemId == swapOut.Id)
                    SelectedSwapOut = partTypeSwap;
                if (defaultElemId == ElementId.InvalidElementId && elemType.Id == swapOut.Id)
                    SelectedSwapOut = partTypeSwap;
                list.Add(partTypeSwap);
            }
            // With no candidates and mapping state off, the element type is offered as its only
            // choice and selected; in mapping state the list stays empty.
            if (list.Count == 0 && !ViewModels.ViewModelStore.Instance.FabPartSwapOutServicesViewModel.MappingState)
            {
                var partTypeSwap = new PartTypeSwap(elemType, index);
                SelectedSwapOut = partTypeSwap;
                list.Add(partTypeSwap);
            }
            // Candidates are shown ordered by Description.
            SwapOuts = new ObservableCollection<FabricationPartTypeInfo>(list.OrderBy(x => x.Description));
        }
    }

    public abstract class SwapOutBase
    {
        public int ServiceId { get; private set; }
        public string ServiceName { get; private set; }
        protected SwapOutBase(int serviceId, string serviceName)
        {
            ServiceId = serviceId;
            ServiceName = serviceName;
        }
        /// <summary>
        /// Both sizes default to MaxValue for shapes that don't override them.
        /// </summary>
        public virtual double WidthOrDiameter => double.MaxValue;
        public virtual double Depth => double.MaxValue;
        public abstract string ProfileString { get; }

        /// <summary>
        /// Returns an empty string for profile types other than oval, rectangular and round.
        /// </summary>
        public string GetProfileTypeName(ConnectorProfileType profileType)
        {
            string result = string.Empty;
            switch (profileType)
            {
                case ConnectorProfileType.Oval:
                    result = Properties.Resources.StringOval;
                    break;

                case ConnectorProfileType.Rectangular:
                    result = Properties.Resources.StringRectangular;
                    break;

                case ConnectorProfileType.Round:
                    result = Properties.Resources.StringRound;
                    break;
            }
            return result;
        }

        public abstract bool IsGroupHelper { get; }
    }

    /// <summary>
    ///  object that holds Data for shape for Swap Out Dialog, to be displayed
    ///  Also holds the swap out options
    /// </summary>
    public abstract class SwapOutShape : SwapOutBase
    {
        public ConnectorProfileType ProfileType { get; set; }
        public ConnectorProfileType NewProfileType { get; set; }
        /// <summary>
        /// Describes the existing profile, while the dimension labels below follow NewProfileType.
        /// </summary>
        public override string ProfileString => GetProfileTypeName(ProfileType);

        public string DisplayDim1
        {
            get
            {
                // Label for the first dimension of the target profile: diameter, width or major
                // axis, and empty for other types.
                switch (NewProfileType)
                {
                    case ConnectorProfileType.Round:
                        return Properties.Resources.StringDiameter;

                    case ConnectorProfileType.Rectangular:
                        return Properties.Resources.StringWidth;

                    case ConnectorProfileType.Oval:
                        return Properties.Resources.StringMajor;
                }
                return string.Empty;
            }
        }

        public string DisplayDim2
        {
            get
            {
                // Round profiles have only one dimension, so they get an empty second label, as do
                // other types.
                switch (NewProfileType)
                {
                    case ConnectorProfileType.Rectangular:
                        return Properties.Resources.StringDepth;

                    case ConnectorProfileType.Oval:
                        return Properties.Resources.StringMinor;
                }
                return string.Empty;
            }
        }

        protected SwapOutShape(int serviceId, string serviceName, ConnectorProfileType profileType, ConnectorProfileType newProfileType) : base(serviceId, serviceName)
        {
            ProfileType = profileType;
            NewProfileType = newProfileType;
        }

        /// <summary>
        /// Every shape reports itself as a group helper.
        /// </summary>
        public override bool IsGroupHelper => true;
    }
}
