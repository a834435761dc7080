/*
 * Pairs one dot-pattern byte list with a text string; both start empty rather than null.
 */
using System.Collections.Generic;

namespace BrailleAndTextViewer.Models
{
  internal class FusionBrailleStatusMessage
  {
    public List<byte> DotPatterns { get; set; } = new List<byte>();
    public string Text { get; set; } = string.Empty;
  }
}
