/*
 * Marks tool classes and flags whether public or private server builds expose them.
 */
using System;

namespace Autodesk.Assistant.Tools;

[AttributeUsage(AttributeTargets.Class)]
class RevitMCPToolAttribute : Attribute
{
    public bool ForPublicServer { get; set; } = false;
    public bool ForPrivateServer { get; set; } = false;
}
