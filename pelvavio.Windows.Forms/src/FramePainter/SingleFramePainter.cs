using System.Windows.Forms;

namespace pelvavio.Windows.Forms.FramePainter
{
	/// <summary>
	/// Paints a flat frame one pixel thick with no 3D effect.
	/// </summary>
	internal class SingleFramePainter : FramePainterBase
	{
		#region Constructors

		internal SingleFramePainter()
		{
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets a value indicating the thickness of the frame being painted.
		/// </summary>
		/// <remarks>
		/// This property is used to adjust the position and size of the frame
		/// area when painting a caption or others items.
		/// </remarks>
		internal override int FrameThickness
		{
			// Callers shrink the content area by this many pixels on each side.
			get { return 1; }
		}

		/// <summary>
		/// Gets a value indicating whether the frame being painted has three-dimensional
		/// effects.
		/// </summary>
		protected override bool ThreeDFrame
		{
			get { return false; }
		}

		#endregion

	}
}
