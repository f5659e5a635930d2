using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Text;

namespace Quabetro.INSITE.INSITEUtilities
{
    /// <summary>
    ///  This class provides a wrapper to demand load resources from the native resource library.
    /// </summary>
    public class ResLibWrap
    {
        public static readonly string DefResourceModule = @"\bin\resdll7.dll";
        private const int IDS_PRODUCT_NAME = 2000;

        /// <summary>
        /// This method Loads a Library (dll) based on a given path and file name
        /// </summary>
        /// <param name="str">Path and filename of the library file</param>
        /// <returns>Handle to the library file</returns>
        [DllImport("Kernel32.DLL")]
        public static extern IntPtr LoadLibrary(string str);

        /// <summary>
        /// This method is called to free the memory used by the given DLL
        /// </summary>
        /// <param name="hmodule">Module to unload</param>
        /// <returns>Non-Zero if successful; else 0.</returns>
        [DllImport("Kernel32.DLL")]
        public static extern IntPtr FreeLibrary(IntPtr hmodule);

        /// <summary>
        /// This methods returns a handle to the specified resource in the resource of the given file for the given resource type
        /// </summary>
        /// <param name="hmodule">Module whose executable file contains the resource.</param>
        /// <param name="hresinfo">Resource type</param>
        /// <returns>Success - If the function succeeds, the return value is a handle to the data associated with the resource.
        /// Failure - If the function fails, the return value is NULL. To get extended error information, call GetLastError.</returns>
        [DllImport("Kernel32.DLL")]
        public static extern IntPtr LoadResource(IntPtr hmodule, IntPtr hresinfo);

        /// <summary>
        /// This method loads a bitmap associated with the given module into memory
        /// </summary>
        /// <param name="hmodule">Module that contains the executable file having the resourse</param>
        /// <param name="resname">Name of the bitmap resource to be loaded</param>
        /// <returns>Handle to the bitmap resource loaded</returns>
        [DllImport("User32.DLL")]
        public static extern IntPtr LoadBitmap(IntPtr hmodule, String resname);

        [DllImport("User32.dll")]
        public static extern IntPtr LoadString(IntPtr hmodule, int id, byte[] buf, int buflen); 

        /// <summary>
        /// This method deletes a GDI object, such as a bitmap loaded by LoadBitmap
        /// </summary>
        /// <param name="hobject">Handle to the object</param>
        /// <returns>Non-Zero if successful; else 0.</returns>
        [DllImport("Gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hobject);

        /// <summary>
        /// Loads a bitmap resource from a custom library/resource (dll)
        /// </summary>
        /// <param name="resourceName">Name fo the resource</param>
        /// <returns></returns>
        public static Bitmap GetBitmapResource(string resourceName)
        {
            // The key is opened outside the try, so a missing key or IDASPATH value throws to the
            // caller instead of returning null.
            RegistryKey myKey = Registry.LocalMachine.OpenSubKey(RegistrySetting.RegBaseKey);

            string dllPath   = (string)myKey.GetValue("IDASPATH");

            // The registry path is joined directly with the leading backslash of
            // DefResourceModule, so IDASPATH should not end with a separator.
            string ResourceModule = dllPath.ToString() + DefResourceModule;
            IntPtr hMod = System.IntPtr.Zero;
            Bitmap bmp = null;

            try
            {
                // LOAD THE DLL
                hMod = ResLibWrap.LoadLibrary(ResourceModule);

                // LOAD THE BITMAP, if available
                if (resourceName != null)
                {
                    // A null handle from a failed LoadLibrary passes straight through to
                    // LoadBitmap; only a zero bitmap handle is filtered out below.
                    IntPtr hBit = ResLibWrap.LoadBitmap(hMod, resourceName);
                    if (hBit != IntPtr.Zero)
                    {
                        // FromHbitmap makes a managed copy, so the Bitmap stays usable after the
                        // native bitmap is deleted and FreeLibrary runs in the finally block.
                        bmp = Image.FromHbitmap(hBit);
                        ResLibWrap.DeleteObject(hBit);
                    }
                }
            }
            catch { }
            finally
            {
                if (myKey != null)
                    myKey.Close();

                // The library is freed on every path once loaded, including when LoadBitmap or
                // FromHbitmap throws.
                if (System.IntPtr.Zero != hMod)
                    ResLibWrap.FreeLibrary(hMod);
            }
            return bmp;
        }

        /// <summary>
        /// Loads a bitmap resource from the assembly
        /// </summary>
        /// <param name="resourceAssembly">Name of the assembly</param>
        /// <param name="resourceName">Name of the resource</param>
        /// <returns></returns>
        public static Bitmap GetImage(Assembly resourceAssembly, string resourceName)
        {
            // Both arguments are required; this is the only failure that is raised rather than
            // returned as null.
            if (resourceAssembly == null || resourceName == null)
            {
                throw new ArgumentNullException();
            }

            Bitmap image = null;
            Stream stream = null;

            try
            {
                stream = resourceAssembly.GetManifestResourceStream(resourceName);
                if (stream != null)
                {
                    image = new Bitmap(stream);
                    // Every pure white pixel becomes transparent, including white inside the image
                    // itself.
                    image.MakeTransparent(System.Drawing.Color.White);
                }
            }
            catch { }
            finally
            {
                // Closing the stream after constructing the Bitmap is left as is; the Bitmap keeps
                // using its source stream for some formats.
                if (stream != null)
                {
                    stream.Close();
                }
            }

            return image;
        }

        public static string GetCustResDllName()
        {
            RegistryKey myKey = null;
            string      path  = null;

            try
            {
                myKey = Registry.LocalMachine.OpenSubKey(RegistrySetting.RegBaseKey);
                // A missing value makes the cast yield null and ToString throw, which the catch
                // turns into a null result.
                path = ((string)myKey.GetValue("CustResDllName")).ToString();
            }
            catch { }
            finally
            {
                if (myKey != null)
                    myKey.Close();
            }

            return path;
        }

        public static string GetProductName()
        {
            // This initial value is always overwritten by GetCustResDllName before it is read.
            string custResDllName = "INSITE";
            string productName = null;
            IntPtr hMod   = System.IntPtr.Zero;
            IntPtr strLen = System.IntPtr.Zero;

            try
            {
                custResDllName = GetCustResDllName();

                if (custResDllName != null)
                {
                    int bufferSize = 80;
                    byte[] strBuffer = new byte[bufferSize];

                    hMod   = ResLibWrap.LoadLibrary(custResDllName);
                    // LoadString is given the byte buffer size as its character count; the result
                    // is the number of characters copied, 0 when the string is not found.
                    strLen = ResLibWrap.LoadString(hMod, IDS_PRODUCT_NAME, strBuffer, bufferSize);
                    // The bytes are decoded with the system's ANSI code page, which LoadString
                    // writes, and only the first strLen bytes are kept, so a missing string yields
                    // an empty name rather than null.
                    productName = Encoding.Default.GetString(strBuffer, 0, (int)strLen);
                }
            }
            catch { }
            finally
            {
                if (hMod != System.IntPtr.Zero)
                {
                    ResLibWrap.FreeLibrary(hMod);
                }
                // Resetting strLen has no effect outside this method.
                strLen = System.IntPtr.Zero;
            }

            return productName;
        }

    } // Class ResLibWrap
} // Namespace Quabetro.INSITE.INSITEUtilities
