using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows.Forms;

namespace pelvavio.Base.TabletSupport
{

	/// <summary>
	/// Suppresses the stack walk on every native call made from this class.
	/// </summary>
	[SuppressUnmanagedCodeSecurity()] // this is a dangerous path; however, we are fully trusted
	public sealed class TabletContext
	{
		/// <summary>
		/// Packet handler delegate
		/// </summary>
		public delegate void PacketHandlerOld(object sender, PacketEventArgs arg);

        /// <summary>
        /// Packet handler delegate.
        /// </summary>
		public delegate void PacketHandler(object sender, List<PacketEventArgs> arg);

        /// <summary>
        /// PACKETDATA
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
		private struct PACKET
		{ 
			/// <summary>The serial number of this packet </summary>
			public uint pkSerialNumber; 
			/// <summary>The current cursor </summary>
			public uint pkCursor;     
			/// <summary>The current button information </summary>
			public uint pkButtons;
			/// <summary>The current x position </summary>
			public int pkX;
			/// <summary>The current y position </summary>
			public int pkY;
			/// <summary>Normal pressure. </summary>
			public uint pkNormalPressure;

            /// <summary>
            /// Overridden version of the standard .NET ToString method.
			/// </summary>
			/// <returns></returns>
			public override string ToString()
			{
				// Covers only the fields requested through PACKETDATA; the serial number is left
				// out.
				return string.Format("Packet x/y          : {0}/{1}\n" + 
					"   Cursor/Buttons\t  : {2}/{3}\n" +
					"   Pressure         : {4}\n",
					 pkX, pkY, pkCursor, pkButtons, pkNormalPressure);
			}
		};


		/// <summary>
		/// Native axis description; three consecutive instances are read from one buffer in
		/// hasTabletSupport.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
			private struct AXIS
		{ 
			/// <summary>The minimum value </summary>
			public int axMin; 
			/// <summary>The maximum value </summary>
			public int axMax;
			/// <summary>Units of this axis </summary>
			public uint axUnits;        
			/// <summary>The resolution of the axis </summary>
			public uint axResolution;
		};
        
		/// <summary>
		/// Constants determing whether this class can be used on this machine.
		/// </summary>
		private const int WT_DEFBASE  =0x7FF0;
		/// <summary>
		/// Message numbers are offsets from WT_DEFBASE, which must match lcMsgBase of the opened
		/// context or WndProc will not recognise them.
		/// </summary>
		private const int WT_PACKET   =((WT_DEFBASE+0));
		private const int WT_CTXOPEN = ((WT_DEFBASE)+1);
		private const int WT_CTXCLOSE = ((WT_DEFBASE)+2);
		private const int WT_CTXUPDATE = ((WT_DEFBASE)+3);
		private const int WT_CTXOVERLAP = ((WT_DEFBASE)+4);
		private const int WT_PROXIMITY = ((WT_DEFBASE)+5);
		private const int WT_INFOCHANGE = ((WT_DEFBASE)+6);
		private const int WT_CSRCHANGE = ((WT_DEFBASE)+7);

		private const int WTI_INTERFACE	= 1;
		private const int WTI_STATUS = 2;
		private const int WTI_DEFCONTEXT = 3;
		private const int WTI_DEFSYSCTX = 4;
		private const int WTI_DEVICES = 100;
		private const int WTI_CURSORS = 200;
		private const int CSR_NAME = 1;
		private const int CSR_ACTIVE = 2;
		private const int CSR_PKTDATA = 3;
		private const int CSR_BUTTONS = 4;
		private const int CSR_BUTTONBITS = 5;
		private const int CSR_BTNNAMES = 6;
		private const int CSR_BUTTONMAP = 7;
		private const int CSR_SYSBTNMAP = 8;
		private const int CSR_NPBUTTON = 9;
		private const int CSR_NPBTNMARKS = 10;
		private const int CSR_NPRESPONSE = 11;
		private const int CSR_TPBUTTON = 12;
		private const int CSR_TPBTNMARKS = 13;
		private const int CSR_TPRESPONSE = 14;
		private const int CSR_PHYSID = 15;
		private const int CSR_MODE = 16;
		private const int CSR_MINPKTDATA = 17;
		private const int CSR_MINBUTTONS = 18;
		private const int CSR_CAPABILITIES = 19;
		private const int CSR_TYPE = 20;
		private const int CSR_MAX = ((CSR_TYPE));

