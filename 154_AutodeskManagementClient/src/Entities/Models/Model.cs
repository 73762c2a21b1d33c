/*
 * Adds the Users array to InternalModel; the get and update model messages carry this type.
 */
namespace Autodesk.Management.Client.Entities.Models;

public class Model : InternalModel
{
    public string[] Users { get; set; }
}
