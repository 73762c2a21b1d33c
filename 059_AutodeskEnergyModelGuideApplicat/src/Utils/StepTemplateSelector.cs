/*
 * Picks the WPF data template for a step item according to its position, so the first, middle and
 * last steps can each use a different template.
 */
using Autodesk.EnergyModelGuide.Application.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    public class StepTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// DataTemplate for first Step
        /// </summary>
        public DataTemplate FirstTemplate { get; set; }

        /// <summary>
        /// DataTemplate for middle Step
        /// </summary>
        public DataTemplate MiddleTemplate { get; set; }

        /// <summary>
        /// DataTemplate for last Step
        /// </summary>
        public DataTemplate LastTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Any position other than First, Middle or Last falls back to the middle template,
            // while items that are not StepModel go to the base selector.
            return item is StepModel step
                ? step.Position switch
                {
                    StepPosition.First => FirstTemplate,
                    StepPosition.Middle => MiddleTemplate,
                    StepPosition.Last => LastTemplate,
                    _ => MiddleTemplate
                }
                : base.SelectTemplate(item, container);
        }
    }
}
