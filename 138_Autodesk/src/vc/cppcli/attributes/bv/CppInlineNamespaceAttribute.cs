/*
 * Repeatable assembly-level attribute whose constructor accepts a single namespace name string.
 */
using System;

namespace vc.cppcli.attributes.bv;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
internal class CppInlineNamespaceAttribute(string namespaceName) : Attribute;
