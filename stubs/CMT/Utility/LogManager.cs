// Stand-in for the maker's utility library CMT.Utility, which no registry serves. It holds only
// the members this library calls: LogManager.GetLogger and the logger's two Error forms, each
// writing one line to standard error.
using System;

namespace CMT.Utility
{
    internal static class LogManager
    {
        public static Logger GetLogger(string name)
        {
            return new Logger(name);
        }
    }

    internal class Logger
    {
        private string name;

        public Logger(string name)
        {
            this.name = name;
        }

        public void Error(string message, Exception ex)
        {
            Console.Error.WriteLine("{0} ERROR {1}: {2}", this.name, message, ex.Message);
        }

        public void Error(string format, params object[] args)
        {
            Console.Error.WriteLine("{0} ERROR {1}", this.name, string.Format(format, args));
        }
    }
}
