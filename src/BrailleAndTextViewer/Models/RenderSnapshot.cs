/*
 * One frame to show: its docking position, its height and the bitmap's bytes.
 */
using BrailleAndTextViewer.Shared;

namespace BrailleAndTextViewer.Models
{
  internal class RenderSnapshot
  {
    public WindowPosition WindowPosition { get; set; }
    public int Height { get; set; }
    public byte[] BitmapData { get; set; }
  }
}
