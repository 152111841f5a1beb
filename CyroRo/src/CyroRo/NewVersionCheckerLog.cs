/*
 * Loads the changelog entries that are newer than the running build and sorts them into a stable
 * list and a development list. CheckLog first compares the build version with the given stable and
 * development versions and skips the download when nothing is newer. Otherwise it reads an XML
 * file chosen by help language and adds each newer line to the stable or development list.
 * Failures are kept in ExcCaught instead of being thrown, so callers read LatestInstalled,
 * ExcCaught and both lists after the call.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using Soldetix.Raldalor.Framework;

using CyroRo.App;

namespace CyroRo
{
	/// <summary>
	/// Base changelog import functionality
	/// </summary>
	sealed class NewVersionCheckerLog
	{
		const string xmlQueryVersion = "/root/version";
		const string xmlQueryLine = "line";
		const string attrVersion = "version";
		const string attrType = "type";

		/// <summary>
		/// Set only when CheckLog returns early without downloading; it stays false after a
		/// download, even a failed one.
		/// </summary>
		bool lastestInstalled;

		/// <summary>
		/// Problems encountered in communication
		/// </summary>
		System.Exception excCaught;
		/// <summary>
		/// Problems encountered in communication
		/// </summary>
		internal Exception ExcCaught
		{
			get { return excCaught; }
		}
		/// <summary>
		/// Do no update log, because we have the latest version
		/// </summary>
		internal bool LatestInstalled
		{
			get { return lastestInstalled; }
		}


		List<LogEntry> logStable = new List<LogEntry>();
		internal List<LogEntry> LogStable
		{
			get { return logStable; }
		}

		List<LogEntry> logDevel = new List<LogEntry>();
		internal List<LogEntry> LogDevel
		{
			get { return logDevel; }
		}

		string GetChangeLogFileLocation()
		{
			string key = CoreCtx.Settings.HelpLanguageCode;

			string local;
			// Only Polish has its own changelog; every other language code falls back to English.
			switch (key)
			{ 
				case "pl":
					local = CoreCtx.Settings.HelpLanguageCode;
					break;
				default:
					local = "en";
					break;
			}

			return string.Format("http://www.changelog.example/auto/log-09-{0}.xml", local);
		}

		internal void CheckLog(Version stableVersion, Version develVersion)
		{
			Version ourVersion = FrameworkCtx.AppVersion;

			// Nothing is downloaded when this build is at least the stable version, if one exists,
			// and at least the development version, if one exists.
			if ((stableVersion == null || ourVersion >= stableVersion) &&
				(develVersion == null || ourVersion >= develVersion))
			{
				lastestInstalled = true;
				return;
			}

			try
			{
				XmlDocument doc = new XmlDocument();

				string changelogFile = this.GetChangeLogFileLocation();

				try
				{
					XmlReaderSettings readerSettings = new XmlReaderSettings();
					// DTDs are ignored, so a DOCTYPE in the downloaded file neither fails the load
					// nor gets processed.
					readerSettings.DtdProcessing = DtdProcessing.Ignore;
					using (XmlReader reader = XmlReader.Create(changelogFile, readerSettings))
					{
						doc.Load(reader);
					}
				}
				catch (Exception exc)
				{
					// Wraps any load or parse failure with the location tried; the outer catch
					// then stores it.
					throw new ApplicationException(
						"Error loading " + changelogFile, exc);
				}

				foreach(XmlElement verElement in doc.SelectNodes(xmlQueryVersion))
				{
					string ver = verElement.GetAttribute(attrVersion);

					// A missing or malformed version attribute throws here and ends the whole
					// import.
					Version verX = new Version(ver);
					if (verX <= ourVersion)
						continue;

					bool fIsStable;
					// With a null stableVersion this comparison is false, so the entry can only be
					// development. Example: build 1.2, stable 1.3, development 1.4: entry 1.3 is
					// stable, 1.4 is development, 1.5 throws.
					if (verX <= stableVersion)
					{
						fIsStable = true;
					}
					else if(develVersion != null && verX <= develVersion)
					{
						fIsStable = false;
					}
					else
					{
						throw new ApplicationException(
							"NewVersionCheckerLog.CheckLog :: "
							+ "Inconsistency in change log versioning");
					}

					foreach(XmlElement lineElement in verElement.SelectNodes(xmlQueryLine))
					{
						List<LogEntry> log = fIsStable ? logStable : logDevel;
						
						log.Add(
							new LogEntry(
								verX,
								lineElement.GetAttribute(attrType),
								lineElement.InnerText
							)
						);
					}
				}
			}
			catch (Exception e)
			{
				// Entries added before a failure stay in the lists, so the lists can be partial
				// when ExcCaught is set.
				excCaught = e;
			}
		}
	}
}