		private const int PK_CONTEXT = 0x0001;
		private const int PK_STATUS = 0x0002;
		private const int PK_TIME = 0x0004;
		private const int PK_CHANGED = 0x0008;
		private const int PK_SERIAL_NUMBER = 0x0010;
		private const int PK_CURSOR = 0x0020;
		private const int PK_BUTTONS = 0x0040;
		private const int PK_X = 0x0080;
		private const int PK_Y = 0x0100;
		private const int PK_Z = 0x0200;
		private const int PK_NORMAL_PRESSURE = 0x0400;
		private const int PK_TANGENT_PRESSURE = 0x0800;
		private const int PK_ORIENTATION = 0x1000;
		private const int PK_ROTATION = 0x2000;		/* 1.1 */
		private const int CXO_SYSTEM = 0x0001;
		private const int CXO_PEN = 0x0002;
		private const int CXO_MESSAGES = 0x0004;
		private const int CXO_MARGIN = 0x8000;
		private const int CXO_MGNINSIDE = 0x4000;
		private const int CXO_CSRMESSAGES = 0x0008;
		private const int CXS_DISABLED = 0x0001;
		private const int CXS_OBSCURED = 0x0002;
		private const int CXS_ONTOP = 0x0004;
		private const int CXL_INSIZE = 0x0001;
		private const int CXL_INASPECT = 0x0002;
		private const int CXL_SENSITIVITY = 0x0004;
		private const int CXL_MARGIN = 0x0008;
		private const int CXL_SYSOUT = 0x0010;
		private const int DVC_NAME = 1;
		private const int DVC_HARDWARE = 2;
		private const int DVC_NCSRTYPES = 3;
		private const int DVC_FIRSTCSR = 4;
		private const int DVC_PKTRATE = 5;
		private const int DVC_PKTDATA = 6;
		private const int DVC_PKTMODE = 7;
		private const int DVC_CSRDATA = 8;
		private const int DVC_XMARGIN = 9;
		private const int DVC_YMARGIN = 10;
		private const int DVC_ZMARGIN = 11;
		private const int DVC_X = 12;
		private const int DVC_Y = 13;
		private const int DVC_Z = 14;
		private const int DVC_NPRESSURE = 15;
		private const int DVC_TPRESSURE = 16;
		private const int DVC_ORIENTATION = 17;
		private const int DVC_ROTATION = 18; // 1.1 RRR
		private const int DVC_PNPID = 19;
		private const int DVC_MAX = 19; 

		private const int PACKETMODE = 0;
		/// <summary>
		/// The field order in PACKET must follow these bits from lowest to highest (serial, cursor,
		/// buttons, x, y, pressure); adding a flag without adding the field in the same position
		/// corrupts every packet read.
		/// </summary>
		private const int PACKETDATA = PK_SERIAL_NUMBER | PK_CURSOR | PK_BUTTONS |
			PK_X | PK_Y | PK_NORMAL_PRESSURE;

        private const int EWINTAB_CURSOR_INDEX_PUCK_0 = 0;
        private const int EWINTAB_CURSOR_INDEX_STYLUS_0 = 1;
        private const int EWINTAB_CURSOR_INDEX_STYLUS_INVERTED_0 = 2;
        private const int EWINTAB_CURSOR_INDEX_PUCK_1 = 3;
        private const int EWINTAB_CURSOR_INDEX_STYLUS_1 = 4;
        private const int EWINTAB_CURSOR_INDEX_STYLUS_INVERTED_1 = 5;
        private const int MAX_EWINTAB_CURSOR_INDEX = 5;

