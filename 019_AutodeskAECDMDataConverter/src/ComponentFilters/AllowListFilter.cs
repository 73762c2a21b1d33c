/*
 * Admits a component provider if its runtime type is defined in the same assembly as
 * BaseComponentProvider<int>, or else if its type id is in a case-sensitive allow list; a null
 * provider is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.RevitComponentProvider;

namespace Autodesk.AECDM.DataConverter.ComponentFilters
{
    internal sealed class AllowListFilter : IComponentProviderFilter
    {
        private readonly HashSet<string> _allowedTypes;
        /// <summary>
        /// Resolved once per filter; a provider whose type comes from this assembly passes whatever
        /// the allow list holds.
        /// </summary>
        private readonly Assembly _coreProvidersAssembly = typeof(BaseComponentProvider<int>).Assembly;

        public AllowListFilter(IEnumerable<string> allowedTypes)
        {
            _allowedTypes = new HashSet<string>(allowedTypes, StringComparer.Ordinal);
        }

        public bool IsAllowed<TSource>(IComponentProvider<TSource> provider)
        {
            if (provider == null)
            {
                return false;
            }


            // Always include core OPF providers (from RevitComponentProvider, for example)
            if (_coreProvidersAssembly == provider.GetType().Assembly)
            {
                return true;
            }

            // Only providers from other assemblies reach here, so an empty list admits none of
            // them.
            return _allowedTypes.Contains(provider.GetTypeId());
        }
    }
}
