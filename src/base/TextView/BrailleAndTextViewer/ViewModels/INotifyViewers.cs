/*
 * Defines two calls that mark a viewer's content or its size as stale.
 */
namespace BrailleAndTextViewer.ViewModels
{
	internal interface INotifyViewers
	{
		void InvalidateContent();
		void InvalidateSize();
	}
}
