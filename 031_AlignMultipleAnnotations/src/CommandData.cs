/*
 * Holds a command identifier with its optional can-execute and execute delegates; every field may
 * be null.
 */
namespace AlignMultipleAnnotations;

public class CommandData
{
    public string? CommandId;
    public CanExecuteFunc? CanExecuteFunc;
    public ExecuteFunc? ExecuteFunc;
}