		/* bit masks for general device categories */
        private const int CSR_TYPE_GENERAL_MASK = 0xC000;
        private const int CSR_TYPE_GENERAL_PENTIP = 0x4000;
        private const int CSR_TYPE_GENERAL_PUCK = 0x8000;
        private const int CSR_TYPE_GENERAL_PENERASER = 0xC000;
        private const int CSR_TYPE_GENERAL_PEN = 0x4000;

		/* bit masks for various kinds of devices */
        private const int CSR_TYPE_SPECIFIC_MASK = 0x0F06;
        private const int CSR_TYPE_SPECIFIC_STYLUS_BITS = 0x0802; /* single wire tablets */
        private const int CSR_TYPE_SPECIFIC_AIRBRUSH_BITS = 0x0902; /* single wire, airbrush */
        private const int CSR_TYPE_SPECIFIC_4DMOUSE_BITS = 0x0004; /* 4D Mouse, i.e. mouse tethered to digitizer by wires */
        private const int CSR_TYPE_SPECIFIC_LENSCURSOR_BITS = 0x0006; /* LensCursor, i.e. magnifying lens cursor tethered to digitizer by wires */

		/// <summary>
		/// Three ints in the order azimuth, altitude, twist, matching the driver layout.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
			private struct ORIENTATION
		{ 
			public int orAzimuth; 
			public int orAltitude;
			public int orTwist;
		};

		[StructLayout(LayoutKind.Sequential)]
			private struct LOGCONTEXT
		{
			/// <summary>
			/// Fixed 40-character inline buffer; a longer lcName is truncated when marshalled.
			/// </summary>
			[MarshalAs(UnmanagedType.ByValTStr,SizeConst=40)]
				public string lcName;
			public uint lcOptions;
			public uint lcStatus;
			public uint lcLocks;
			public uint lcMsgBase;
			public uint lcDevice;
			public uint lcPktRate;
			public uint lcPktData;
			public uint lcPktMode;
			public uint lcMoveMask;
			public uint lcBtnDnMask;
			public uint lcBtnUpMask;
			public int lcInOrgX;
			public int lcInOrgY;
			public int lcInOrgZ;
			public int lcInExtX;
			public int lcInExtY;
			public int lcInExtZ;
			public int lcOutOrgX;
			public int lcOutOrgY;
			public int lcOutOrgZ;
			public int lcOutExtX;
			public int lcOutExtY;
			public int lcOutExtZ;
			public uint lcSensX;
			public uint lcSensY;
			public uint lcSensZ;
			public uint lcSysMode;
			public int lcSysOrgX;
			public int lcSysOrgY;
			public int lcSysExtX;
			public int lcSysExtY;
			public uint lcSysSensX;
			public uint lcSysSensY;
		};

		[SuppressUnmanagedCodeSecurity()] // We are fully trusted
		private sealed class NativeCalls
		{
			/// <summary>
			/// Include the SEM_XXX prototypes for SetErrorMode
			/// </summary>
			public const uint SEM_FAILCRITICALERRORS = 0x0001;

			public const uint SEM_NOGPFAULTERRORBOX = 0x0002;

			public const uint SEM_NOALIGNMENTFAULTEXCEPT = 0x0004;

			public const uint SEM_NOOPENFILEERRORBOX = 0x8000;

			public const uint PM_NOREMOVE		= 0x0000;
			public const uint PM_REMOVE		= 0x0001;
			public const uint PM_NOYIELD		= 0x0002;

			private NativeCalls()
			{
			}

            [StructLayout(LayoutKind.Sequential)]
            public struct MSG
			{ 
				/// <summary>
				/// The hwnd is a HWND.
				/// </summary>
				IntPtr hwnd;
				/// <summary>
				/// The message is a WM_*.
				/// </summary>
				uint message;
				/// <summary>
				/// The wParam defines UINT_PTR wParam;
				/// </summary>
				uint wParam;
				/// <summary>
				/// The lParam defines LONG_PTR    lParam;
				/// </summary>
				uint lParam; 
				/// <summary>
				/// The param defines DWORD time;
				/// </summary>
				uint time; 
				/// <summary>
				/// The pind defines POINT pt;
				/// </summary>
				uint ptx;

