using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Ixledor.Library;
using log4net;

namespace Ixledor.Plugin
{
    public static class PluginLoader
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(PluginLoader));

        /// <summary>
        /// Loads every public class of the given type from the dlls in Directories.Plugins(folder)
        /// and its sub-folders, gives each the host and initializes it. A missing folder gives an
        /// empty list; a dll or plug-in that fails is logged and skipped. Assemblies already loaded
        /// (the SDK and libraries copied beside a plug-in, or a plug-in that another plug-in
        /// references and so loaded first) are searched as they are, not loaded a second time.
        /// </summary>
        public static AvailablePlugins LoadPluginsOfType(IPluginHost host, string folder, Type type)
        {
            AvailablePlugins plugins = new AvailablePlugins();
            string path = Directories.Plugins(folder);
            if (!Directory.Exists(path))
            {
                log.Debug("No plug-in folder " + path);
                return plugins;
            }
            HashSet<string> searched = new HashSet<string>();
            foreach (string file in Directory.GetFiles(path, "*.dll", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal))
            {
                Type[] types;
                try
                {
                    string name = AssemblyName.GetAssemblyName(file).Name;
                    if (!searched.Add(name))
                    {
                        continue;
                    }
                    Assembly loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
                    types = (loaded ?? Assembly.LoadFrom(file)).GetTypes();
                }
                catch (Exception ex)
                {
                    log.Error("Cannot load plug-in file " + file, ex);
                    continue;
                }
                foreach (Type candidate in types.Where(t => t.IsPublic && t.IsClass && !t.IsAbstract && type.IsAssignableFrom(t)))
                {
                    try
                    {
                        IPluginBase instance = (IPluginBase)Activator.CreateInstance(candidate);
                        if (instance is IClientPlugin && host is IClientPluginHost)
                        {
                            ((IClientPlugin)instance).Host = (IClientPluginHost)host;
                        }
                        if (instance is IServerPlugin && host is IServerPluginHost)
                        {
                            ((IServerPlugin)instance).Host = (IServerPluginHost)host;
                        }
                        if (instance is IPlugin)
                        {
                            ((IPlugin)instance).Initialize();
                        }
                        plugins.Add(new AvailablePlugin { Instance = instance });
                    }
                    catch (Exception ex)
                    {
                        log.Error("Cannot start plug-in " + candidate.FullName, ex);
                    }
                }
            }
            return plugins;
        }
    }
}
