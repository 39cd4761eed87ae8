/*
 * Test helpers that open a FrmTest window, click its buttons while a timer answers the file dialog
 * each click opens, set its combo and check boxes, and read back the private bitmap it shows. Run
 * chains these steps: Write saves the input to a temporary file, Click opens it, the two named
 * lists choose the entry, Set applies the parameters, and Shown copies the result before the form
 * is disposed. Make and Pixels convert between a per-byte function or a [y, x, channel] array and
 * a locked bitmap, both walking rows by Stride so row padding is skipped.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace ImageProcessingTest.Tests
{
    // Drives FrmTest as a person would: its own buttons, its file dialogs answered, entries picked by name
    internal static class FormDriver
    {
        static FormDriver()
        {
            // Exceptions raised in a form's handlers then propagate out of PerformClick or
            // DoEvents to the test instead of being caught by the application.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
            // Mono's file dialog falls back to the desktop when its remembered folder is gone, and stops if that is missing too
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", AppDomain.CurrentDomain.BaseDirectory);
        }

        public static FrmTest Start()
        {
            FrmTest Form = new FrmTest();
            Form.Show();
            // Lets the form handle its pending messages before the test drives it.
            Application.DoEvents();
            return Form;
        }

        public static T Find<T>(Control Parent, string Name) where T : Control
        {
            // Searches all descendants and throws IndexOutOfRangeException when no control has the
            // name.
            return (T)Parent.Controls.Find(Name, true)[0];
        }

        // Clicks the button and answers the file dialog that it opens with Path
        public static void Click(FrmTest Form, string Button, string Path)
        {
            // PerformClick blocks while the modal dialog runs, so the answer must come from a
            // timer whose ticks the dialog's own message loop delivers.
            Timer Answer = new Timer { Interval = 100 };
            Answer.Tick += (s, e) =>
            {
                Form Dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != Form && f.Visible);
                // Ticks that come before the dialog is up, or while a form without an accept
                // button is shown, are ignored and polling continues.
                if (Dialog == null || Dialog.AcceptButton == null)
                {
                    return;
                }
                Answer.Stop();
                // The exact type check keeps derived combo box types out, leaving the dialog's
                // plain editable one for the path.
                Dialog.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = Path;
                Dialog.AcceptButton.PerformClick();
            };
            Answer.Start();
            Find<Button>(Form, Button).PerformClick();
            Answer.Dispose();
            Application.DoEvents();
        }

        public static Bitmap Shown(FrmTest Form, string Field = "DstBmp")
        {
            // Clones so the bitmap stays usable after Run disposes the form; a missing field name
            // or a null field fails here.
            return (Bitmap)((Bitmap)typeof(FrmTest).GetField(Field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form)).Clone();
        }

        // Selects the index of each named combo box, or checks each named check box, in the order given
        public static void Set(FrmTest Form, params object[] Settings)
        {
            // Settings alternate name and value, e.g. a check box name, true, a combo box name, 2;
            // an odd count fails on the missing last value.
            for (int i = 0; i < Settings.Length; i += 2)
            {
                Control Target = Find<Control>(Form, (string)Settings[i]);
                if (Target is CheckBox)
                {
                    ((CheckBox)Target).Checked = (bool)Settings[i + 1];
                }
                else
                {
                    ((ComboBox)Target).SelectedIndex = (int)Settings[i + 1];
                }
                // Handlers reacting to each change run before the next setting is applied.
                Application.DoEvents();
            }
        }

        // Opens Image through 打开图像, picks the entry and its parameters, and returns the result shown
        public static Bitmap Run(Bitmap Image, string Type, string Name, params object[] Settings)
        {
            using (FrmTest Form = Start())
            {
                Click(Form, "CmdOpen", Write(Image));
                ComboBox Types = Find<ComboBox>(Form, "CmbType"), Names = Find<ComboBox>(Form, "CmbName");
                // An unknown name gives IndexOf -1, which clears the selection instead of
                // throwing.
                Types.SelectedIndex = Types.Items.IndexOf(Type);
                Names.SelectedIndex = Names.Items.IndexOf(Name);
                Set(Form, Settings);
                return Shown(Form);
            }
        }

        public static string Write(Bitmap Image)
        {
            // 32bpp ARGB goes to PNG so alpha survives; every other format is saved as BMP. The
            // file is not deleted.
            string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + (Image.PixelFormat == PixelFormat.Format32bppArgb ? ".png" : ".bmp"));
            Image.Save(Path, Image.PixelFormat == PixelFormat.Format32bppArgb ? ImageFormat.Png : ImageFormat.Bmp);
            return Path;
        }

        // An image of 1 (grey), 3 or 4 channels whose byte at (x, y, channel) is Value(x, y, channel)
        public static Bitmap Make(int Width, int Height, int Channels, Func<int, int, int, int> Value)
        {
            // Any Channels value other than 1 or 3 yields 32bpp ARGB.
            Bitmap Image = new Bitmap(Width, Height, Channels == 1 ? PixelFormat.Format8bppIndexed : Channels == 3 ? PixelFormat.Format24bppRgb : PixelFormat.Format32bppArgb);
            if (Channels == 1)
            {
                ColorPalette Palette = Image.Palette;
                for (int i = 0; i < 256; i++)
                {
                    // A grey ramp, so each palette index equals its brightness.
                    Palette.Entries[i] = Color.FromArgb(i, i, i);
                }
                Image.Palette = Palette;
            }
            BitmapData Data = Image.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, Image.PixelFormat);
            byte[] Bytes = new byte[Data.Stride * Height];
            for (int y = 0; y < Height; y++)
            {
                // x counts bytes in the row: with 3 channels, byte 7 is pixel 2, channel 1.
                // Channels follow memory order, so channel 0 of a 24bpp pixel is blue.
                for (int x = 0; x < Width * Channels; x++)
                {
                    Bytes[y * Data.Stride + x] = (byte)Math.Max(0, Math.Min(255, Value(x / Channels, y, x % Channels)));
                }
            }
            Marshal.Copy(Bytes, 0, Data.Scan0, Bytes.Length);
            Image.UnlockBits(Data);
            return Image;
        }

        // The bytes of the image as [y, x, channel]
        public static byte[,,] Pixels(Bitmap Image)
        {
            // Formats other than 8bpp indexed or 24bpp are read as 4 bytes per pixel; 8bpp yields
            // palette indices.
            int Channels = Image.PixelFormat == PixelFormat.Format8bppIndexed ? 1 : Image.PixelFormat == PixelFormat.Format24bppRgb ? 3 : 4;
            BitmapData Data = Image.LockBits(new Rectangle(0, 0, Image.Width, Image.Height), ImageLockMode.ReadOnly, Image.PixelFormat);
            byte[] Bytes = new byte[Data.Stride * Image.Height];
            Marshal.Copy(Data.Scan0, Bytes, 0, Bytes.Length);
            Image.UnlockBits(Data);
            byte[,,] Result = new byte[Image.Height, Image.Width, Channels];
            for (int y = 0; y < Image.Height; y++)
            {
                for (int x = 0; x < Image.Width * Channels; x++)
                {
                    Result[y, x / Channels, x % Channels] = Bytes[y * Data.Stride + x];
                }
            }
            return Result;
        }
    }
}
