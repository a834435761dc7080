using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using BrailleAndTextViewer;
using FSLogDotNetCore;

namespace BrailleAndTextViewer.Views.Controls
{
	internal interface IBrailleMessageControl
	{
		Rect GetSelectionRect();
	}
}
