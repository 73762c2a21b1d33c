/*
 * Fills a PictureBox's Image from one of two sources: a bitmap resource inside a native DLL under
 * the configured images path, or a resource embedded in the assembly. The native route loads the
 * library and asks Win32 LoadImage for a bitmap by resource name. It copies the result into a
 * managed Image, then deletes the GDI handle and frees the library. The embedded route reads a
 * manifest resource stream into a Bitmap. Both methods catch every exception, so a failed load
 * leaves the previous Image in place.
 */
using Autodesk.AdvanceSteel.ASSettings;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ASBaseLibrary
{
    public class ASDialogPicture : PictureBox
    {
        /// <summary>
        /// Win32 LoadImage type value that requests a bitmap rather than an icon or cursor.
        /// </summary>
        private const int IMAGE_BITMAP = 0;

        [DllImport("kernel32", EntryPoint = "LoadLibraryExA", CharSet = CharSet.Ansi,
            ExactSpelling = true, SetLastError = true)]
        private static extern int LoadLibraryEx(
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpLibFileName,
            int hFile,
            int dwFlags);

        [DllImport("kernel32", EntryPoint = "LoadLibraryA", CharSet = CharSet.Ansi,
            ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr LoadLibrary(
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpLibFileName);

        [DllImport("kernel32", CharSet = CharSet.Ansi, ExactSpelling = true,
            SetLastError = true)]
        private static extern int FreeLibrary(IntPtr hLibModule);

        [DllImport("gdi32", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// With hInst set to a loaded module, lpsz is read as the name of a resource inside that
        /// module, passed as an ANSI string.
        /// </summary>
        [DllImport("user32", EntryPoint = "LoadImageA", CharSet = CharSet.Ansi,
            ExactSpelling = true, SetLastError = true)]
        private static extern IntPtr LoadImageString(
            IntPtr hInst,
            [MarshalAs(UnmanagedType.VBByRefStr)] ref string lpsz,
            int uType,
            int cx,
            int cy,
            int uFlags);

        public ASDialogPicture() : base()
        {
        }

        public void LoadPictureFromResourceFile(string ID_KEY)
        {
            try
            {
                string library_path = ASSettingsUtils.AdvanceSteelImagesPath +
                                      "AstorJointBitmapsSteelUk.dll";

                IntPtr hInst = ASBaseLibrary.ASDialogPicture.LoadLibrary(ref library_path);
                // Passing 0 for width, height and flags makes LoadImage use the bitmap's own size
                // from the resource.
                IntPtr loaded = ASBaseLibrary.ASDialogPicture
                    .LoadImageString(hInst, ref ID_KEY, IMAGE_BITMAP, 0, 0, 0);
                // FromHbitmap builds a separate GDI+ copy, which is why the native handle can be
                // deleted on the next line.
                this.Image = Image.FromHbitmap(loaded);
                // The bitmap is released before the library that owns the resource is unloaded.
                ASBaseLibrary.ASDialogPicture.DeleteObject(loaded);
                ASBaseLibrary.ASDialogPicture.FreeLibrary(hInst);
            }
            catch (Exception)
            {
            }
        }

        public void LoadPictureFromEmbeddedResource(string ID_KEY)
        {
            try
            {
                // The name must be the full manifest name. GetType() is the runtime type, so for a
                // subclass the lookup happens in that subclass's assembly.
                Stream stream_pic = this.GetType().Assembly.GetManifestResourceStream(ID_KEY);

                if (stream_pic != null)
                {
                    Bitmap new_bitmap = new Bitmap(stream_pic);
                    if (new_bitmap != null)
                    {
                        this.Image = new_bitmap;
                    }
                }
                else
                {
                    // This throw is caught just below, so a missing resource only leaves Image
                    // unchanged.
                    throw new Exception("The bitmap specified has not been found within the resources");
                }
            }
            catch (Exception)
            {
            }
        }
    }

}
