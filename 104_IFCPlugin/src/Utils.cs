using System;

namespace IFCPlugin
{
    public class Utils
    {
        /// <summary>
        /// Returns the localized prompt text, or strPrompt when the lookup returns a text
        /// containing the prompt number itself.
        /// </summary>
        public static string ReadPrompt(int nPrompt, string strPrompt)
        {
            string strOut = null;
            try
            {
                strOut = Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(nPrompt);

                if (strOut.Contains(nPrompt.ToString()))
                {
                    strOut = strPrompt;
                }
            }
            catch (Exception)
            {
            }

            return strOut;
        }

        /// <summary>
        /// Loads the named dll from the folder of the executing assembly; returns null on any
        /// failure.
        /// </summary>
        public static System.Reflection.Assembly TryLoadAssembly(string assemblyName)
        {
            try
            {
                string assemblyPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                // Using LoadFrom to avoid loading twice a dll at startup
                // until both dll are 'dynamically' loaded by commands while Advance Steel is active
                // this is to avoid exception when using sql dr framework (adonetfx40.dll has aleady been loaded...)
                System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(string.Format(@"{0}\{1}.dll", assemblyPath, assemblyName));
                return assembly;
            }
            catch { return null; }
        }

        /// <summary>
        /// Returns true when the directory exists or was created, false when creation throws.
        /// </summary>
        public static bool TryCreateDirectory(string directory)
        {
            if (!System.IO.Directory.Exists(directory))
            {
                try
                {
                    System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(directory);
                    return true;
                }
                catch
                {
                    return false;
                }
            }
            else
            {
                //Directory already exist
                return true;
            }
        }
    }
}
