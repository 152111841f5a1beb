/*
 * Holds one immutable record that pairs a Version with a type string and an info string. The
 * constructor sets all three, and read-only properties expose them.
 */
using System;

namespace CyroRo
{
    public class LogEntry
    {
        public string Info
        {
            get { return this.info; }
        }

        public string Type
        {
            get { return this.type; }
        }

        public Version Version
        {
            get { return this.version; }
        }

        public LogEntry(Version v, string type, string info)
        {
            this.version = v;
            this.type = type;
            this.info = info;
        }

        private Version version;
        private string type;
        private string info;
    }
}
