using System;
using System.Drawing;

namespace QUATETRA.Calculations.Standard
{
	#region Win32Support

	/// <summary>
	/// Text metrics of a font on a drawing surface, as the FIR filter response graph needs them to
	/// place its axis labels.
	/// </summary>
	public class Win32Support
	{
		/// <summary>
		/// The metrics read: the character cell height (ascent plus descent) in pixels.
		/// </summary>
		public struct TEXTMETRIC
		{
			public int tmHeight;
		}

		/// <summary>
		/// Gets the metrics of the font as drawn on the given graphics.
		/// </summary>
		/// <param name="g">Graphics the text is drawn on (its vertical resolution is used).</param>
		/// <param name="font">Font measured.</param>
		/// <returns>The text metrics.</returns>
		public static TEXTMETRIC GetTextMetrics(Graphics g, Font font)
		{
			TEXTMETRIC tm = new TEXTMETRIC();
			FontFamily family = font.FontFamily;
			float fPixelsPerDesignUnit = font.SizeInPoints * g.DpiY / 72f / family.GetEmHeight(font.Style);
			tm.tmHeight = (int)Math.Round((family.GetCellAscent(font.Style) + family.GetCellDescent(font.Style)) * fPixelsPerDesignUnit);
			return tm;
		}
	}

	#endregion
}
