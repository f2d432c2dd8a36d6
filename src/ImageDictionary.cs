/*
 * Builds one shared dictionary of piece and trench images keyed by name, filled when its static
 * instance is created. Each image is read from the application's packed resources, made
 * transparent with GDI+, and converted into a WPF BitmapSource.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace NewEC
{
    public class ImageDictionary : Dictionary<string, BitmapSource>
    {
        private static ImageDictionary instance = new ImageDictionary();
        private ImageDictionary()
        {
            // Other code looks images up by these exact keys, for example Player uses
            // Instance["General"]; Add throws if a key is added twice.
            Add("General", CreateTransparentBitmapSource("general.png"));
            Add("Rifle", CreateTransparentBitmapSource("rifle.png"));
            Add("Machine_Gun", CreateTransparentBitmapSource("machine_gun.png"));
            Add("Mortar", CreateTransparentBitmapSource("mortar.png"));
            Add("Armored_Vehicle", CreateTransparentBitmapSource("armored_vehicle.png"));
            Add("Grenade", CreateTransparentBitmapSource("grenade.png"));
            Add("Missile", CreateTransparentBitmapSource("missile.png"));
            Add("Mustard_Gas", CreateTransparentBitmapSource("mustard_gas.png"));

            // trench
            Add("Trench", CreateTransparentBitmapSource("trench.png"));
        }

        public static ImageDictionary Instance { get { return instance; } }

        private BitmapSource CreateTransparentBitmapSource(string imgname)
        {
            Uri uri = new Uri("/NewEC;component/images/pieces/" + imgname, UriKind.Relative);

            Bitmap bm;
            using (Stream stream =
                Application.GetResourceStream(uri).Stream)
            {
                bm = new Bitmap(stream);
            }
            // Makes the bitmap's default transparent colour clear, and the converted BitmapSource
            // keeps that transparency.
            bm.MakeTransparent();
            // The BitmapSource is a copy, so the GDI handle and the GDI+ bitmap are freed after it.
            IntPtr hBitmap = bm.GetHbitmap();
            BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(hBitmap);
            bm.Dispose();
            return source;
        }

        /// <summary>
        /// GetHbitmap creates a GDI handle that the garbage collector does not free, so it is
        /// released through this native call.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

    }
}
