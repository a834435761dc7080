/*
 * Plain data holder pairing lists of braille dot patterns and text strings with their cursor
 * offsets; every list starts empty, not null.
 */
using System.Collections.Generic;

namespace BrailleAndTextViewer.Models
{
  internal class FusionBrailleMessage
  {
    public List<List<byte>> DotPatterns { get; set; } = new List<List<byte>>();
    public List<int> BrailleCursorOffsets { get; set; } = new List<int>();
    public List<string> Text { get; set; } = new List<string>();
    public List<int> TextCursorOffsets { get; set; } = new List<int>();
  }
}
