/*
 * Runs the example host from the command line. "load" reads one library file, and "merge" reads
 * three versions and merges them three-way. Both paths end by listing every issue the host
 * gathered and then writing the resulting binding as XML. One Host serves the whole run, so all
 * loaded files register into the same path maps and report into the same issue list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Persistency;

namespace Vector.CANoe.FunctionBus.Example
{
    /// <summary>
    /// The example host: `load FILE` loads a library file and writes its binding back;
    /// `merge ORIGINAL INCOMING LOCAL` merges the incoming and local edits of a library file.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            var host = new Host();
            IProviderSpecificInfo binding;
            // The argument count is checked together with the verb, so "load" with extra arguments
            // falls through to the usage message and exit code 2.
            if (args.Length == 2 && args[0] == "load")
            {
                binding = host.Load(XElement.Load(args[1]));
            }
            else if (args.Length == 4 && args[0] == "merge")
            {
                var original = host.Load(XElement.Load(args[1]));
                var incoming = host.Load(XElement.Load(args[2]));
                var local = host.Load(XElement.Load(args[3]));
                var conflicts = new List<ConflictInfo>();
                // This merger is separate from the one Merge builds, and its action lists are
                // discarded. A deep compare that finds the sides equal only prints a note; the
                // merge below still runs.
                if (host.CreateMerger(new List<Action>(), new List<Action>(), conflicts).CompareAdditionalInfoObjects(incoming, local, true))
                {
                    Console.WriteLine("Incoming and local are equal.");
                }
                // Each conflict the three-way rule meets is added to conflicts, which is shared
                // with the compare above. The handler's choice is stored in IncomingTaken.
                var result = host.Merge(original, incoming, local, new ConflictHandler(), conflicts, out binding);
                foreach (var conflict in conflicts)
                {
                    Console.WriteLine("Conflict at {0}: original {1}, incoming {2}, local {3}; took {4}.", conflict.Path, Describe(conflict.Original), Describe(conflict.Incoming), Describe(conflict.Local), conflict.IncomingTaken ? "incoming" : "local");
                }
                Console.WriteLine("Merge result: " + result);
            }
            else
            {
                Console.Error.WriteLine("usage: load FILE | merge ORIGINAL INCOMING LOCAL");
                return 2;
            }
            // Save runs before the issues are printed, because it adds its own issues to
            // host.Issues.
            var xml = binding == null ? null : host.Save(binding);
            foreach (var issue in host.Issues)
            {
                Console.WriteLine("{0} {1}: {2}", issue.Severity, issue.Type, issue.Description);
            }
            Console.WriteLine(binding == null ? "No binding to write: the file holds none, or it has no CommonCore and is dropped." : xml);
            return 0;
        }

        /// <summary>
        /// A conflicting value as the user knows it: an object by its path, nothing as "(none)".
        /// </summary>
        private static string Describe(object value)
        {
            // With a null value the cast also gives null, but the null test comes first, so null
            // always prints "(none)". A host Pdu named P1 prints 'P1', and the number 5 prints
            // '5'.
            var functionBusObject = value as IFunctionBusObject;
            return value == null ? "(none)" : functionBusObject != null ? "'" + functionBusObject.Path + "'" : "'" + value + "'";
        }
    }
}
