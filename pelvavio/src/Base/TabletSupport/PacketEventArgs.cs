namespace pelvavio.Base.TabletSupport
{
	/// <summary>
	/// Event data for one changed pen sample. Only position, pressure, buttons and pkUp are filled
	/// by TabletContext; altitude, azimuth and twist stay at zero.
	/// </summary>
	public class PacketEventArgs
    {
        /// <summary> pkX </summary>
        public int pkX;
        /// <summary> pkY </summary>
        public int pkY;
        /// <summary> pkNormalPressure </summary>
        public int pkNormalPressure;
        /// <summary> pkCursor </summary>
        public uint pkCursor;
        /// <summary> pkButtons </summary>
        public uint pkButtons;
        /// <summary> pkUp </summary>
        public bool pkUp;
        /// <summary> pkAltitude </summary>
        public double pkAltitude;
        /// <summary> pkAzimuth </summary>
        public double pkAzimuth;
        /// <summary> pkTwist </summary>
        public double pkTwist;

        /// <summary>
        /// Overridden ToString method.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Multi-line text meant for console tracing, one field group per line.
            return string.Format("Packet x/y          : {0}/{1}\n" + 
				"   Cursor/Buttons\t  : {2}/{3}\n" + 
				"   Pressure         : {4}\n" + 
				"   Up, Altitude     : {5},{6}\n" + 
				"   Asthimuth, Twist : {7}/{8}\n"
				, pkX, pkY, pkCursor, pkButtons, pkNormalPressure, pkUp, pkAltitude, pkAzimuth, pkTwist);
        }

    }
}
