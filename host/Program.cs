/*
 * Boots a session, plays commands from standard input, exits with zero.
 */
using System;

namespace IsotopeHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            var session = Session.Boot();
            session.Run(Console.In);
            return 0;
        }
    }
}
