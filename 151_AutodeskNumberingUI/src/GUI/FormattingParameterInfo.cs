/*
 * Holds the formatting settings of one parameter in a numbering format: its separator, prefix,
 * suffix, sample value and whether it can be removed. It also holds the journaling ids of the text
 * boxes that edit these settings. The constructor sets empty strings, marks the entry removable,
 * uses the parameter's name as the sample value, and derives the four ids from that name through
 * Utilities.ComposeJournalingId. IsEqual compares the settings and the underlying
 * NumberingParameter.
 */
using Autodesk.Revit.DB;

namespace Autodesk.NumberingUI.GUI
{
	public class FormattingParameterInfo
	{
        public ParameterInfo Parameter { get; private set; }
        public string Separator { get; set; }
        public string ParameterPrefix { get; set; }
        public string SampleValue { get; set; }
        public string ParameterSuffix { get; set; }
        public bool IsRemovable { get; set; }

        private string _PrefixTextBoxId;
        /// <summary>
        /// The setter returns early when the value is unchanged and otherwise only stores it. The
        /// other three id properties follow the same pattern.
        /// </summary>
        public string PrefixTextBoxId
        {
            get { return _PrefixTextBoxId; }
            set
            {
                if (_PrefixTextBoxId == value)
                    return;
                _PrefixTextBoxId = value;
            }
        }
        private string _SuffixTextBoxId;
        public string SuffixTextBoxId
        {
            get { return _SuffixTextBoxId; }
            set
            {
                if (_SuffixTextBoxId == value)
                    return;
                _SuffixTextBoxId = value;
            }
        }
        private string _SampleValueTextBoxId;
        public string SampleValueTextBoxId
        {
            get { return _SampleValueTextBoxId; }
            set
            {
                if (_SampleValueTextBoxId == value)
                    return;
                _SampleValueTextBoxId = value;
            }
        }
        private string _SeparatorTextBoxId;
        public string SeparatorTextBoxId
        {
            get { return _SeparatorTextBoxId; }
            set
            {
                if (_SeparatorTextBoxId == value)
                    return;
                _SeparatorTextBoxId = value;
            }
        }

        public FormattingParameterInfo(ParameterInfo paramInfo)
        {
            Parameter = paramInfo;
            Separator = "";
            ParameterPrefix = "";
            ParameterSuffix = "";
            IsRemovable = true;
            SampleValue = Parameter.Name;
            
            // Example: a parameter named "Mark Number" gives "MarkNumber_PrefixTextBoxId", because
            // whitespace is removed before the underscore and the control name are joined.
            PrefixTextBoxId = Utilities.ComposeJournalingId(Parameter.Name, "PrefixTextBoxId");
            SuffixTextBoxId = Utilities.ComposeJournalingId(Parameter.Name, "SuffixTextBoxId");
            SampleValueTextBoxId = Utilities.ComposeJournalingId(Parameter.Name, "SampleValueTextBoxId");
            SeparatorTextBoxId = Utilities.ComposeJournalingId(Parameter.Name, "SeparatorTextBoxId");
        }

        /// <summary>
        /// The journaling ids are not compared. other must not be null, since its members are read
        /// without a check.
        /// </summary>
        public bool IsEqual(FormattingParameterInfo other)
        {
            if (this.Separator != other.Separator)
            {
                return false;
            }

            if (this.ParameterPrefix != other.ParameterPrefix)
            {
                return false;
            }

            if (this.SampleValue != other.SampleValue)
            {
                return false;
            }

            if (this.ParameterSuffix != other.ParameterSuffix)
            {
                return false;
            }

            if (this.IsRemovable != other.IsRemovable)
            {
                return false;
            }

            // Compares the wrapped NumberingParameters by id and type through the Equal extension,
            // not by display name.
            if (!this.Parameter.Parameter.Equal(other.Parameter.Parameter))
            {
                return false;
            }
            return true;
        }
    }
}
