using System;

namespace DRAVEVIO.Robotics.Paint.Logging
{
  /// <summary>
  /// Writes one line per call, its severity and its text, to standard error.
  /// </summary>
  public static class Log
  {
    public enum Severity
    {
      Error,
      Info
    }

    public static void Exception(Exception ex)
    {
      Msg(Severity.Error, ex.GetType().ToString() + ": " + ex.Message);
    }

    public static void Msg(Severity severity, string text)
    {
      Console.Error.WriteLine(severity.ToString() + ": " + text);
    }
  }
}
