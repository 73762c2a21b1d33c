/*
 * Assembly-level attribute, usable repeatedly, that takes one namespace name as its constructor
 * argument.
 */
using System;

namespace vc.cppcli.attributes.ad;

[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
internal class CppInlineNamespaceAttribute(string namespaceName) : Attribute;
