/*
 * Parameterless exception with no message, so only its type identifies the failure.
 */
namespace FreeFormRebar;
using System;

public class DirectionExceptionForFirstStep : Exception
{
    public DirectionExceptionForFirstStep()
    {
    }

}
