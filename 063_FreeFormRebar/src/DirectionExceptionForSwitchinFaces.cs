/*
 * Exception with no message or inner exception; only its type distinguishes this case.
 */
namespace FreeFormRebar;
using System;

public class DirectionExceptionForSwitchinFaces : Exception
{
    public DirectionExceptionForSwitchinFaces()
    {
    }

}
