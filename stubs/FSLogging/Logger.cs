// Stand-in for the maker's logging library: only the loggers that the project names.
namespace FSLogging
{
  public enum Logger
  {
    FusionRendering,
    FusionCommunication
  }
}
