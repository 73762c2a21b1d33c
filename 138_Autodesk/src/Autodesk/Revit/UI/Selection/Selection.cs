using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI.Selection;

namespace Autodesk.Revit.UI.Selection
{
    /// <summary>
    /// Allows selection of Revit elements.
    /// </summary>
    public partial class Selection : System.IDisposable
    {
        /// <summary>
        /// Holds null when the object handed to the constructor is not a SelectionProxy, because
        /// the "as" cast yields null instead of throwing; every later access then fails on the null
        /// proxy.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.Selection.SelectionProxy m_proxy;
        internal Selection(System.Object proxy)
        {
            // A wrong proxy type is not rejected here. It only surfaces on first use, as a null
            // dereference in getProxyAsSelectionProxy callers.
            m_proxy = proxy as Autodesk.Revit.Proxy.UI.Selection.SelectionProxy;
        }

        #region Implicit dispose

        /// <summary>
        /// Public dispose path. Dispose(true) already suppresses finalization through
        /// ReleaseOnDispose, so the second SuppressFinalize call is redundant but harmless.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
            // Keeps this wrapper reachable until the dispose sequence is complete, so the
            // finalizer cannot run on it partway through.
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// disposing is true only from Dispose() and false only from the finalizer path. The proxy
        /// is a managed object, and only the true branch may touch it.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                ReleaseOnDispose();
            }
            else
            {
                // Never reached by the finalizer shown here, since ~Selection calls
                // ReleaseUnmanagedResources directly. It is kept for subclasses that call
                // Dispose(false).
                ReleaseOnFinalize();
            }
        }

        private void ReleaseOnDispose()
        {
            ReleaseUnmanagedResources(true);
            System.GC.SuppressFinalize(this);
        }

        private void ReleaseOnFinalize()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Finalizer path. It must not dispose m_proxy because that managed object may already have
        /// been finalized, so it passes false.
        /// </summary>
        ~Selection()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Method to release unmanaged resources if any
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only an explicit Dispose releases the proxy. After that, m_proxy still refers to the
            // disposed proxy, and it is not cleared.
            if (disposing)
            {
                // if we are indeed disposing, then release the reference on proxy
                // this will allow the proxy to be subsequently garbage collected
                System.IDisposable proxy = m_proxy;
                // A null proxy, from a failed cast in the constructor, is skipped so that
                // disposing never throws.
                if (proxy != null)
                {
                    proxy.Dispose();
                }
            }

            // keep the GC from resetting this object so we can always get back our wrapped proxy
            System.GC.KeepAlive(this);
        }

        /// <summary>
        /// Static holder of selection filter.
        /// </summary>
        internal static ISelectionFilter s_CurrentSelectionFilter = null;
        #endregion

        /// <summary>
        ///   Allow the user to select one element in a view in the Revit window.
        /// </summary>
        /// <param name="objectType">The selection type. Valid types are Element or Face.</param>
        /// <param name="selectionFilter">The element filter instance to filter the valid selections.</param>
        /// <param name="statusPrompt">The instance of status prompt.</param>
        /// <returns>The user's selected element.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Object type is invalid.</exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">Selection filter is null.</exception>
        public Reference PickObject(ObjectType objectType, Autodesk.Revit.UI.Selection.ISelectionFilter selectionFilter, string statusPrompt)
        {
            // All PickObject overloads share the same order. They validate the native scope first,
            // then the enum, then the filter and the prompt, and only then start interactive
            // picking. A bad argument therefore fails before the user is asked for anything.
            unsafe
            {
                // Raw native pointer to the scope behind the proxy. It stays valid only while this
                // wrapper is alive, which is why every exit path below calls GC.KeepAlive(this).
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                // Throws before any argument checks if the underlying native object is no longer
                // valid. The string names the method for the error message.
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickObject");
                // Enum.IsDefined rejects casts of arbitrary integers to ObjectType, for example
                // (ObjectType)99. Flag combinations are rejected too, since they are not a single
                // defined value.
                if (false == Enum.IsDefined(typeof(ObjectType), objectType))
                {
                    string message = "Please refer to Revit::UI::Selection::ObjectType.";
                    string argumentName = "objectType";
                    throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 300, "Autodesk::Revit::UI::Selection::Selection::PickObject"), argumentName, message);
                }

                // The reported argument name is "pSelFilter", not the managed parameter name.
                // Callers that match on ParamName see that value.
                if (selectionFilter == null)
                {
                    string argumentName = "pSelFilter";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 303, "Autodesk::Revit::UI::Selection::Selection::PickObject"), argumentName);
                }

                if (statusPrompt == null)
                {
                    string argumentName = "statusPrompt";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 306, "Autodesk::Revit::UI::Selection::Selection::PickObject"), argumentName);
                }

                // The false flag asks for a single pick. The result is a list even so, and only
                // its first entry is used. The trailing null is an argument that no overload here
                // supplies.
                System.Collections.Generic.IList<Reference> result = NativeInterop.PickReferences(NativeInterop.GetModScope(pThis_anchor), objectType, false, selectionFilter, statusPrompt, null);
                // A null or empty result, such as when nothing was picked, makes this method
                // return null instead of throwing.
                if (null != result)
                {
                    if (0 < result.Count)
                    {
                        Reference ret = result[0];
                        // Keeps the wrapper, and so the native scope behind pThis_anchor, alive
                        // until after the native call has fully returned.
                        System.GC.KeepAlive(this);
                        return ret;
                    }
                }

                System.GC.KeepAlive(this);
                return null;
            }
        }

        /// <summary>
        ///   Allow the user to select one element in a view in the Revit window.
        /// </summary>
        /// <param name="objectType">The selection type. Valid types are Element or Face.</param>
        /// <param name="selectionFilter">The element filter instance to filter the valid selections.</param>
        /// <returns>The user's selected element.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Object type is invalid.</exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">Selection filter is null.</exception>
        public Reference PickObject(ObjectType objectType, Autodesk.Revit.UI.Selection.ISelectionFilter selectionFilter)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickObject");
                if (false == Enum.IsDefined(typeof(ObjectType), objectType))
                {
                    string message = "Please refer to Revit::UI::Selection::ObjectType.";
                    string argumentName = "objectType";
                    throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 279, "Autodesk::Revit::UI::Selection::Selection::PickObject"), argumentName, message);
                }

                if (selectionFilter == null)
                {
                    string argumentName = "pSelFilter";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 282, "Autodesk::Revit::UI::Selection::Selection::PickObject"), argumentName);
                }

                // Same as the three-argument overload, except that the prompt is passed as null
                // and so takes the native default.
                System.Collections.Generic.IList<Reference> result = NativeInterop.PickReferences(NativeInterop.GetModScope(pThis_anchor), objectType, false, selectionFilter, null, null);
                if (null != result)
                {
                    if (0 < result.Count)
                    {
                        Reference ret = result[0];
                        System.GC.KeepAlive(this);
                        return ret;
                    }
                }

                System.GC.KeepAlive(this);
                return null;
            }
        }

        /// <summary>
        ///   Allow the user to select one element in a view in the Revit window.
        /// </summary>
        /// <param name="objectType">The selection type. Valid types are Element or Face.</param>
        /// <param name="statusPrompt">The instance of status prompt.</param>
        /// <returns>The user's selected element.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Object type is invalid.</exception>
        public Reference PickObject(ObjectType objectType, string statusPrompt)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickObject");
                if (false == Enum.IsDefined(typeof(ObjectType), objectType))
                {
                    string message = "Please refer to Revit::UI::Selection::ObjectType.";
                    string argumentName = "objectType";
                    throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 258, "Autodesk::Revit::UI::Selection::Selection::PickObject"), argumentName, message);
                }

                if (statusPrompt == null)
                {
                    string argumentName = "statusPrompt";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 261, "Autodesk::Revit::UI::Selection::Selection::PickObject"), argumentName);
                }

                // A null filter here means no filtering, which differs from the filter overloads,
                // where null is rejected.
                System.Collections.Generic.IList<Reference> result = NativeInterop.PickReferences(NativeInterop.GetModScope(pThis_anchor), objectType, false, null, statusPrompt, null);
                if (null != result)
                {
                    if (0 < result.Count)
                    {
                        Reference ret = result[0];
                        System.GC.KeepAlive(this);
                        return ret;
                    }
                }

                System.GC.KeepAlive(this);
                return null;
            }
        }

        /// <summary>
        ///   Allow the user to select one element in a view in the Revit window.
        /// </summary>
        /// <param name="objectType">The selection type. Valid types are Element or Face.</param>
        /// <returns>The user's selected element.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Object type is invalid.</exception>
        public Reference PickObject(ObjectType objectType)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickObject");
                if (false == Enum.IsDefined(typeof(ObjectType), objectType))
                {
                    string message = "Please refer to Revit::UI::Selection::ObjectType.";
                    string argumentName = "objectType";
                    throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 240, "Autodesk::Revit::UI::Selection::Selection::PickObject"), argumentName, message);
                }

                // Passes both filter and prompt as null. The default prompt is used and every
                // object of the given type is selectable.
                System.Collections.Generic.IList<Reference> result = NativeInterop.PickReferences(NativeInterop.GetModScope(pThis_anchor), objectType, false, null, null, null);
                if (null != result)
                {
                    if (0 < result.Count)
                    {
                        Reference ret = result[0];
                        System.GC.KeepAlive(this);
                        return ret;
                    }
                }

                System.GC.KeepAlive(this);
                return null;
            }
        }

        /// <summary>
        ///   Allow the user to select multiple elements in a view in the Revit window.
        /// </summary>
        /// <param name="objectType">The selection type. Valid types are Element or Face.</param>
        /// <param name="selectionFilter">The element filter instance to filter the valid selections.</param>
        /// <param name="statusPrompt">The instance of status prompt.</param>
        /// <returns>The user's selected elements.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Object type is invalid.</exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">Selection filter is null.</exception>
        /// <summary>As the three-argument form, the given references preselected: they are part of the result unless the pick is cancelled.</summary>
        public System.Collections.Generic.IList<Reference> PickObjects(ObjectType objectType, Autodesk.Revit.UI.Selection.ISelectionFilter selectionFilter, string statusPrompt, System.Collections.Generic.IList<Reference> pPreSelected)
        {
            System.Collections.Generic.IList<Reference> picked = PickObjects(objectType, selectionFilter, statusPrompt);
            var result = new System.Collections.Generic.List<Reference>(pPreSelected ?? new System.Collections.Generic.List<Reference>());
            foreach (Reference r in picked ?? new System.Collections.Generic.List<Reference>())
                if (!result.Exists(x => x.ElementId == r.ElementId))
                    result.Add(r);
            return result;
        }

        public System.Collections.Generic.IList<Reference> PickObjects(ObjectType objectType, Autodesk.Revit.UI.Selection.ISelectionFilter selectionFilter, string statusPrompt)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickObjects");
                if (false == Enum.IsDefined(typeof(ObjectType), objectType))
                {
                    string message = "Please refer to Revit::UI::Selection::ObjectType.";
                    string argumentName = "objectType";
                    throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 369, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), argumentName, message);
                }

                if (selectionFilter == null)
                {
                    string argumentName = "pSelFilter";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 372, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), argumentName);
                }

                if (statusPrompt == null)
                {
                    string argumentName = "statusPrompt";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 375, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), argumentName);
                }

                // The true flag allows multiple picks. The list comes back unchanged, so null or
                // empty passes straight through to the caller, with no null-to-empty conversion.
                System.Collections.Generic.IList<Reference> result = NativeInterop.PickReferences(NativeInterop.GetModScope(pThis_anchor), objectType, true, selectionFilter, statusPrompt, null);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        ///   Allow the user to select multiple elements in a view in the Revit window.
        /// </summary>
        /// <param name="objectType">The selection type. Valid types are Element or Face.</param>
        /// <param name="selectionFilter">The element filter instance to filter the valid selections.</param>
        /// <returns>The user's selected elements.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Object type is invalid.</exception>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">Selection filter is null.</exception>
        public System.Collections.Generic.IList<Reference> PickObjects(ObjectType objectType, Autodesk.Revit.UI.Selection.ISelectionFilter selectionFilter)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickObjects");
                if (false == Enum.IsDefined(typeof(ObjectType), objectType))
                {
                    string message = "Please refer to Revit::UI::Selection::ObjectType.";
                    string argumentName = "objectType";
                    throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 353, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), argumentName, message);
                }

                if (selectionFilter == null)
                {
                    string argumentName = "pSelFilter";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 356, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), argumentName);
                }

                System.Collections.Generic.IList<Reference> result = NativeInterop.PickReferences(NativeInterop.GetModScope(pThis_anchor), objectType, true, selectionFilter, null, null);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        ///   Allow the user to select multiple elements in a view in the Revit window.
        /// </summary>
        /// <param name="objectType">The selection type. Valid types are Element or Face.</param>
        /// <param name="statusPrompt">The instance of status prompt.</param>
        /// <returns>The user's selected elements.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Object type is invalid.</exception>
        public System.Collections.Generic.IList<Reference> PickObjects(ObjectType objectType, string statusPrompt)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickObjects");
                if (false == Enum.IsDefined(typeof(ObjectType), objectType))
                {
                    string message = "Please refer to Revit::UI::Selection::ObjectType.";
                    string argumentName = "objectType";
                    throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 337, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), argumentName, message);
                }

                if (statusPrompt == null)
                {
                    string argumentName = "statusPrompt";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 340, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), argumentName);
                }

                System.Collections.Generic.IList<Reference> result = NativeInterop.PickReferences(NativeInterop.GetModScope(pThis_anchor), objectType, true, null, statusPrompt, null);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        ///   Allow the user to select multiple elements in a view in the Revit window.
        /// </summary>
        /// <param name="objectType">The selection type. Valid types are Element or Face.</param>
        /// <returns>The user's selected elements.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentException">Object type is invalid.</exception>
        public System.Collections.Generic.IList<Reference> PickObjects(ObjectType objectType)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickObjects");
                if (false == Enum.IsDefined(typeof(ObjectType), objectType))
                {
                    string message = "Please refer to Revit::UI::Selection::ObjectType.";
                    string argumentName = "objectType";
                    throw new Autodesk.Revit.Exceptions.ArgumentOutOfRangeException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 324, "Autodesk::Revit::UI::Selection::Selection::PickObjects"), argumentName, message);
                }

                System.Collections.Generic.IList<Reference> result = NativeInterop.PickReferences(NativeInterop.GetModScope(pThis_anchor), objectType, true, null, null, null);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        ///   Allow the user to select a point in a view in the Revit window,
        ///   using the provided object snaps.
        /// </summary>
        /// <param name="snapSettings">Provides a Revit ObjectSnaps filter.</param>
        /// <param name="statusPrompt">The text to show in the status bar.</param>
        /// <returns>The user selected point.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        public XYZ PickPoint(ObjectSnapTypes snapSettings, string statusPrompt)
        {
            // The prompt is checked here and not in the three-argument PickPoint, which is defined
            // elsewhere. That is why the overloads without a prompt can pass null on purpose.
            if (statusPrompt == null)
            {
                string argumentName = "statusPrompt";
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 650, "Autodesk::Revit::UI::Selection::Selection::PickPoint"), argumentName);
            }

            // Calling this before the forwarded call does not protect the wrapper during that
            // call. It relies on the callee keeping itself alive.
            System.GC.KeepAlive(this);
            // The true flag marks that snap settings were supplied by the caller. Overloads
            // without snaps pass ObjectSnapTypes.None together with false.
            return this.PickPoint(snapSettings, statusPrompt, true);
        }

        /// <summary>
        ///   Allow the user to select a point in a view in the Revit window.
        /// </summary>
        /// <param name="statusPrompt">The text to show in the status bar.</param>
        /// <returns>The user selected point.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        public XYZ PickPoint(string statusPrompt)
        {
            if (statusPrompt == null)
            {
                string argumentName = "statusPrompt";
                throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 664, "Autodesk::Revit::UI::Selection::Selection::PickPoint"), argumentName);
            }

            System.GC.KeepAlive(this);
            return this.PickPoint(ObjectSnapTypes.None, statusPrompt, false);
        }

        /// <summary>
        ///   Allow the user to select a point in a view in the Revit window,
        ///   using the provided object snaps.
        /// </summary>
        /// <param name="snapSettings">Provides a Revit ObjectSnaps filter.</param>
        /// <returns>The user selected point.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        public XYZ PickPoint(ObjectSnapTypes snapSettings)
        {
            // No prompt check here: null means the default prompt, while the snaps the caller
            // supplied are still honoured, as shown by the true flag.
            return this.PickPoint(snapSettings, null, true);
        }

        /// <summary>
        ///   Allow the user to select a point in a view in the Revit window.
        ///
        /// </summary>
        /// <returns>The user selected point.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        public XYZ PickPoint()
        {
            return this.PickPoint(ObjectSnapTypes.None, null, false);
        }

        public PickedBox PickBox(PickBoxStyle style)
        {
            // An empty string stands in for "no prompt" here, where the PickPoint overloads use
            // null. This overload has no null check of its own.
            return this.PickBox(style, "");
        }

        /// <summary>
        /// Allow the user to select elements by filtering a rectangle area.
        /// </summary>
        /// <param name="selectionFilter">The element filter instance to filter the valid selections.</param>
        /// <param name="statusPrompt">The instance of status prompt.</param>
        /// <returns>A list of Element objects from the selected rectangular region.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">Selection filter is null.</exception>
        public System.Collections.Generic.IList<Autodesk.Revit.DB.Element> PickElementsByRectangle(ISelectionFilter selectionFilter, string statusPrompt)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickElementsByRectangle");
                // There is no ObjectType or enum check because rectangle picking returns Elements,
                // not References. The filter is validated before the prompt.
                if (selectionFilter == null)
                {
                    string argumentName = "pSelFilter";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 540, "Autodesk::Revit::UI::Selection::Selection::PickElementsByRectangle"), argumentName);
                }

                if (statusPrompt == null)
                {
                    string argumentName = "statusPrompt";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 543, "Autodesk::Revit::UI::Selection::Selection::PickElementsByRectangle"), argumentName);
                }

                // The returned list passes through unchanged. Whether it can be null or empty
                // depends on NativeInterop.
                System.Collections.Generic.IList<Autodesk.Revit.DB.Element> result = NativeInterop.PickElementsByRectangle(NativeInterop.GetModScope(pThis_anchor), selectionFilter, statusPrompt);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Allow the user to select elements by filtering a rectangle area.
        /// </summary>
        /// <param name="selectionFilter">The element filter instance to filter the valid selections.</param>
        /// <returns>A list of Element objects from the selected rectangular region.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        /// <exception cref="Autodesk.Revit.Exceptions.ArgumentNullException">Selection filter is null.</exception>
        public System.Collections.Generic.IList<Autodesk.Revit.DB.Element> PickElementsByRectangle(ISelectionFilter selectionFilter)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickElementsByRectangle");
                if (selectionFilter == null)
                {
                    string argumentName = "pSelFilter";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 527, "Autodesk::Revit::UI::Selection::Selection::PickElementsByRectangle"), argumentName);
                }

                // Null prompt means the default one. The filter is still required, since it was
                // null-checked above.
                System.Collections.Generic.IList<Autodesk.Revit.DB.Element> result = NativeInterop.PickElementsByRectangle(NativeInterop.GetModScope(pThis_anchor), selectionFilter, null);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Allow the user to select elements by filtering a rectangle area.
        /// </summary>
        /// <param name="statusPrompt">The instance of status prompt.</param>
        /// <returns>A list of Element objects from the selected rectangular region.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        public System.Collections.Generic.IList<Autodesk.Revit.DB.Element> PickElementsByRectangle(string statusPrompt)
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickElementsByRectangle");
                if (statusPrompt == null)
                {
                    string argumentName = "statusPrompt";
                    throw new Autodesk.Revit.Exceptions.ArgumentNullException(new FunctionId("F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIModScopeHandwritten.cpp", 514, "Autodesk::Revit::UI::Selection::Selection::PickElementsByRectangle"), argumentName);
                }

                // Null filter means every element inside the rectangle is accepted.
                System.Collections.Generic.IList<Autodesk.Revit.DB.Element> result = NativeInterop.PickElementsByRectangle(NativeInterop.GetModScope(pThis_anchor), null, statusPrompt);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Allow user to select elements by filtering a rectangle area.
        /// </summary>
        /// <returns>A list of Element objects from the selected rectangular region.</returns>
        /// <remarks>This method can throw exceptions from only managed mode because they cannot be
        /// thrown from the corresponding .cpp file.
        /// </remarks>
        public System.Collections.Generic.IList<Autodesk.Revit.DB.Element> PickElementsByRectangle()
        {
            unsafe
            {
                ModScope* pThis_anchor = (ModScope*)getProxyAsSelectionProxy().getNativeObjectAsModScope();
                NativeInterop.checkValidity(NativeInterop.GetModScope(pThis_anchor), "PickElementsByRectangle");
                // Performs no argument checks at all, only the validity check on the native scope.
                System.Collections.Generic.IList<Autodesk.Revit.DB.Element> result = NativeInterop.PickElementsByRectangle(NativeInterop.GetModScope(pThis_anchor), null, null);
                System.GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Indicates whether the Selection holds a valid underlying object.
        /// </summary>
        /// <returns>Whether the Selection object is valid.</returns>
        public bool IsValidObject
        {
            // U1 marshals the bool as a single byte for the C++/CLI boundary.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Throws a NullReferenceException, not false, if the constructor's cast left
                // m_proxy null.
                bool retVal = getProxyAsSelectionProxy().IsValidObject;
                System.GC.KeepAlive(this);
                return retVal;
            }
        }

        #region Class Implementation
        /// <summary>
        /// The assessor method for the underlying Proxy object.
        /// </summary>
        /// <returns>The proxy.</returns>
        internal Autodesk.Revit.Proxy.UI.Selection.SelectionProxy getProxy()
        {
            return m_proxy;
        }
        /// <summary>
        /// Cast of the proxy to the class type.
        /// </summary>
        /// <returns>The proxy object</returns>
        internal Autodesk.Revit.Proxy.UI.Selection.SelectionProxy getProxyAsSelectionProxy()
        {
            // Both accessors return the same field. The field is already typed as SelectionProxy,
            // so no cast happens here.
            return getProxy();
        }
        #endregion

    }
}
