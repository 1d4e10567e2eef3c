using System;

namespace Ixledor.Analytics {
	/**
	 * Class used to retain logging when a report fails. It is serialized in an XML object.
	 */
	public sealed class ReportElement {
		public string browser;
		public string url;
		public DateTime timestamp;
	}

}
