/*
 * Keeps one SerializationResult per element id, plus a stack of the elements being serialized now,
 * with the innermost on top. TryPush fetches or creates the cached result and pushes the element
 * only when that result is still Pending. The caller sets the result and then calls Pop with the
 * same element. Pop checks the stack top and the final status, and records a dependency for nested
 * elements. GetUndispatchedSymbols lists ids whose results still hold visible, valid geometry.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.RevitConversion.GeometryObject;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM.RevitConversion.Utilities
{
    public sealed class ResultsCache : HasAECDMContext
    {
        /// <summary>
        /// The top entry is the element being serialized now; deeper entries are the elements that
        /// led to it.
        /// </summary>
        private Stack<IElementProxy> _processingStack = new();
        private readonly Dictionary<long, SerializationResult> _cache = new();

        public ResultsCache(AECDMContext context) : base(context)
        { }

        public int Count => _cache.Count;

        public void BeforeFirstInstance()
        {
            // Drains any leftover entries, logging a warning for each, so processing starts from
            // an empty stack.
            while (_processingStack.Count > 0)
            {
                Context.LogWarning(
                    $"Stack is not empty before processing the first instance, still contains Element {Utility.DescribeElement(_processingStack.Pop())}.");
            }
        }

        internal SerializationResult TryPush(IElementProxy symbol)
        {
            var result = GetOrCreate(symbol.GetId());
            // Results that are not Pending, including the Invalid result for a circular reference,
            // are returned without a push. Popping them would not match the stack top.
            if (result.Status != SerializationStatus.Pending)
            {
                return result;
            }
            _processingStack.Push(symbol);
            return result;
        }

        internal void Pop(IElementProxy symbol, SerializationResult result)
        {
            // On a mismatch the error is logged and the stack is left unchanged.
            if (!_processingStack.Any() || _processingStack.Peek().GetId() != symbol.GetId())
            {
                Context.LogError($"ResultsCache processing stack corrupted when popping element {Utility.DescribeElement(symbol)}.");
                return;
            }
            else if (result.Status != SerializationStatus.Invalid &&
                     result.Status != SerializationStatus.Initialized)
            {
                // Any status other than Invalid or Initialized, such as one still Pending, is
                // logged and forced to Invalid before the pop.
                Context.LogError($"ResultsCache result status invalid when popping element {Utility.DescribeElement(symbol)}: {result.Status}.");
                result.Invalidate();
            }
            else if (result.Status == SerializationStatus.Initialized && _processingStack.Count > 1)
            {
                // The count includes the element itself, so a value above 1 means an enclosing
                // element is being serialized. A top-level element registers no dependency.
                Context.DependencyCollector.RegisterComponentDependency("autodesk.aec:component.representation.body-1.0.0", symbol.GetId());
            }

            _processingStack.Pop();
        }

        internal SerializationResult GetOrCreate(long id)
        {
            // An id equal to the stack top means the element is reached again while serializing
            // itself. The Invalid result returned is new and is not cached.
            if (_processingStack.Any() && _processingStack.Peek().GetId() == id)
            {
                Context.LogError($"Element {Utility.DescribeElement(_processingStack.Peek())} is circularly referential.");
                return SerializationResult.Invalid;
            }
            _cache.TryGetValue(id, out var result);
            if (null != result)
            {
                return result;
            }

            // Stored before returning, so later lookups of this id get the same instance that the
            // caller will fill.
            result = SerializationResult.Pending;
            _cache[id] = result;

            return result;
        }

        internal IList<long> GetUndispatchedSymbols() =>
             _cache.Where(kv => kv.Value.HasGeometry() && kv.Value.Datum?.Invisible == false).Select(kv => kv.Key).ToList();
    }
}
