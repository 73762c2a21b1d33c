/*
 * Loads WPF bitmaps by name and caches them. Each image is looked for as a file on disk, as a
 * "Samples." resource of this assembly, inside a list of resource DLLs, and last as a loose file
 * under the resource paths. A DLL is first tried as a .NET assembly whose manifest resources hold
 * the image. If no assembly loads, the DLL is opened as a native module and the image is read from
 * its bitmap resources. Assemblies, native DLL names and images stay cached for the life of the
 * instance. Dispose or the finalizer frees the native module.
 */
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Media;

namespace Advance.AdvPalette
{
	public class BitmapUtils: IDisposable
	{
		/// <summary>
		/// Maps a DLL name to its loaded assembly. The value is null when no file was found, so
		/// later lookups skip the file probing.
		/// </summary>
		private Dictionary<string, Assembly> m_ResourceAssemblyDict = new Dictionary<string, Assembly>();
		private Dictionary<string, BitmapImage> m_Bitmaps = new Dictionary<string, BitmapImage>();
		private string m_strResourcePath = "";
		private string m_strAlternativeResourcePath = "";
		/// <summary>
		/// DLL names that loaded as native modules. GetResourceAssembly returns null for these at
		/// once.
		/// </summary>
		private List<string> m_UnmanagedResources = new List<string>();
		/// <summary>
		/// Set by the first successful LoadLibraryEx call, reused by later lookups and freed in
		/// Dispose(bool).
		/// </summary>
		private IntPtr m_hMod = IntPtr.Zero;

