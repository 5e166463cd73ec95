/*
 * Integer point that converts implicitly to System.Drawing.Point and explicitly to PointF, with
 * value equality on X and Y.
 */
using System.Drawing;


namespace pelvavio.Base
{
	public struct PelvavioPoint
	{
		public int X;
		public int Y;
		public PelvavioPoint(int x, int y)
		{
			X = x;
			Y = y;
		}
		public static implicit operator Point(PelvavioPoint pt)
		{
			return new Point(pt.X, pt.Y);
		}
		public static explicit operator PointF(PelvavioPoint pt)
		{
			return new PointF(pt.X, pt.Y);
		}
		public static bool operator == (PelvavioPoint a, PelvavioPoint b)
		{
			return ((a.X == b.X) && (a.Y == b.Y));
		}
		public static bool operator != (PelvavioPoint a, PelvavioPoint b)
		{
			return ((a.X != b.X) || (a.Y != b.Y));
		}
		public override string ToString()
		{
			// Doubled braces print literal ones, e.g. {X=3 Y=4}.
			return string.Format("{{X={0} Y={1}}}", X.ToString(), Y.ToString());
		}
		public override bool Equals(object obj)
		{
			if( ! (obj is PelvavioPoint) )
				return false;
			PelvavioPoint test = (PelvavioPoint) obj;
			return (X == test.X) && (Y == test.Y);
		}
		public override int GetHashCode()
		{
			// Equal points get equal hashes; e.g. (1, 2) gives 1 + 58 = 59, while (30, 0) and (1,
			// 1) both give 30.
			return X + 29 * Y;
		}
	}
}
