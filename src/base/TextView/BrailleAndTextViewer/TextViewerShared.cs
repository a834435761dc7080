/*
 * Defines shared text viewer settings: tracking style, window position and text source.
 */
namespace BrailleAndTextViewer.Shared
{
	public enum TextViewerTrackingStyle
	{
		Unknown			= -1,
		AutoAdvance		= 0,
		Center			= 1,
	};

	public enum WindowPosition
	{
		Unknown			= -1,
		Top				= 0,
		Bottom			= 1,
	};

	public enum TextViewerTextSource
	{
		/// <summary>
		/// Unknown is 0 here but -1 in the other enums, so a default-initialized
		/// TextViewerTextSource reads as Unknown.
		/// </summary>
		Unknown			= 0,
		Mouse			= 1,
		Cursor			= 2,
		Control			= 3,
	};

}