				uint pty;
			};

			[DllImport("user32.dll")]
			public static extern uint PeekMessage(ref MSG msg,
				IntPtr hWnd,
				uint wMsgFilterMin,
				uint wMsgFilterMax,
				uint wRemoveMsg);


            // Prototype for the required initialization call
            [DllImport("wintab32.dll", EntryPoint = "#20")]
            public static extern uint WTInfo(
                uint wCategory,
                uint nIndex,
                IntPtr output);

            // Prototype for required opening call
            [DllImport("wintab32.dll", EntryPoint = "#21")]
            public static extern IntPtr WTOpen(IntPtr hwnd, ref LOGCONTEXT context,
                int fEnable);

            // Prototype for the required cleanup call
            [DllImport("wintab32.dll", EntryPoint = "#22")]
            public static extern uint WTClose(IntPtr hCtx);

            // Prototype to support "event-driven" API handling
            [DllImport("wintab32.dll", EntryPoint = "#23")]
            public static extern int WTPacketsGet(
                IntPtr hCtx,
                int cMaxPkts,
                ref PACKET pkt);


            // Prototype to enable/disable the context
            [DllImport("wintab32.dll", EntryPoint = "#40")]
            public static extern uint WTEnable(
                IntPtr hCtx,
                uint fEnable);

            // Prototype for overlap control
            [DllImport("wintab32.dll", EntryPoint = "#41")]
            public static extern uint WTOverlap(
                IntPtr hCtx,
                uint fToTop);

            // Prototype for accessing context context attributes
            [DllImport("wintab32.dll", EntryPoint = "#61")]
            public static extern uint WTGet(
                IntPtr hCtx,
                ref LOGCONTEXT context);

            // Prototype for writing the context context attributes
            [DllImport("wintab32.dll", EntryPoint = "#62")]
            public static extern uint WTSet(
                IntPtr hCtx,
                ref LOGCONTEXT context);

            // Prototype for reading the context queue size
            [DllImport("wintab32.dll", EntryPoint = "#84")]
            public static extern uint WTQueueSizeGet(IntPtr hCtx);
		};

		/// <summary>
		/// -1 means not yet probed, 0 means unavailable, 1 means available; the probe runs once per
		/// process.
		/// </summary>
		private static int s_tabletSupported = -1;

