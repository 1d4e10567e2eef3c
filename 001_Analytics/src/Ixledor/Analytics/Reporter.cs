using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

using Ixledor.Library;
using Ixledor.Library.Threading;

namespace Ixledor.Analytics {
	public abstract class Reporter
	{
		public enum ReportSource { INSTALLER, APPLICATION, DISPATCH }

		protected string uuid;
		/// <summary>
		/// The queue never holds more than this many failed reports. Once it is full, the oldest is
		/// dropped for each new one.
		/// </summary>
		protected static int REPORT_QUEUE_LENGTH = 25;
		protected static string settingsDir = Library.Directories.Cache (ProductConstants.CacheFolder);
		protected List<ReportElement> reportQueue;
		/// <summary>
		/// The file name is appended to settingsDir as is, with no separator added, so settingsDir
		/// has to end with one.
		/// </summary>
		protected string xmlFile = settingsDir + "fb";
		protected string currentBrowser = "unknown";
		protected bool queue;

		public abstract void _ReportHotspotInit(string base64);
		public abstract void ReportDispatchEvent (string domain, string eventName, int? value);
		public abstract void ReportDispatchPage (string domain, string siteNetworkName, string url);
		public abstract void ReportDispatchPage (string url);

		public abstract void ReportNavigation (string domain, string siteNetworkName, string url,
		                             Dictionary<string, string> customurlParams, ReportSource source);
		public abstract void ReportNavigation(string url, Dictionary<string, string> customurlParams, ReportSource source);

		public abstract void ReportEvent (string url, string eventName, string link,
		                          int? eventValue, Dictionary<string, string> customurlParams, ReportSource source);

		public abstract void ReportVariable (string url, string key, string value,
		                         Dictionary<string, string> customurlParams, ReportSource source);

		protected abstract void SendReportsInQueue ();

		// no-arg constructor, enable queuing by default
		public Reporter() : this(true) {}

		/// <summary>
		/// When queue is false the file is never read and reportQueue is left unassigned by this
		/// constructor.
		/// </summary>
		public Reporter(bool queue) {
			this.queue = queue;
			uuid = Ixledor.Library.SystemFunctions.FetchSystemUUID (true);
			if (queue) {
				deserializeFromXml ();
			}
		}

		// just browser, enable queuing by default
		public Reporter(string browser) : this() {
			SetBrowser (browser);
		}

		// browser & queueing specified
		public Reporter(string browser, bool queue) : this(queue) {
			SetBrowser (browser);
		}

		// method to set the browser tag for logging
		public void SetBrowser (string browser) {
			if (browser != null) currentBrowser = browser;
		}

		public string GetBrowser() {
			return currentBrowser;
		}

		// methods to log navigations
		public void ReportHotspotInit (string base64)
		{
			_ReportHotspotInit(base64);
		}
		public void ReportNavigation(string domain, string siteNetworkName, string url, ReportSource source)
		{
			ReportNavigation (domain, siteNetworkName, url, null, source);
		}
		public void ReportNavigation (string url, ReportSource source)
		{
			ReportNavigation (url, null, source);
		}

		// methods to log events and variables
		public void ReportEvent(string url, string eventName, string link, ReportSource source)
		{
			ReportEvent (url, eventName, link, null, null, source);
		}

		public void ReportEvent(string url, string eventName, string link, int? eventValue, ReportSource source)
		{
			ReportEvent (url, eventName, link, eventValue, null, source);
		}

		public void ReportEvent(string url, string eventName, string link, Dictionary<string, string> customurlParams, ReportSource source)
		{
			ReportEvent (url, eventName, link, null, customurlParams, source);
		}

		public void ReportVariable(string url, string key, string value, ReportSource source)
		{
			ReportVariable(url, key, value, null, source);
		}

		public static Reporter GetDefaultReporter() {
			return new AnalyticsReporter();
		}

		/// <summary>
		/// Gets the default reporter for a browser; for "Podium" it doesn't get queued.
		/// </summary>
		/// <returns>The default reporter.</returns>
		/// <param name="browser">Browser.</param>
		public static Reporter GetDefaultReporter(string browser) {
			// The match is exact and case-sensitive, so any other spelling gets a queuing
			// reporter.
			if (browser == "Podium")
				return new AnalyticsReporter (browser, false);
			return new AnalyticsReporter (browser);
		}

		/// <summary>
		/// Adds the report that has failed to send to database still.
		/// </summary>
		/// <param name="url">URL that generated the report.</param>
		protected void AddToReportQueue (string url)
		{
			SmartLock smartLock = new SmartLock ("reportQueueSerializer", reportQueue);
			try {
				ReportElement element = new ReportElement ();
				element.browser = currentBrowser;
				element.url = url;
				element.timestamp = DateTime.Now;

				// At 25 entries, adding a report removes index 0 first, so the count stays at 25
				// and the order stays oldest first.
				if (reportQueue.Count >= REPORT_QUEUE_LENGTH) { // queue getting full
					reportQueue.RemoveAt (0); // remove oldest element
				}

				reportQueue.Add (element); // add new element
			} finally {
				smartLock.Dispose ();
			}
		}

		/// <summary>
		/// Removes all the entries in the report queue -- e.g. if a report sends without an error.
		/// </summary>
		protected void FlushReportQueue ()
		{
			SmartLock smartLock = new SmartLock ("reportQueueSerializer", reportQueue);
			try {
				reportQueue.Clear ();
			} finally {
				smartLock.Dispose ();
			}
		}

		/// <summary>
		/// This method removes all old entries in the report queue.
		/// </summary>
		protected void RemoveExpiredReports()
		{
			SmartLock smartLock = new SmartLock ("reportQueueSerializer", reportQueue);
			try {
				List<ReportElement> outdatedElements = new List<ReportElement>();
				foreach (ReportElement element in reportQueue) {
					// Days counts whole days only, so an entry 23 hours 59 minutes old is kept and
					// one 24 hours old is removed.
					if (DateTime.Now.Subtract(element.timestamp).Days > 0) {
						outdatedElements.Add (element);
					}
				}
				// Removal happens in a second pass because removing from reportQueue while
				// enumerating it would throw.
				foreach (ReportElement element in outdatedElements) {
					reportQueue.Remove (element);
				}
				// The trimmed queue is saved while the lock is still held, so no add or clear can
				// change it mid-write.
				serializeToXml ();
			} finally {
				smartLock.Dispose ();
			}
		}

		/// <summary>
		/// Serializes report queue into XML file.
		/// </summary>
		protected void serializeToXml()
		{
			try {
				if (!Directory.Exists (settingsDir)) {
					Directory.CreateDirectory(settingsDir);
				}

				XmlSerializer s = new XmlSerializer(typeof(List<ReportElement>));
				using (TextWriter writer = new StreamWriter(xmlFile)) {
					s.Serialize(writer, reportQueue);
				}
			} catch (Exception) {
			}
		}

		/// <summary>
		/// Deserializes report queue from XML file.
		/// </summary>
		protected void deserializeFromXml()
		{
			try {
				if (!Directory.Exists (settingsDir)) {
					Directory.CreateDirectory(settingsDir);
				}

				XmlSerializer s = new XmlSerializer(typeof(List<ReportElement>));
				using (TextReader reader = new StreamReader (xmlFile)) {
					reportQueue = (List<ReportElement>)s.Deserialize (reader);
				}
			} catch (Exception) {
				reportQueue = new List<ReportElement> ();
			}
		}

	}
}
