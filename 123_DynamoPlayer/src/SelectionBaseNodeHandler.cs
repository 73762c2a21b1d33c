/*
 * Wraps any node whose type derives from the generic SelectionBase<,> and reaches its Selection,
 * Text and Select members by reflection, so callers need not know the type arguments. Cast walks
 * the node's base types comparing generic definitions and returns null for other nodes; TryCast
 * exposes that as a bool. The constructor is private, so a wrapper exists only for a node that
 * passed this check.
 */
using CoreNodeModels;
using Dynamo.Graph.Nodes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DynamoPlayer
{
    public class SelectionBaseNodeHandler
    {
        readonly NodeModel _node;

        SelectionBaseNodeHandler(NodeModel node)
        {
            _node = node;
        }

        public IEnumerable<object> Selection
        {
            get
            {
                // nameof only yields the member name, so the placeholder type arguments have no
                // effect on which property is read.
                const string propertyName = nameof(SelectionBase<Uri, object>.Selection);
                // The selection is read as a non-generic IEnumerable and cast to object items,
                // whatever the element type.
                return (_node.GetType().GetProperty(propertyName).GetValue(_node, null) as System.Collections.IEnumerable).Cast<object>();
            }
        }

        public string Text
        {
            get
            {
                const string propertyName = nameof(SelectionBase<Uri, object>.Text);
                return _node.GetType().GetProperty(propertyName).GetValue(_node, null) as string;
            }
        }

        public static SelectionBaseNodeHandler Cast(NodeModel node)
        {
            if (IsSubclassOf(node.GetType(), typeof(SelectionBase<,>)))
            {
                return new SelectionBaseNodeHandler(node);
            }
            return null;
        }

        public static bool TryCast(NodeModel node, out SelectionBaseNodeHandler selectionBaseNodeHandler)
        {
            selectionBaseNodeHandler = Cast(node);
            return selectionBaseNodeHandler != null;
        }

        public void Select(object parameters)
        {
            // Looks up the Select overload that takes one object parameter and invokes it on the
            // wrapped node.
            _node.GetType()
                .GetMethod(nameof(SelectionBase<Uri, object>.Select), new Type[] { typeof(object) })
                .Invoke(_node, new object[] { parameters });
        }

        /// <summary>
        /// Climbs the base-type chain, comparing each generic type's definition with the open
        /// generic. A class deriving from SelectionBase&lt;A, B&gt; matches, as does a closed
        /// SelectionBase type itself. The loop ends at object or null.
        /// </summary>
        private static bool IsSubclassOf(Type toCheck, Type generic)
        {
            while (toCheck != null && toCheck != typeof(object))
            {
                var cur = toCheck.IsGenericType ? toCheck.GetGenericTypeDefinition() : toCheck;
                if (generic == cur)
                {
                    return true;
                }
                toCheck = toCheck.BaseType;
            }
            return false;
        }
    }
}
