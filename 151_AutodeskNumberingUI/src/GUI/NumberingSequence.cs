/*
 * Holds one editable numbering sequence: its name, display name, starting value, increment and
 * counters, plus snapshots of the name taken at construction. Validation goes through the
 * IDataErrorInfo indexer, and only StartingValue is checked. In numeric mode the value must be a
 * positive integer, and in letter mode it must be an all-letter, single-case string read as a
 * base-26 number. Both modes are capped by NumberingSchema.MaximumStartingNumber. StartingValue is
 * the only property that raises PropertyChanged.
 */
using Autodesk.Revit.DB;
using System;
using System.ComponentModel;
using System.Linq;
using Properties = NumberingUI.Properties;

namespace Autodesk.NumberingUI.GUI
{
    public class NumberingSequence : IDataErrorInfo, INotifyPropertyChanged
    {
        public string SequenceName { get; set; } = "";

        public string InitialSequenceName { get; set; } = "";

        public string InitialSequenceNameUI { get; set; } = "";

        public string SequenceNameUI { get; set; } = "";

        public bool AsCharacters { get; set; }

        public bool IsSequenceNameReadOnly { get; set; }

        /// <summary>
        /// The setter raises PropertyChanged only when the text actually changes.
        /// </summary>
        private string _startingValue = ""; 
        public string StartingValue
        {
            get => _startingValue;
            set
            {
                if (_startingValue != value)
                {
                    _startingValue = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(StartingValue)));
                }
            }
        }

        public string InitialStartingValue { get; set; } = "";

        public int Increment { get; set; } = 1;

        public int Count { get; set; }

        public bool HasGaps { get; set; }

        public string InUse { get; set; } = "";

        private string _SequenceNameTextBoxId;
        public string SequenceNameTextBoxId
        {
            get => _SequenceNameTextBoxId;
            set
            {
                if (_SequenceNameTextBoxId == value)
                    return;

                _SequenceNameTextBoxId = value;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private string _StartingNumberTextBoxId;
        public string StartingNumberTextBoxId
        {
            get => _StartingNumberTextBoxId;
            set
            {
                if (_StartingNumberTextBoxId == value)
                    return;

                _StartingNumberTextBoxId = value;
            }
        }

        /// <summary>
        /// Whole-object error text is not supported and reading it throws, so validation happens
        /// only per property through the indexer.
        /// </summary>
        public string Error
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public string this[string columnName]
        {
            get
            {

                //Validate StratingValue
                if (columnName == nameof(StartingValue))
                {
                    if (!AsCharacters)
                    {
                        // Text that does not parse as an Int32, or that parses to zero or below,
                        // gets the positive-integer message; "0", "-5" and "abc" all fail here.
                        if (!Int32.TryParse(StartingValue, out int val) || val <= 0)
                            return Properties.Resource1.String_NumberingSequenceStartingValuePositiveIntTooltip;

                        if (val > NumberingSchema.MaximumStartingNumber)
                            return Properties.Resource1.String_NumberingSequenceStartingValueBigIntTooltip;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(StartingValue))
                            return Properties.Resource1.String_NumberingSequenceStartingValueEmptyStringTooltip;

                        if (StartingValue.Any(c => !char.IsLetter(c)))
                            return Properties.Resource1.String_NumberingSequenceStartingValueOnlyLettersTooltip;

                        // Case is judged from the first character, so "Ab" fails as mixed case,
                        // while letters that are neither upper nor lower case skip both checks.
                        bool Lower = char.IsLower(StartingValue[0]);
                        bool Upper = char.IsUpper(StartingValue[0]);
                        if (Lower)
                        {
                            if (StartingValue.Any(c => !char.IsLower(c)))
                                return Properties.Resource1.String_NumberingSequenceStartingValueSameCaseTooltip;
                        }
                        if (Upper)
                        {
                            if (StartingValue.Any(c => !char.IsUpper(c)))
                                return Properties.Resource1.String_NumberingSequenceStartingValueSameCaseTooltip;
                        }

                        // Strings longer than seven letters are rejected before conversion, with
                        // the same too-big message as the numeric range check.
                        if (StartingValue.Length > 7)
                            return Properties.Resource1.String_NumberingSequenceStartingValueBigIntTooltip;

                        int result = 0;
                        var input = StartingValue.ToUpperInvariant();

                        // Reads the letters as a bijective base-26 number, with A as 1 and Z as
                        // 26: "AB" (or "ab") gives 1, then 1*26+2 = 28, and "AA" gives 27. The
                        // loop stops as soon as the running value exceeds the maximum.
                        for (int i = 0; i < input.Length; i++)
                        {
                            result *= 26;
                            result += input[i] - 'A' + 1;
                            if (result > NumberingSchema.MaximumStartingNumber)
                                return Properties.Resource1.String_NumberingSequenceStartingValueBigIntTooltip;
                        }

                    }

                }
         

                // Null marks the property as valid, and any other column name is never validated.
                return null;
            }
        }

        /// <summary>
        /// An empty name shows the unassigned label in the UI while SequenceName stays empty, and
        /// both journaling ids are composed from the raw name, not the display name.
        /// </summary>
        public NumberingSequence(string name, bool asChars)
        {
            AsCharacters = asChars;
            SequenceName = name;

            if (name == "")
            {
                SequenceNameUI = Properties.Resource1.Unassigned_PartitionUIName;
            }
            else
            {
                SequenceNameUI = name;
            }

            InitialSequenceNameUI = SequenceNameUI;
            InitialSequenceName = SequenceName;

            SequenceNameTextBoxId = Utilities.ComposeJournalingId(SequenceName, "SequenceNameTextBoxId");
            StartingNumberTextBoxId = Utilities.ComposeJournalingId(SequenceName, "StartingNumberTextBoxId");
        }
    }
}
