/*
 * Pairs a System.Version with a DatabaseVerId to name a known database schema version. Four fixed
 * instances cover 1.0, 1.2, 1.5 and 1.5.1, and the internal constructor classifies any other
 * Version by matching it against their values.
 */
using System;

namespace CyroRo.Server
{
    public sealed class DatabaseVer
    {
        internal static readonly DatabaseVer V10 = new DatabaseVer(DatabaseVerId.V10, new Version(1, 0, 0, 0));
        internal static readonly DatabaseVer V12 = new DatabaseVer(DatabaseVerId.V12, new Version(1, 2, 0, 0));
        internal static readonly DatabaseVer V15 = new DatabaseVer(DatabaseVerId.V15, new Version(1, 5, 0, 0));
        internal static readonly DatabaseVer V151 = new DatabaseVer(DatabaseVerId.V151, new Version(1, 5, 1, 0));
        /// <summary>
        /// Carries no Version at all, so ToString reports the designator below instead of a version
        /// number.
        /// </summary>
        public static readonly DatabaseVer VerNull = new DatabaseVer(DatabaseVerId.Unsupported, null);

        private const string NullVersionDesignator = "#null";

        public DatabaseVerId VerId { get; private set; }
        public Version Ver {get;private set;}

        internal DatabaseVer(Version ver)
        {
            VerId = VersionToId(ver);
            Ver = ver;
        }

        private DatabaseVer(DatabaseVerId versionId, Version version )
        {
            VerId = versionId;
            Ver = version;
        }

        /// <summary>
        /// Version's == compares component values, so new Version(1, 5, 1, 0) maps to V151, while
        /// 1.3 or a null Version falls through to Unsupported.
        /// </summary>
        private DatabaseVerId VersionToId(Version ver)
        {
            if (ver == V151.Ver) return DatabaseVerId.V151;
            if (ver == V15.Ver) return DatabaseVerId.V15;
            if (ver == V12.Ver) return DatabaseVerId.V12;
            if (ver == V10.Ver) return DatabaseVerId.V10;

            return DatabaseVerId.Unsupported;
        }
            
        public override string ToString()
        {
            if (Ver == null) return NullVersionDesignator;
                          
            return Ver.ToString(); 
        }      
    }
}