		public BitmapUtils(string strResourcePath, string strAlternativeResourcePath)
		{
			m_strResourcePath = strResourcePath;
			m_strAlternativeResourcePath = strAlternativeResourcePath;
		}
		~BitmapUtils() 
		{
			Dispose(false);
		}
		public string ResourcePath
		{
			get { return m_strResourcePath; }
			set { m_strResourcePath = value; }
		}
		public string AlternativeResourcePath
		{
			get { return m_strAlternativeResourcePath; }
			set { m_strAlternativeResourcePath = value; }
		}
		/// <summary>
		/// Probes ResourcePath first. AlternativeResourcePath is tried only when that file is
		/// absent, and the folder of the executing assembly comes last. The first two paths are
		/// joined by plain concatenation, so they must end in a separator. If LoadFile throws, the
		/// Add is skipped and the name is probed again on the next call.
		/// </summary>
		private Assembly GetResourceAssembly(string resourceDllName)
		{
			Assembly resourceAssembly = null;
			if (m_UnmanagedResources.Contains(resourceDllName))
			{
				return null;
			}
			try
			{
				if (! string.IsNullOrEmpty(resourceDllName))
				{
					if (!m_ResourceAssemblyDict.TryGetValue(resourceDllName, out resourceAssembly))
					{
						string sResourceAssembly = ResourcePath + resourceDllName;
						if (File.Exists(sResourceAssembly))
						{
							resourceAssembly = Assembly.LoadFile(sResourceAssembly);
						}
						else if (!string.IsNullOrEmpty(AlternativeResourcePath))
						{
							sResourceAssembly = AlternativeResourcePath + resourceDllName;
							if (File.Exists(sResourceAssembly))
							{
								resourceAssembly = Assembly.LoadFile(sResourceAssembly);
							}
						}
						if (resourceAssembly == null)
						{
							// try with executing assembly path:
							string path = Assembly.GetExecutingAssembly().Location;
							path  = Path.GetDirectoryName(path);
							if (!path.EndsWith("\\"))
							{
								path += "\\";
							}
							path += resourceDllName;
							if (File.Exists(path))
							{
								resourceAssembly = Assembly.LoadFile(path);
							}
						}
						m_ResourceAssemblyDict.Add(resourceDllName, resourceAssembly);
					}
				}
			}
			catch(Exception /*exc*/)
			{  
			}
			return resourceAssembly;
		}
		/// <summary>
		/// Images found on disk or through the "Samples." branch return early and are not cached.
		/// Every other result, null included, is stored in m_Bitmaps under the image name.
		/// </summary>
		public BitmapImage GetImage(string image, string resourceDllName, bool bMakeBmpTransparent = true)
		{
			BitmapImage img = null;
			if (File.Exists(image))
			{
				img = new BitmapImage(new Uri(Path.GetFullPath(image), UriKind.Absolute)); 
				img.Freeze();
			}
			else if (image.StartsWith("Samples."))
			{
				img = GetImageFromAppResources(image);
			}
			if (img != null)
			{
				return img;
			}
			// Several DLLs may be listed: "A.dll, B.dll" splits into A.dll and B.dll. They are
			// tried in order until one yields an image.
			string[] resourceDllNames = resourceDllName.Split(new string[]{","," "}, StringSplitOptions.RemoveEmptyEntries);
			foreach (string rscDll in resourceDllNames)
			{
				try
				{
					// A cached non-null entry ends the search through the break below.
					if (!m_Bitmaps.TryGetValue(image, out img) && !string.IsNullOrEmpty(rscDll))
					{
						Assembly resourceAssembly = GetResourceAssembly(rscDll);
						if (resourceAssembly != null)
						{
							string assemblyResourceName = resourceAssembly.ManifestModule.ScopeName;
							// Drops the four-character extension of the module name. For module
							// Res.dll and image Icon.png it tries Res.Icon.png, then
							// Res.Resources.Icon.png.
							string resName = assemblyResourceName.Substring(0, assemblyResourceName.Length - 4)+ "." + image;
							Stream imgStream = resourceAssembly.GetManifestResourceStream(resName);
							if (imgStream == null)
							{
								resName = assemblyResourceName.Substring(0, assemblyResourceName.Length - 4) + ".Resources." + image;
								imgStream = resourceAssembly.GetManifestResourceStream(resName);
							}
							if (imgStream != null)
							{
								img = new BitmapImage();
								img.BeginInit();
								// OnLoad makes EndInit read the whole stream, so the stream can be
								// disposed right after. Freeze makes the image read-only and
								// usable from other threads.
								img.CacheOption = BitmapCacheOption.OnLoad;
								img.StreamSource = imgStream;
								img.EndInit();
								img.StreamSource.Dispose();
								img.Freeze();
								imgStream.Dispose();
								imgStream = null;
							}
						}
						else // not a managed dll
						{
							// maybe it's an unmanaged file with icons as bitmaps
							try
							{
								string dllName = rscDll;
								if (File.Exists(ResourcePath + rscDll))
								{
									dllName = ResourcePath + rscDll;
								}
								else if (!string.IsNullOrEmpty(AlternativeResourcePath))
								{
									if (File.Exists(AlternativeResourcePath + rscDll))
									{
										dllName = AlternativeResourcePath + rscDll;
									}
								}
								if (m_hMod == IntPtr.Zero)
								{										
									m_hMod = NativeMethods.LoadLibraryEx(dllName, IntPtr.Zero, 0x00000040);
									if (m_hMod != IntPtr.Zero)
									{
										m_UnmanagedResources.Add(rscDll);
									}
								}
								// The native bitmap resource is looked up by the image name
								// without its extension, so Icon.bmp reads the resource Icon.
								System.Drawing.Bitmap bmpIcon = System.Drawing.Bitmap.FromResource(m_hMod, Path.GetFileNameWithoutExtension(image));
								if (bMakeBmpTransparent)
								{
									bmpIcon.MakeTransparent(System.Drawing.Color.FromArgb(192, 192, 192));
								}
								img = new BitmapImage();	
                                MemoryStream ms = new MemoryStream();
								// Converts the GDI+ bitmap by saving it as PNG to memory and
								// decoding it at the bitmap's own pixel size. The stream is
								// rewound first because Save leaves it at the end.
								bmpIcon.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
								img.BeginInit();
								ms.Seek(0, SeekOrigin.Begin);
								img.CacheOption = BitmapCacheOption.OnLoad;
								img.StreamSource = ms;
								img.DecodePixelHeight = bmpIcon.Height;
								img.DecodePixelWidth = bmpIcon.Width;
								img.EndInit();
								img.StreamSource.Dispose();
								img.Freeze();
								bmpIcon.Dispose();
								bmpIcon = null;
								ms.Dispose();
								ms = null;
							} 
							catch (Exception /*readBmpExc*/)
							{

							}
						}
					}
				}
				catch(Exception /*exc*/)
				{
				}
				if (img != null) 
				{
					break;
				}
			}
			if (img == null)
			{
				// maybe it's only in the ux path (in the xml folder):
				img = GetImageRelativeToXML(image);
			}
			if (!m_Bitmaps.ContainsKey(image))
			{
				m_Bitmaps.Add(image, img);
			}
			return img;
		}
		/// <summary>
		/// Tries ResourcePath + image, then AlternativeResourcePath + image. Otherwise it returns
		/// the embedded Dummy.png placeholder.
		/// </summary>
		private BitmapImage GetImageRelativeToXML(string image)
		{
			BitmapImage img = null;
			try
			{
				string fullPath = ResourcePath + image;
				if (File.Exists(fullPath))
				{
					img = new BitmapImage(new Uri(fullPath, UriKind.Absolute)); 
					img.Freeze();
				}
				else
				{
					fullPath = AlternativeResourcePath +  image;
					if (File.Exists(fullPath))
					{
						img = new BitmapImage(new Uri(fullPath, UriKind.Absolute));
						img.Freeze();
					}
					else
					{
						img = GetImageFromAppResources("Dummy.png");
					}
				}
			} 
			catch (Exception /*exc*/)
			{
			}
			return img;
		}

		/// <summary>
		/// Prefixes the name with Advance.AdvPalette.Resources., so "Close.png" reads
		/// Advance.AdvPalette.Resources.Close.png.
		/// </summary>
		public static BitmapImage GetImageFromAppResources(string image)
		{
			BitmapImage img = new BitmapImage();
			try
			{
				img.BeginInit();
				img.CacheOption = BitmapCacheOption.OnLoad;
				img.StreamSource = Assembly.GetExecutingAssembly().GetManifestResourceStream("Advance.AdvPalette.Resources." + image);
				img.EndInit();
				img.StreamSource.Dispose();
				img.Freeze();
			} 
			catch (Exception /*exc*/)
			{
			}
			return img;
		}
		/// <summary>
		/// Called from both Dispose and the finalizer. Dispose suppresses finalization, so the
		/// module is not freed a second time.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (m_hMod != IntPtr.Zero)
			{
				NativeMethods.FreeLibrary(m_hMod);
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
