/*
 * Switches the Windows service named in the WMI path to automatic start by binding a
 * ManagementObject to that Win32_Service instance and invoking ChangeStartMode; a nonzero result
 * goes to standard error and becomes the exit code.
 */
using System;
using System.Management;
using System.ServiceProcess;

namespace ServiceProperties
{
    class Program
    {
        static void Main(string[] args)
        {
            String ServiceNameAndFilter = "Win32_Service.Name='Ixledor'";

            ManagementPath path = new ManagementPath(ServiceNameAndFilter);

            ManagementObject classInstance = new ManagementObject(path);

            // The start mode is the method's only argument, passed by position.
            object[] parameters = new object[]{"Automatic"};

            // Win32_Service.ChangeStartMode reports failure through its return value, not an
            // exception, so that value is checked here.
            uint result = Convert.ToUInt32(classInstance.InvokeMethod("ChangeStartMode", parameters));
            if (result != 0)
            {
                Console.Error.WriteLine("ChangeStartMode failed with return value " + result + ".");
                Environment.ExitCode = (int)result;
            }
        }
    }
}
