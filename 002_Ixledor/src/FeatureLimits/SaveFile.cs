/*
 * Loads and saves the registry's descriptor set as XML in a settings directory. OpenSettings tries
 * the main file first and falls back to the copy Save leaves next to it; LoadFile rethrows
 * deserialization failures so that the fallback gets its turn. Loading resolves each stored type
 * name with ObjectRegistry.Desc and registers the object under its id. Saving writes each registry
 * entry back as type, id and integer arguments, so the two form a round trip.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Ixledor.Library;
using System.Xml.Serialization;
using Ixledor.Library.Threading;
using log4net;

namespace FeatureLimits
{
    public class SaveFile
    {
		protected static readonly ILog log = LogManager.GetLogger(typeof(SaveFile));
		/// <summary>
		/// Called when settings are first being read in. Trys to read off save file, or failing that, the backup.
		/// </summary>
		public static void OpenSettings()
		{
			log.Info(StringResources.cgq(700022381)); 
            // opened turns true only when LoadFile returns without throwing, so a failed main file
            // leads on to the fallback below.
            bool opened = false;
            if (System.IO.File.Exists(Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700022366)))
			{
                try
                {
					LoadFile(Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700022366));
                    opened = true;
                }
                catch (Exception ex) { log.Debug(StringResources.cgq(700022346), ex); }
            }
			else
			{
				log.Debug(StringResources.cgq(700019097));
			}

            // The fallback path is the file Save copies the main file to after each write, so it
            // normally matches the last save.
            if (!opened)
            {
                if (System.IO.File.Exists(Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700019179)))
                {
                    try
                    {
						LoadFile(Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700019179));
                        opened = true;
                    }
                    catch (Exception ex) { log.Error(StringResources.cgq(700019148), ex); }
                }
				else
				{
					log.Debug(StringResources.cgq(700018961));
				}
            }
		    
			if (!opened) { log.Debug(StringResources.cgq(700019048)); }
		}

		private static void LoadFile(String filePath)
		{
			try
			{
				InternalLoadFile(filePath);
			}
			catch (InvalidOperationException ex)
			{
				log.Debug(StringResources.cgq(700018837), ex);
				// Rethrowing lets OpenSettings see the failure and try the fallback; other
				// exception types pass through without this log.
				throw;
			}
		}

		private static void InternalLoadFile(String filePath)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(FeatureSaveFileXml));
			RegisteredObject loadedObject;

			TextReader reader = new StreamReader(filePath);
			try
			{
				// Deserialization runs before the registry lock is taken, so a malformed file
				// throws before any descriptor is added; an InvalidOperationException from it is
				// logged and rethrown by LoadFile, so OpenSettings does not count the file as opened.
				log.Debug(StringResources.cgq(699993615));
				FeatureSaveFileXml strDSettings = (FeatureSaveFileXml)serializer.Deserialize(reader);
				ObjectRegistry registry = ObjectRegistry.GetInstance(); //Instance with Singleton class
				using(SmartLock l = new SmartLock("fs.load", registry.Descriptors))
				{
					foreach (Descriptor descriptor in strDSettings.descriptors)
					{
						// A null result means the stored type name is unknown; that descriptor is
						// skipped and the rest still load.
						loadedObject = ObjectRegistry.Desc(descriptor.type);
						if (loadedObject == null)
						{
							log.Error(StringResources.cgq(700018898) + descriptor.type);
							continue;
						}
						// An empty id cannot serve as the registry key, so with three descriptors
						// where only the second lacks an id, the first and third are still
						// registered.
						if (string.IsNullOrEmpty(descriptor.id))
						{
							log.Error(StringResources.cgq(700018744));
							continue;
						}
						try
						{
							// Init runs before Add, so an object whose Init throws is never
							// registered, and the catch limits the failure to this descriptor.
							loadedObject.Init (descriptor.args);
							registry.Descriptors.Add(descriptor.id, loadedObject);
						}
						catch (Exception e)
						{
							log.Error(StringResources.cgq(700018701), e);
						}
					}
				}
			}
			finally
			{
				reader.Close();
			}
		}

		
		public static void Save()
		{
			try
			{
				XmlSerializer serializer = new XmlSerializer(typeof(FeatureSaveFileXml));

				if (!System.IO.Directory.Exists (Directories.Settings(DirectoryKind.aqh)))
				{
					System.IO.Directory.CreateDirectory (Directories.Settings(DirectoryKind.aqh));
				}

				TextWriter writer = new StreamWriter(Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700022366));
				FeatureSaveFileXml fileXml = new FeatureSaveFileXml();
				ObjectRegistry registry = ObjectRegistry.GetInstance();
				// Entries are copied into plain descriptors while the lock is held, and
				// serialization then works on this snapshot after the lock is released.
				using (SmartLock l = new SmartLock("fs.save", registry.Descriptors))
				{
					foreach (KeyValuePair<String, RegisteredObject> pair in registry.Descriptors)
					{
						Descriptor desc = new Descriptor();
						desc.id = pair.Key;
						desc.type = pair.Value.TypeName();
						desc.args = pair.Value.Property ();
						fileXml.descriptors.Add(desc);
					}
				}
				//Serialize to readable datum
				serializer.Serialize(writer, fileXml);

                writer.Close();

				// File.Copy without an overwrite flag fails when the target exists, so the old
				// copy is deleted first; copying after Close means the copy holds the complete new
				// file.
				if (System.IO.File.Exists(Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700019179)))
				{
                    System.IO.File.Delete(Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700019179));
				}

				System.IO.File.Copy(Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700022366), Directories.Settings(DirectoryKind.aqh) + StringResources.cgq(700019179));
			}
			catch (Exception e)
			{
				// Any failure is only logged, so callers get no signal that the file was not
				// written.
				log.Error(StringResources.cgq(700018757), e);
			}
		}
		
		public class FeatureSaveFileXml
		{
            public List<Descriptor> descriptors;

			public FeatureSaveFileXml()
			{
				descriptors = new List<Descriptor>();
			}
		}
		
        /// <summary>
        /// On load, type is resolved by ObjectRegistry.Desc, id becomes the registry key and args
        /// goes to Init; on save, args comes from Property.
        /// </summary>
        public struct Descriptor
        {
            public String type;
			public String id;
			public int[] args;
        }
    }
}
