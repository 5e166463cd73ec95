/*
 * Checks pelvavio's Windows-facing code against the native library it loads: message hooking on a
 * form's window, the tablet context that turns queued pen packets into event batches, moving files
 * to the trash, handing an image to the viewer, and DPI-based font sizes. The tablet tests first
 * feed WndProc a WM_CREATE, which opens the context, and then WT_PACKET messages; packets are
 * queued beforehand through the library's own exports. The device name set there is shared by all
 * tests, so any test that changes it restores it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using pelvavio.Base.TabletSupport;
using pelvavio.IO;
using pelvavio.Win32;
using pelvavio.Windows.Forms;
using Xunit;

namespace pelvavio.Tests
{
    /// <summary>
    /// What pelvavio does through the Windows DLLs, here their stand-ins of stubs/.
    /// </summary>
    public class Win32Tests
    {
        private const int WM_CREATE = 1;
        private const int WM_PAINT = 0x000F;
        private const int WM_SHOWWINDOW = 0x0018;
        /// <summary>
        /// WT_PACKET is the Wintab packet message; its wParam carries the packet serial and its
        /// lParam the context handle.
        /// </summary>
        private const int WT_PACKET = 0x7FF0;

        // The stand-in's own export: queues a packet as the pen would and returns its context.
        [DllImport("libwinstubs.so")]
        private static extern IntPtr wintab_queue_packet(uint serial, uint cursor, uint buttons, int x, int y, uint pressure);

        // The stand-in's own export: the name the device reports; empty means no tablet.
        [DllImport("libwinstubs.so")]
        private static extern void wintab_set_device_name(string name);

        [Fact]
        public void NativeWindowWithEvent_HandlerSeesTheWindowsMessages()
        {
            using (Form form = new Form())
            {
                List<int> seen = new List<int>();
                NativeWindowWithEvent window = new NativeWindowWithEvent();
                // The handler only records each message number and never sets handled.
                window.ProcessMessage += (object sender, ref Message m, ref bool handled) => seen.Add(m.Msg);
                // The handle is assigned before Show and Refresh so the show and paint messages
                // they cause pass through the hook, and it is released before the form is
                // disposed.
                window.AssignHandle(form.Handle);
                form.Show();
                form.Refresh();
                window.ReleaseHandle();

                Assert.Contains(WM_SHOWWINDOW, seen);
                Assert.Contains(WM_PAINT, seen);
            }
        }

        private static TabletContext OpenTablet(List<List<PacketEventArgs>> batches)
        {
            TabletContext tablet = new TabletContext();
            // Every batch the context raises is collected in order, null entries included.
            tablet._packetSender += (sender, packets) => batches.Add(packets);
            // WM_CREATE must reach WndProc before any packet message.
            Message create = Message.Create(new IntPtr(1), WM_CREATE, IntPtr.Zero, IntPtr.Zero);
            tablet.WndProc(ref create);
            return tablet;
        }

        private static void SendPacketMessage(TabletContext tablet, int serial, IntPtr context)
        {
            Message m = Message.Create(new IntPtr(1), WT_PACKET, new IntPtr(serial), context);
            tablet.WndProc(ref m);
        }

        [Fact]
        public void TabletContext_DeliversQueuedPacketsAsOneList()
        {
            Assert.True(TabletContext.hasTabletSupport());
            List<List<PacketEventArgs>> batches = new List<List<PacketEventArgs>>();
            TabletContext tablet = OpenTablet(batches);
            wintab_queue_packet(1, 1, 0, 100, 200, 50);
            IntPtr context = wintab_queue_packet(2, 1, 1, 110, 210, 60);
            Assert.NotEqual(IntPtr.Zero, context);

            // One message naming serial 2 delivers both queued packets, serials 1 and 2, as a
            // single list, followed by a second event carrying null.
            SendPacketMessage(tablet, 2, context);

            Assert.Equal(2, batches.Count);
            Assert.Equal(2, batches[0].Count);
            Assert.Equal(100, batches[0][0].pkX);
            Assert.Equal(210, batches[0][1].pkY);
            Assert.Equal(60, batches[0][1].pkNormalPressure);
            Assert.Equal(1u, batches[0][1].pkButtons);
            Assert.True(batches[0][1].pkUp);
            Assert.Null(batches[1]);
            Assert.True(tablet.Utilized);
            // setActive(false) clears Utilized, which packet delivery had set.
            tablet.setActive(false);
            Assert.False(tablet.Utilized);
        }

        [Fact]
        public void TabletContext_SupportFollowsTheDeviceName()
        {
            // The support answer is cached in a private static field; setting it to -1 makes the
            // next hasTabletSupport call probe the device again.
            FieldInfo probed = typeof(TabletContext).GetField("s_tabletSupported", BindingFlags.NonPublic | BindingFlags.Static);
            try
            {
                wintab_set_device_name("");
                probed.SetValue(null, -1);
                Assert.False(TabletContext.hasTabletSupport());
                // No name, no answer: the next call asks the driver again.
                wintab_set_device_name(new string('T', 400));
                // A 400-character name still counts as a present device.
                Assert.True(TabletContext.hasTabletSupport());
            }
            finally
            {
                // Puts a device name back so the other tablet tests still find a tablet.
                wintab_set_device_name("Stand-in tablet");
            }
        }

        [Fact]
        public void TabletContext_PacketRules()
        {
            List<List<PacketEventArgs>> batches = new List<List<PacketEventArgs>>();
            TabletContext tablet = OpenTablet(batches);
            wintab_queue_packet(1, 1, 0, 100, 200, 50);
            wintab_queue_packet(2, 1, 0, 100, 200, 50);           // nothing changed: not reported
            wintab_queue_packet(3, 1, 1, 0, 0, 50);               // at 0,0: takes the last position
            IntPtr context = wintab_queue_packet(4, 2, 1, 5, 5, 50); // eraser
            SendPacketMessage(tablet, 4, context);

            // Of four queued packets, three are reported. Serial 2 repeats serial 1 and is
            // dropped. Serial 3, queued at 0,0, is reported at 100,200 with its own buttons value
            // of 1. Serial 4 comes from cursor 2 and has pkUp false.
            List<PacketEventArgs> reported = batches[0];
            Assert.Equal(3, reported.Count);
            Assert.Equal(new Point(100, 200), new Point(reported[1].pkX, reported[1].pkY));
            Assert.Equal(1u, reported[1].pkButtons);
            Assert.False(reported[2].pkUp);

            // A serial that is not newer than the last packet is ignored.
            batches.Clear();
            wintab_queue_packet(5, 1, 0, 9, 9, 9);
            // Packet 5 is queued, but the message still names serial 4, which is no newer than the
            // last one read, so no event is raised.
            SendPacketMessage(tablet, 4, context);
            Assert.Empty(batches);

            // Cursor 0: the pen left the tablet.
            wintab_queue_packet(6, 0, 0, 0, 0, 0);
            // Cursor 0 ends the contact: one packet is reported, at x 9, the last position queued,
            // and Utilized turns false.
            SendPacketMessage(tablet, 6, context);
            Assert.Single(batches[0]);
            Assert.Equal(9, batches[0][0].pkX);
            Assert.False(tablet.Utilized);
        }

        [Fact]
        public void DeleteFilesToWaste_MovesFilesToTheTrash()
        {
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string folder = Path.Combine(root, "files");
            Directory.CreateDirectory(folder);
            string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // XDG_DATA_HOME is pointed at the temporary root, so trashed files land in
            // data/Trash/files beneath it; finally restores the old value and removes the root.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(root, "data"));
            try
            {
                string a = Path.Combine(folder, "a.txt");
                string b = Path.Combine(folder, "b.txt");
                File.WriteAllText(a, "a");
                File.WriteAllText(b, "b");

                Assert.True(IOHelper.DeleteFilesToWaste(new[] { a, b }, IntPtr.Zero));

                Assert.Empty(Directory.GetFiles(folder));
                Assert.Equal("b", File.ReadAllText(Path.Combine(root, "data", "Trash", "files", "b.txt")));
                // An empty list moves nothing and returns false.
                Assert.False(IOHelper.DeleteFilesToWaste(new string[0], IntPtr.Zero));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void Imdebug_HandsTheImageToTheViewer()
        {
            // Passes if handing a small 24-bit bitmap to the viewer throws nothing.
            using (Bitmap bmp = new Bitmap(4, 3, System.Drawing.Imaging.PixelFormat.Format24bppRgb))
                StandardFunctions.imdebug(bmp);
        }

        [Fact]
        public void FontCollection_SizesFontsForTheScreenDpi()
        {
            Assert.Equal(96f, FontCollection.DPI);
            Assert.Equal(0.75f, FontCollection.dpiCorrection);
            // At 96 DPI the correction is 0.75, so an 11-pixel Arial font gets a size of 11 × 0.75
            // = 8.25.
            Assert.Equal(8.25f, FontCollection.Arial11pxFont.Size);
        }
    }
}
