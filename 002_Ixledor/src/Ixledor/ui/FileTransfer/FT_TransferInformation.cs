/*
 * Holds the serializable record of one file transfer and routes file locking through a static
 * table shared by all instances, keyed by file name and transfer id. ObtainLockStream and
 * ReleaseLockStream pass this transfer's id to that table, and GetLockedStream opens a separate
 * read stream only while the table reports one for the file.
 */
using System;
using System.IO;
using System.Collections.Generic;
using log4net;
using System.Runtime.Serialization;
using Ixledor.Library.Threading;

namespace Ixledor.ui.FileTransfer
{
	[DataContract] public enum FT_Status { [EnumMember] OFFERED, [EnumMember] TRANSFERRING, [EnumMember] COMPLETE, [EnumMember] REJECTED, [EnumMember] FAILURE };  
	[DataContract] public partial class FT_TransferInformation 
	{   
		protected static readonly ILog log = LogManager.GetLogger(typeof(FT_TransferInformation));
		[DataMember] public Guid TransferId;
		[DataMember] public String SenderIP;
		[DataMember] public String RecipientIP;
		[DataMember] public ulong FileSize;
		[DataMember] public ulong BytesSent;
		[DataMember] public FT_Status Status; 
		[DataMember] public String FileName;
		[DataMember] public String HostName;
		[DataMember] public String FileShortName;
		/// <summary>	
		/// A static store of objects to help synchronize the file lock.
		/// </summary>
		private sealed partial class FileLockTable : Dictionary<String, OpenFileEntry> {};
		private sealed class OpenFileEntry {
			private FileStream m_Stream = null;
			private String m_File; 
			private List<Guid> m_Transfers = new List<Guid>();
			public OpenFileEntry(String file) {
				this.m_File = file;
				this.m_Stream = null;
			}
		}		
		private static FileLockTable lockManager = new FileLockTable();
		/// <summary>
		/// Only instances with a non-empty RecipientIP release their table entry when finalized.
		/// </summary>
		~FT_TransferInformation() {
			if(!String.IsNullOrEmpty(RecipientIP)) {
				ReleaseLockStream();
			}
		}
		public void ReleaseLockStream() {
			if(!String.IsNullOrEmpty(FileName)) {
				lockManager.ReleaseForFile(FileName, TransferId);
			}
	    }
		public void ObtainLockStream() {
			if(!String.IsNullOrEmpty(FileName)) {
				lockManager.ObtainForFile(FileName, TransferId);
			}
		}
		public FileStream GetLockedStream() {
			using(SmartLock l = new SmartLock("getlockedstream", this)) {
				// The stored stream is only tested for presence; the caller receives a new
				// read-only stream with ReadWrite sharing, or null when none is registered or
				// opening fails.
				if(lockManager.GetStreamForFile(FileName) != null) {
					try {
						log.Debug("Opening stream to " + FileName);
						return new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
					}
					catch(Exception e) {
						log.Debug("Could not open stream on " + FileName, e);  
					}
				}
				return null;
			}
		}
		public FT_TransferInformation() {
			TransferId = Guid.NewGuid();
		}
		/// <summary>
		/// Equality and hashing use only TransferId, so two records with the same id compare equal
		/// whatever their file names.
		/// </summary>
		public override bool Equals(object obj) {
			if (!(obj is FT_TransferInformation)) {
				return false;
			}
			FT_TransferInformation r = obj as FT_TransferInformation;
			return TransferId.Equals(r.TransferId);
		}
		public override int GetHashCode() {
			return TransferId.GetHashCode();
		}
	}
}
