/*
 * The renderer that Program's input reader and the tests hand each snapshot to.
 */
namespace BrailleAndTextViewer.Models
{
  internal interface IFusionRenderer
  {
    void Render(RenderSnapshot snapshot);
  }
}
