// Stand-in for the desktop presentation framework (runs where that framework is missing): Application, whose LoadComponent connects a page's named markup elements.
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Markup;

namespace System.Windows
{
    public class Application
    {
        /// <summary>A headless process has no application object, so Current stays null.</summary>
        public static Application Current { get; protected set; }

        public Window MainWindow { get; set; }

        /// <summary>
        /// Does the part of loading compiled markup that code depends on, without reading the markup: each element the
        /// markup connects (named elements, elements with event handlers) is created and handed to the page's generated
        /// <see cref="IComponentConnector.Connect"/> under its connection id, as the markup loader does. Ids run from 1 in
        /// markup order until one the page does not know (generated code casts the target for every id it knows, so a
        /// plain object tells the two apart); an id the page's <see cref="IStyleConnector"/> knows belongs to a template
        /// and counts as known, but stays unconnected (nothing instantiates templates here). An element's type is found
        /// by trying the types of the page's own fields, most derived first, on an uninitialised instance; the first
        /// connection may be the page itself (its root element). A connection whose type is none of those (an event on
        /// an unnamed element) stays unconnected, and so does everything once the page names a type these stand-ins lack.
        /// Nothing is laid out or rendered.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            if (component is not IComponentConnector connector)
                return;
            try
            {
                var candidates = component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Select(f => f.FieldType)
                    .Where(t => t.IsClass && !t.IsAbstract && t != typeof(string) && t.GetConstructor(Type.EmptyTypes) != null)
                    .Distinct()
                    .OrderByDescending(Depth)
                    .ToList();
                for (int id = 1; ; id++)
                {
                    bool template = IsTemplate(component, id);
                    if (!template && !Knows(connector, id))
                        break;
                    if (template || id == 1 && Connects(connector.Connect, id, component))
                        continue;
                    var type = candidates.FirstOrDefault(t => Connects(connector.Connect, id, RuntimeHelpers.GetUninitializedObject(t)));
                    if (type != null)
                        connector.Connect(id, Activator.CreateInstance(type));
                }
            }
            catch (Exception e) when (e is TypeLoadException || e is MissingMemberException || e is FileNotFoundException)
            {
            }
        }

        private static bool Knows(IComponentConnector connector, int id) => !Connects(connector.Connect, id, new object());

        private static bool IsTemplate(object component, int id) => component is IStyleConnector style && !Connects(style.Connect, id, new object());

        // false when the target is not of the type the id casts to
        private static bool Connects(Action<int, object> connect, int id, object target)
        {
            try
            {
                connect(id, target);
                return true;
            }
            catch (InvalidCastException)
            {
                return false;
            }
        }

        private static int Depth(Type type)
        {
            int depth = 0;
            for (; type != null; type = type.BaseType)
                depth++;
            return depth;
        }
    }
}
