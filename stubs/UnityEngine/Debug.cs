// Stand-in for UnityEngine.Debug: messages go to standard output; errors and exceptions are also
// kept in EngineLoop.Errors.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            EngineLoop.Errors.Add(new Exception(message.ToString()));
            Console.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            EngineLoop.Errors.Add(exception);
            Console.WriteLine("Exception: " + exception);
        }
    }
}
