// Stand-in for the vendor's helper library: AsyncCallContextStack<T>, a stack of items that flows with the async call context.
using System;
using System.Collections.Immutable;
using System.Threading;

namespace Autodesk.Extensions.Context
{
    public class AsyncCallContextStack<T>
    {
        private readonly AsyncLocal<ImmutableStack<T>> _stack = new AsyncLocal<ImmutableStack<T>>();

        /// <summary>Pushes the item for this call flow; disposing the result pops it again.</summary>
        public IDisposable Push(T item)
        {
            ImmutableStack<T> before = _stack.Value ?? ImmutableStack<T>.Empty;
            _stack.Value = before.Push(item);
            return new Popper(this, before);
        }

        /// <summary>The item pushed last in this call flow; false when none is pushed.</summary>
        public bool TryGetTopContextualItem(out T item)
        {
            ImmutableStack<T> stack = _stack.Value;
            if (stack == null || stack.IsEmpty)
            {
                item = default;
                return false;
            }
            item = stack.Peek();
            return true;
        }

        private sealed class Popper : IDisposable
        {
            private readonly AsyncCallContextStack<T> _owner;
            private readonly ImmutableStack<T> _before;
            private bool _disposed;

            public Popper(AsyncCallContextStack<T> owner, ImmutableStack<T> before)
            {
                _owner = owner;
                _before = before;
            }

            public void Dispose()
            {
                if (_disposed) return;
                _disposed = true;
                _owner._stack.Value = _before;
            }
        }
    }
}
