/*
 * Defines how a translation bar is placed and sized: callers set its position from x and y
 * coordinates and set its width separately.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using BrailleAndTextViewer;
using BrailleAndTextViewer.ViewModels;

namespace BrailleAndTextViewer.Views.Controls
{
	internal interface IBrailleTranslationBar
	{
		void SetPosition(double x, double y);

		void SetWidth(double width);
	}
}
