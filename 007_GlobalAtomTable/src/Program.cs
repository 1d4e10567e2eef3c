/*
 * Creates, checks and removes names in the Windows global atom table through kernel32, both as
 * public helpers and as a command-line tool. Main takes a command (Check, Set or Delete) and a
 * name, prints the outcome and reports it in the exit code. Each operation looks the name up
 * first, since a zero atom means absent.
 */
using System.Runtime.InteropServices;
using System;

namespace GlobalAtomTable
{
    public class Program
    {
        /// <summary>
        /// Find and add return a nonzero atom on success and zero otherwise.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt16 GlobalAddAtom(String lpString);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt16 GlobalFindAtom(String lpString);
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern UInt16 GlobalDeleteAtom(UInt16 atom);

        public static Boolean IsAtomSet(String atomName)
        {
            return GlobalFindAtom(atomName) > 0;
        }

        public static void SetAtom(String atomName)
        {
            // Adding an existing name would only raise its reference count, so this lookup keeps
            // repeated calls from stacking references.
            if (GlobalFindAtom(atomName) > 0)
            {
                return;
            }
            GlobalAddAtom(atomName);
        }

        public static void DeleteAtom(String atomName)
        {
            UInt16 atom = GlobalFindAtom(atomName);
            if (atom == 0)
            {
                return;
            }
            // Deleting lowers the reference count, so the name stays findable until the count
            // reaches zero.
            GlobalDeleteAtom(atom);
        }

        private static Int32 Main(String[] args)
        {
            // A wrong argument count gives exit code 1, and an unrecognised command prints nothing
            // and returns 0.
            if (args.Length != 2)
            {
                return 1;
            }
            UInt16 atom;
            switch (args[0])
            {
                case "Check":
                    if(GlobalFindAtom(args[1]) > 0)
                    {
                        Console.WriteLine("Atom " + args[1] + " exists");
                        // Exit code 2 means the name is already present, in both Check and Set.
                        return 2;
                    }
                    Console.WriteLine("Atom " + args[1] + " does not exist");
                    break;

                case "Set":
                    if(GlobalFindAtom(args[1]) > 0)
                    {
                        Console.WriteLine("Atom " + args[1] + " exists");
                        return 2;
                    }
                    GlobalAddAtom(args[1]);
                    Console.WriteLine("Atom " + args[1] + " added");
                    break;

                case "Delete":
                    atom = GlobalFindAtom(args[1]);
                    if(atom == 0)
                    {
                        Console.WriteLine("Atom " + args[1] + " does not exist");
                        return 3;
                    }
                    GlobalDeleteAtom(atom);
                    Console.WriteLine("Atom " + args[1] + " deleted");
                    break;
            }
            return 0;
        }
    }
}