		/// <summary>
		/// Test for tablet support
		/// </summary>
		/// <returns>true iff available</returns>
		static public bool hasTabletSupport()
		{
			if (s_tabletSupported == -1)
			{
				// The name buffer is sized by the driver below; the orientation query fills three
				// AXIS structs of 16 bytes each, 48 bytes of the 50.
				IntPtr deviceName = IntPtr.Zero;
				IntPtr info = Marshal.AllocHGlobal(50);

				uint oldMode;
				// Suppresses the system error dialogs while the driver library is loaded, so a
				// missing DLL fails quietly instead of blocking the user.
				oldMode = Win32.Kernel32.SetErrorMode(NativeCalls.SEM_FAILCRITICALERRORS | NativeCalls.SEM_NOOPENFILEERRORBOX);

				try
				{
                    // Set up basic interface, bail if not present
                    uint bytesReturned;
                    // A null buffer asks the driver for the size of the device name.
                    deviceName = Marshal.AllocHGlobal((int)NativeCalls.WTInfo(WTI_DEVICES, DVC_NAME, IntPtr.Zero) + 1);
                    bytesReturned = NativeCalls.WTInfo(
                        WTI_DEVICES, DVC_NAME, deviceName);

                    // Zero bytes returned means no device name, so no tablet: the flag stays at -1,
                    // and the next call probes again.
                    if (bytesReturned != 0)
                    {
                        s_tabletSupported = 1;

                        bytesReturned = NativeCalls.WTInfo(WTI_DEVICES, DVC_ORIENTATION, info);
                        if (bytesReturned > 0)
                        {
                            AXIS[] axes = new AXIS[3];
                            axes[0] = (AXIS)Marshal.PtrToStructure(info,
                                typeof(AXIS));
                            axes[1] = (AXIS)Marshal.PtrToStructure(
                                new IntPtr(info.ToInt64() + Marshal.SizeOf(typeof(AXIS))),
                                typeof(AXIS));
                            axes[2] = (AXIS)Marshal.PtrToStructure(
                                new IntPtr(info.ToInt64() + (Marshal.SizeOf(typeof(AXIS)) * 2)),
                            typeof(AXIS));

                            // How well does the tablet measure?
                            if (axes[0].axResolution != 0)
                            {
                                float dpiX = axes[1].axResolution;
                            }
                        }
                    }
                }
				catch
				{
					// A missing wintab32.dll or entry point surfaces here as an exception, so this
					// marks the tablet as permanently unsupported.
					s_tabletSupported = 0;
				}
				finally
				{
                    // Restores the caller's error mode and frees both buffers whether or not the
                    // probe threw.
                    Win32.Kernel32.SetErrorMode(oldMode);

                    Marshal.FreeHGlobal(deviceName);
                    Marshal.FreeHGlobal(info);
                }

				Console.WriteLine("TabletContext::hasTabletSupport: {0}", s_tabletSupported);
			}
			// Still -1 after a zero-byte reply, which counts as unsupported.
			return s_tabletSupported == 1;
		}

		public TabletContext()
		{
			_handle = IntPtr.Zero;
            _lastPk = new PACKET();
		}

		/// <summary>
		/// Toggle the tablet on and off.
		/// </summary>
		/// <param name="flag">true to be active, false to be non-active</param>
		public void setActive(bool flag)
		{
			if (hasTabletSupport() && _handle != IntPtr.Zero)
			{
				// WTOverlap raises the context to the top only when enabling; disabling merely
				// turns the context off.
				uint flg = flag ? 1u : 0u;
				if (flg != 0)
				{
					NativeCalls.WTOverlap(_handle, flg);
				}
				uint result;
				result = NativeCalls.WTEnable(_handle, flg);
				Console.WriteLine("TabletContext::setActive({0}) = {1}", flag, result);
				if (!flag)
				{
					// A disabled context sends no further proximity messages, so the flag is
					// cleared here to keep Utilized from staying true.
					_proximity = false;
				}
			}
		}

		/// <summary>
		/// Packetevent based on PacketEventArgs
		/// </summary>
		/// <param name="arg"></param>
		public void packetOld(PacketEventArgs arg)
		{
			if (_packetSenderOld != null)
			{
				_packetSenderOld(this, arg);
			}
		}

        /// <summary>
        /// New packetevent based on IEnumerable<PacketEventArgs>. 
        /// </summary>
        /// <param name="arg">Arguments for packet event.</param>
        public void packet(List<PacketEventArgs> arg)
		{
			if (_packetSender != null)
			{
				_packetSender(this, arg);
			}
		}

