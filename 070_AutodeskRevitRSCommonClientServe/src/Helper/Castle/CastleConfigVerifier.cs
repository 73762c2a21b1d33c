/*
 * Checks a Castle configuration file against the assemblies found under a directory tree. The
 * constructor runs the whole check and throws one InvalidOperationException listing every problem,
 * so any instance that is constructed has an empty Errors list. The check loads the XML, walks
 * every element and attribute, and resolves file, assembly and type references while caching them.
 * It then reports entries left in Delayed whose constructors cannot be satisfied from the resolved
 * types.
 */
using System;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Castle
{
    public class CastleConfigVerifier
    {
        readonly static Type[] EmptyArgs = new Type[0];

        /// <summary>
        /// Cache keyed by assembly name. A null value records a failed load, so later lookups fail
        /// without searching the disk again.
        /// </summary>
        readonly Dictionary<string, Assembly> Assemblies = new Dictionary<string, Assembly>();
        /// <summary>
        /// Types resolved so far, keyed by type name; VerifyDelays treats these as the components
        /// available for constructor parameters.
        /// </summary>
        readonly Dictionary<string, Type> Types = new Dictionary<string, Type>();
        readonly Dictionary<XmlAttribute, Type> Delayed = new Dictionary<XmlAttribute, Type>();

        public CastleConfigVerifier(string directory, string configFile)
        {
            RootDirectory = new DirectoryInfo(directory);
            ConfigFile = configFile;
            Errors = new List<string>();
            Verify();
            if (Errors.Count > 0)
            {
                StringBuilder message = new StringBuilder();
                message.AppendLine(ConfigFile + " is not a valid Castle config file");
                message.AppendLine();
                foreach (string error in Errors)
                    message.AppendLine(error);
                throw new InvalidOperationException(message.ToString());
            }
        }

        public List<string> Errors { get; private set; }

        private DirectoryInfo RootDirectory { get; set; }
        private string ConfigFile { get; set; }

        /// <summary>
        /// Stops at a missing directory or a missing config, since nothing else can be checked. A
        /// load failure is recorded, but the walk still runs, and a null DocumentElement returns at
        /// once.
        /// </summary>
        private void Verify()
        {
            if (!RootDirectory.Exists)
            {
                Errors.Add("Directory not found: " + RootDirectory.FullName);
                return;
            }

            FileInfo f = Find(ConfigFile);
            if (f == null)
            {
                Errors.Add("ConfigFile not found: " + ConfigFile);
                return;
            }

            XmlDocument doc = new XmlDocument();
            try { doc.Load(f.FullName); }
            catch (Exception) { Errors.Add("ConfigFile not loaded as Xml: " + ConfigFile); }
            Verify(doc.DocumentElement);

            VerifyDelays();
        }

        /// <summary>
        /// Depth-first: an element's attributes are checked before its children. Child nodes that
        /// are not elements, such as text or comments, become null through the as cast and are
        /// skipped.
        /// </summary>
        private void Verify(XmlElement element)
        {
            if (element == null)
                return;

            foreach (XmlAttribute attribute in element.Attributes)
                Verify(attribute);

            foreach (XmlNode node in element.ChildNodes)
                Verify(node as XmlElement);                
        }

        /// <summary>
        /// Only configfile, loggingApi, type and service attributes are checked. Any exception they
        /// raise, including one from a malformed value, becomes an error line for this attribute,
        /// and the walk continues.
        /// </summary>
        private void Verify(XmlAttribute attribute)
        {
            try
            {
                switch (attribute.Name)
                {
                    case "configfile":
                        if (Find(attribute.Value.Trim()) == null)
                            throw new Exception("File not found: " + attribute.Value.Trim());
                        break;

                    case "loggingApi":
                        GetAssembly(attribute.Value.Trim());
                        break;

                    case "type":
                    case "service":
                        VerifyTypeAndAssembly(attribute);
                        break;
                }
            }
            catch (Exception e) { AppendError(attribute, e.Message); }
        }

        /// <summary>
        /// A delayed type passes when at least one public constructor has every parameter type
        /// among the resolved types; a parameterless constructor always passes. The keys to remove
        /// are collected first because the dictionary cannot change while it is being enumerated.
        /// </summary>
        private void VerifyDelays()
        {
            // remove the requirements which have been fulfiled by others
            List<XmlAttribute> remove = new List<XmlAttribute>();
            foreach (var dep in Delayed)
            {
                foreach (ConstructorInfo ci in dep.Value.GetConstructors())
                {
                    bool canExecute = true;
                    foreach (ParameterInfo param in ci.GetParameters())
                    {
                        if (!Types.ContainsValue(param.ParameterType))
                        {
                            canExecute = false;
                            break;
                        }
                    }

                    if (canExecute)
                        remove.Add(dep.Key);
                }
            }

            // remove the ones that can be instantiated with the components we have
            foreach (var attr in remove)
                Delayed.Remove(attr);

            // the remaining are impossible constructor requirements
            foreach (var notInstantiatedServices in Delayed)
                AppendError(notInstantiatedServices.Key, "Type does not have parameterless constructor, or constructor where all parameters have been configured.");
        }

        /// <summary>
        /// Searches all subdirectories and accepts only a single match. Zero files or several files
        /// with that name both give null, which callers report as not found.
        /// </summary>
        private FileInfo Find(string filename)
        {
            FileInfo[] fis = RootDirectory.GetFiles(filename, SearchOption.AllDirectories);
            if (fis != null && fis.Length == 1)
                return fis[0];

            return null;
        }

        /// <summary>
        /// Expects "TypeName, AssemblyName": "My.Service, MyLib" loads MyLib.dll and looks up
        /// My.Service in it. Text after a second comma is ignored. A value with no comma throws on
        /// parts[1], and the caller records that as an error.
        /// </summary>
        private void VerifyTypeAndAssembly(XmlAttribute attribute)
        {
            string value = attribute.Value.Trim();
            if (string.IsNullOrWhiteSpace(value))
                return; // used to inhert from base service
            
            string[] parts = value.Split(',');
            string typeName = parts[0].Trim();
            string assemblyName = parts[1].Trim();

            Assembly assembly = GetAssembly(assemblyName);
            GetType(attribute, assembly, typeName);
        }

        /// <summary>
        /// On the first failure the exception names the specific reason. Later lookups of the same
        /// failed name throw the generic "Assembly not found".
        /// </summary>
        private Assembly GetAssembly(string assemblyName)
        {
            #region Load Assembly

            Assembly assembly;
            if (!Assemblies.TryGetValue(assemblyName, out assembly))
            {
                FileInfo fi = Find(assemblyName + ".dll");
                if (fi == null)
                {
                    Assemblies[assemblyName] = null;
                    throw new Exception("Assembly file not found: " + assemblyName);
                }

                try { assembly = Assembly.LoadFile(fi.FullName); }
                catch (Exception e)
                {
                    Assemblies[assemblyName] = null;
                    throw new Exception("Assembly not loaded: " + fi.FullName, e);
                }

                Assemblies[assemblyName] = assembly;
            }

            if (assembly == null)
                throw new Exception("Assembly not found: " + assemblyName);

            #endregion

            return assembly;
        }

        /// <summary>
        /// Cached by type name alone, so a name already resolved from one assembly is returned even
        /// when a later attribute names another assembly.
        /// </summary>
        private Type GetType(XmlAttribute attribute, Assembly assembly, string typeName)
        {
            #region Load Type

            Type type;
            if (!Types.TryGetValue(typeName, out type))
            {
                type = assembly.GetType(typeName); // eg. DClass, DService, DController, etc..
                if (type == null)
                    throw new Exception("Type not found: " + typeName);

                Types[typeName] = type;

                bool isClass = type.IsClass;
            }

            if (type == null)
                throw new Exception("Type not found: " + typeName);

            #endregion

            return type;
        }

        /// <summary>
        /// Formats the element tag, its id and the failing attribute, for example &lt;component
        /// id="a" type="X, Y"&gt; Type not found: X. Without an id, a single space separates the
        /// tag from the attribute.
        /// </summary>
        private void AppendError(XmlAttribute attribute, string message)
        {
            XmlElement element = attribute.OwnerElement;
            string id = element.GetAttribute("id");
            id = string.IsNullOrWhiteSpace(id) ? " " : " id=\"" + id + "\" ";

            Errors.Add("<" + element.Name + id + attribute.Name + "=\"" + attribute.Value + "\"> " + message);
        }
    }
}
