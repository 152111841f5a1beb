/*
 * Holds the database's version string; the setter checks it against MaxFieldLength.VersionStr
 * (20).
 */
using Soldetix.Raldalor.Types;

namespace CyroRo.Server.V12
{
    public sealed class RecordVersion
    {
        // variables
        RaldalorString vrVersion;

        // public properties
        public RaldalorString VR_VERSION
        {
            get { return this.vrVersion; }
            set
            {
				// A 21-character version string calls the helper with 21 and 20.
				if (value.Length > MaxFieldLength.VersionStr)
					DatabaseLayerCore.RaiseExceptionOnStringInitExceedsMaxChars("RecordVersion", "VR_VERSION", value.Length, MaxFieldLength.VersionStr);
                this.vrVersion = value;
            }
        }
    }
}
