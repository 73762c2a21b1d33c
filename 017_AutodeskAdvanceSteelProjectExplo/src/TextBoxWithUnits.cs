/*
 * Text box for a distance value, displayed and parsed with the distance unit of the current
 * document's units set. DoubleValue holds the number and rewrites Text in display format, and
 * ValidateInput reads Text back into the number. Each keystroke updates the stored number without
 * touching the text. Enter and loss of focus also reformat the text and raise the bubbling
 * ValueChanged routed event. Invalid text leaves the number unchanged, and on commit the text is
 * reset to show the last valid value.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Autodesk.AdvanceSteel.DotNetRoots.Units;

using Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.AdvanceSteel.ProjectExplorer
{
    public class TextBoxWithUnits : TextBox
    {
        /// <summary>
        /// Bubbling routed event, raised only when a valid edit is committed by Enter or loss of
        /// focus. It is not raised on each keystroke or when DoubleValue is set from code.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxWithUnits));

        private double CurrentValue;
        public bool AllowNegativeValues;
        UnitsSet MyUnits;

        public TextBoxWithUnits()
        {
            // Units come from the document current at construction. Only the Units reference is
            // kept past the using block.
            using (OpenDatabase currentDB = DocumentManager.GetCurrentDocument().CurrentDatabase)
            {
                MyUnits = currentDB.Units;
            }
            // This assignment runs before the handlers are attached, so the initial text is
            // written without triggering validation.
            DoubleValue = 0.0;
            AllowNegativeValues = true;

            LostFocus += new RoutedEventHandler(TextBoxWithUnits_LostFocus);
            TextChanged += new TextChangedEventHandler(TextBoxWithUnits_TextChanged);
            KeyDown += new KeyEventHandler(TextBoxWithUnits_KeyDown);
        }

        /// <summary>
        /// The setter always rewrites Text with the formatted value. When that changes the text,
        /// TextChanged fires and runs a non-committing validation of the new text.
        /// </summary>
        public double DoubleValue
        {
            get
            {
                return CurrentValue;
            }

            set
            {
                CurrentValue = value;
                if (MyUnits != null)
                    Text = MyUnits.GetUnit(Unit.eUnitType.kDistance).GetDisplayString(CurrentValue, false, false, false, false);
                else
                    Text = CurrentValue.ToString();
            }
        }

        public event RoutedEventHandler ValueChanged
        {
            add { AddHandler(ValueChangedEvent, value); }
            remove { RemoveHandler(ValueChangedEvent, value); }
        }

        void RaiseValueChangedEvent()
        {

            RoutedEventArgs args = new RoutedEventArgs(ValueChangedEvent);
            RaiseEvent(args);
        }

        private void TextBoxWithUnits_KeyDown(object sender, KeyEventArgs e)
        {


            try
            {
                if (e.Key == Key.Return)
                {
                    ValidateInput(true);
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        private void TextBoxWithUnits_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ValidateInput(false);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        private void TextBoxWithUnits_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                ValidateInput(true);
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// updateText true commits: the parsed value goes through DoubleValue, so the text is
        /// reformatted and ValueChanged is raised. false stores only CurrentValue, so the user's
        /// typing is not rewritten mid-edit.
        /// </summary>
        void ValidateInput(bool updateText)
        {
            try
            {
                if (MyUnits.GetUnit(Unit.eUnitType.kDistance).IsValid(Text))
                {
                    if (MyUnits != null)
                    {
                        if (updateText)
                            DoubleValue = MyUnits.GetUnit(Unit.eUnitType.kDistance).GetDoubleValue(Text);
                        else
                            CurrentValue = MyUnits.GetUnit(Unit.eUnitType.kDistance).GetDoubleValue(Text);
                    }
                    else
                    {
                        // Plain number parsing. Text that fails it is replaced with the stored
                        // value.
                        double ret;
                        if (double.TryParse(Text, out ret))
                        {
                            if (updateText)
                                DoubleValue = ret;
                            else
                                CurrentValue = ret;
                        }
                        else
                            Text = CurrentValue.ToString();
                    }
                    if (updateText) RaiseValueChangedEvent();

                }
                else
                {
                    // For invalid text on commit, assigning DoubleValue to itself rewrites the
                    // text with the last good value. While the user is typing, the stored value
                    // stays as it is.
                    if (updateText)
                        DoubleValue = DoubleValue;
                    else
                        CurrentValue = DoubleValue;
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

        }

        /// <summary>
        /// Clears only the visible text. DoubleValue keeps its previous number unless the
        /// validation triggered by this change accepts the empty text.
        /// </summary>
        public void Empty()
        {
            Text = "";
        }
    }
}
