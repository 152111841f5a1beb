/*
 * Downloads a remote XML file and reads the stable and development version attributes from its
 * root element. CheckVersion stores load or parse failures in ExcCaught instead of throwing, so
 * callers check ExcCaught before trusting the two versions.
 */
namespace CyroRo {
    using System;
    using System.Xml;

    using Soldetix.Raldalor;

    internal sealed class NewVersionChecker {

        private const string AttributeVersionStable = "stable";
        private const string AttributeVersionDevel = "devel";

        private Exception excCaught; // If null, everything went OK, and (verStable, verDevelopment) were decoded

        private Version verStable;
        internal Version VersionStable {
            get { return verStable; }
        }
        private Version verDevelopment;
        internal Version VersionDevelopment {
            get { return verDevelopment; }
        }
        internal Exception ExcCaught {
            get { return excCaught; } // <== OR null
        }

        internal void CheckVersion()
        {
            try {
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                try {
                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                    // With Ignore, a DOCTYPE is skipped instead of making the load fail.
                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                    using (XmlReader reader = XmlReader.Create("http://updates.example/auto/versions-06.xml", readerSettings)) {
                        xdoc.Load(reader);
                    }
                } catch (Exception innerExc) {
                    throw new ApplicationException("Error loading http://updates.example/auto/versions-06.xml", innerExc);
                }
                // If the stable value parses but the development value throws, verStable stays set
                // even though ExcCaught is non-null.
                verStable = ToVersion(xdoc.DocumentElement.GetAttribute(AttributeVersionStable));
                verDevelopment = ToVersion(xdoc.DocumentElement.GetAttribute(AttributeVersionDevel));
            } catch (Exception exc) {
                excCaught = exc;
            }
        } // CheckVersion

        // Need a version string of the form "1.2.3.4"
        private Version ToVersion(string str)
        {
            // GetAttribute returns an empty string for a missing attribute, so that case yields
            // null rather than an error.
            if (string.IsNullOrEmpty(str)) {
                return null;
            }
            if (string.Compare(str, "none", true) == 0) {
                return null;
            }
            // Malformed text such as "1.x" makes this throw, which CheckVersion's outer catch
            // records.
            return new Version(str);
        }

    } // NewVersionChecker

}
