// Stand-in for the maker's logging library: each call writes one line (level, logger, message) to standard error.
using System;

namespace FSLogging
{
  public static class Logging
  {
    public static void FSLog(Logger logger, string message)
    {
      Write("Log", logger, message);
    }

    public static void FSLogInformation(Logger logger, string message)
    {
      Write("Information", logger, message);
    }

    public static void FSLogWarning(Logger logger, string message)
    {
      Write("Warning", logger, message);
    }

    public static void FSLogError(Logger logger, string message)
    {
      Write("Error", logger, message);
    }

    private static void Write(string level, Logger logger, string message)
    {
      Console.Error.WriteLine($"{level} {logger}: {message}");
    }
  }
}
