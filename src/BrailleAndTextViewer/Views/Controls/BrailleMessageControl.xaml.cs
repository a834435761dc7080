/*
 * Declares the one member a control implements to report its selection's bounds as a WPF Rect.
 */
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using BrailleAndTextViewer;

namespace BrailleAndTextViewer.Views.Controls
{
	internal interface IBrailleMessageControl
	{
		Rect GetSelectionRect();
	}
}