        /// <summary>
        /// <para>
        /// Registered WndProc for tablet control.
        /// </para>
        /// <para>
        /// Should be called from the module(s) controlling tablet access.
        /// </para>
        /// </summary>
        /// <param name="m">Message object.</param>
		public void WndProc(ref Message m)
		{
			if (hasTabletSupport())
			{
				switch (m.Msg)
				{
					case 1: // WM_CREATE
						// The context must be opened when the window is created, because WTOpen
						// needs a valid HWND to post messages to.
						_handle = Init(m.HWnd);
						break;

					case 2: // WM_DESTROY
						if (_handle != IntPtr.Zero)
							NativeCalls.WTClose(_handle);
						break;

					case WT_PROXIMITY:
						Console.WriteLine("Message: WT_PROXIMITY w={0} ll={1} lh={2})",
							m.WParam.ToInt32(),
							m.LParam.ToInt32() & 0xffff,
							m.LParam.ToInt32() >> 16);
						// The low word of lParam is non-zero when the pen enters proximity and
						// zero when it leaves.
						_proximity = (m.LParam.ToInt32() & 0xffff) != 0;
						break;

					case WT_PACKET:
					{
						// Processes only packets newer than the last one handled. 32767 acts as a
						// wrap-around point: at that serial every message is accepted so that
						// numbering can restart.
						if (_lastPk.pkSerialNumber < m.WParam.ToInt32()
							|| _lastPk.pkSerialNumber == 32767)
						{
						
							int pkqueued = 0;
							bool pckts = false;
							NativeCalls.MSG msg = new NativeCalls.MSG();

							// packet handling
							while (NativeCalls.PeekMessage(ref msg,
								m.HWnd, WT_PACKET, WT_PACKET, NativeCalls.PM_REMOVE) != 0)
							{}

							// Obtain the new packets and decode them
							int num = NativeCalls.WTPacketsGet(m.LParam,
								(int)_pktQueueSize, ref _pktQueue[0]); 
							// WTPacketsGet writes up to _pktQueueSize packets into the array
							// starting at element 0, which is why the array is passed by reference
							// to its first element.
							pkqueued += num;

                            var pkt = new List<PacketEventArgs>(num);

							Console.WriteLine("Message: WT_PACKET received {0} packets", num);
							for (int i = 0; i < num; i++)
							{
								PACKET curPk = _pktQueue[i];
								Console.WriteLine("    pos=({0}/{1})", curPk.pkX, curPk.pkY);
								// A cursor of 0 is treated as the pen having left the tablet; such
								// packets neither raise events nor update _lastPk.
								if (curPk.pkCursor == 0)
								{
									// No curor ->
									// left tablet
									this._proximity = false;
								}
								else
								{
									this._proximity = true;
									// A packet at (0,0) takes the previous position, so a stray
									// zero does not create a jump to the corner.
									if (curPk.pkX == 0 && curPk.pkY == 0)
									{
										curPk.pkX = _lastPk.pkX;
										curPk.pkY = _lastPk.pkY;
									}
									// Only packets that change position, buttons or pressure are
									// reported, which filters out idle repeats.
									if(curPk.pkX != _lastPk.pkX
										|| curPk.pkY != _lastPk.pkY
										|| curPk.pkButtons != _lastPk.pkButtons
										|| curPk.pkNormalPressure != _lastPk.pkNormalPressure)
									{
										PacketEventArgs arg = new PacketEventArgs();
										int x = curPk.pkX;
										int y = curPk.pkY;
										arg.pkButtons = curPk.pkButtons;
										arg.pkX = x;
										arg.pkY = y;
										arg.pkNormalPressure = (int)curPk.pkNormalPressure;
										// With cursor indices grouped in threes, index % 3 == 2
										// selects the inverted stylus (eraser) entries, for
										// example 2 or 5; every other cursor counts as up.
										arg.pkUp = !(curPk.pkCursor % 3 == 2);
										pkt.Add(arg);
									}
                                    _lastPk = curPk;
								}
							}
							if (pkt.Count > 0)
							{
								packet(pkt);
								pckts = true;
							}
							// A null list follows each non-empty batch as an end-of-batch marker,
							// so handlers must accept null.
							if (pckts)
								packet(null);
						}
					}
						break;
				} // switch
			}
		} // WndProc


		/// <summary>
		/// Client registered PacketHandler 
		/// </summary>
		public event PacketHandlerOld _packetSenderOld;

        /// <summary>
        /// New packet handler event based on IEnumerable<PacketEventArgs>
        /// </summary>
        public event PacketHandler _packetSender;

        /// <summary>
        /// Return true when tablet is active.
        /// </summary>
		public bool Utilized
		{
			get
			{
				return _proximity;
			}
		}

