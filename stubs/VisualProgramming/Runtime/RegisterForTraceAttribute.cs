// Stand-in for the visual-programming host's services: RegisterForTraceAttribute, marks a node whose created elements are traced between runs.
using System;

namespace DynamoServices
{
    [AttributeUsage(AttributeTargets.All)]
    public class RegisterForTraceAttribute : Attribute
    {
    }
}