		/// <summary>
		/// Initialize tablet context.
		/// </summary>
		/// <param name="hWnd">windows handle</param>
		/// <returns>Windows handle</returns>
		private IntPtr Init(IntPtr hWnd)
		{
			// lpTpInfo and lpNPress are allocated and freed but never filled.
			IntPtr lpLogCtx = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(LOGCONTEXT)));
			IntPtr lpTpInfo = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AXIS)));
			IntPtr lpNPress = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(AXIS)));

			NativeCalls.WTInfo(WTI_DEFSYSCTX, 0, lpLogCtx);
			LOGCONTEXT lc = (LOGCONTEXT)Marshal.PtrToStructure(lpLogCtx, typeof(LOGCONTEXT));
			Screen[] screens = Screen.AllScreens;
			Rectangle rcScreen = new Rectangle();
			foreach (Screen s in screens)
			{
				// Starting from an empty Rectangle, the union covers every monitor, so the bounds
				// also include the origin (0,0).
				rcScreen = Rectangle.Union(rcScreen, s.Bounds);
			}

			/* build our context from the default context */
			lc.lcName       = "Capture NX("+hWnd.ToInt32()+")";
			// The system context moves the system cursor, and CXO_MESSAGES makes the driver post
			// WT_* messages to hWnd.
			lc.lcOptions    = CXO_SYSTEM | CXO_MESSAGES;
			lc.lcPktData    = PACKETDATA;
			lc.lcPktMode    = PACKETMODE;
			lc.lcMoveMask   = 0;
			// Button releases are reported for the same buttons whose presses are reported.
			lc.lcBtnUpMask  = lc.lcBtnDnMask;

			/* WinTab Y=0 at top, Y+ downwards, with position (Xi,Yi) in input space
			 * gets mapped to position (Xo,Yo) in output space where
			 *
			 *  Xo = ((((Xi - lcInOrgX) * lcOutExtX) / lcInExtX ) + lcOutOrgX
			 *  Yo = ((((Yi - lcInOrgY) * lcOutExtY) / lcInExtY ) + lcOutOrgY
			 *
			 *  Therefore, if lc.lcOutExtY is negative Y+ is upwards
			 */
			if (lc.lcOutExtY > 0)
			{
				// Flipping the sign inverts Y. For example, an extent of 1000 becomes -1000.
				lc.lcOutExtY = -lc.lcOutExtY;
			}

            // Opened disabled (fEnable 0); setActive(true) must be called before packets arrive. A
            // failed open returns IntPtr.Zero, and later calls still use that handle.
            IntPtr hContext = NativeCalls.WTOpen(hWnd, ref lc, 0);

			Console.WriteLine("WTQueueSizeGet = {0}", NativeCalls.WTQueueSizeGet(hContext));
            
            _pktQueueSize = NativeCalls.WTQueueSizeGet(hContext);
			// The array must hold at least as many packets as the driver queue, because
			// WTPacketsGet is given this size as its maximum.
			_pktQueue = new PACKET[_pktQueueSize];
			// Resetting the serial number lets the first packet of the new context pass the check
			// in WndProc.
			_lastPk.pkSerialNumber = 0;
				uint rc;
				rc = NativeCalls.WTGet(hContext, ref lc);
				Console.WriteLine("WTGet rc = {0}", rc);
				// Writes back the context as the driver reported it, so _lcMine holds the settings
				// actually in effect.
				rc = NativeCalls.WTSet(hContext, ref lc);

				Console.WriteLine("WTSet rc = {0}", rc);
				_lcMine = lc;
                Marshal.FreeHGlobal(lpLogCtx);
                Marshal.FreeHGlobal(lpTpInfo);
                Marshal.FreeHGlobal(lpNPress);
			    Console.WriteLine("TabletContext::Init: {0}", hContext);

			return hContext;
		}

		private IntPtr _handle;
		private PACKET _lastPk;
		/// <summary>
		/// _pktQueueSize controls the size of the packet queue. Default is ok.
		/// </summary>
		private uint _pktQueueSize;
		private bool _proximity;
		private PACKET[] _pktQueue;
		private LOGCONTEXT _lcMine;
	}	
}
