using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Persistency;
using Vector.CANoe.FunctionBus.Persistency.Helpers;
using Xunit;

// The provider is one shared instance that holds its load state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vector.CANoe.FunctionBus.Tests
{
    /// <summary>
    /// The example's library files, as shipped or edited.
    /// </summary>
    internal static class TestData
    {
        public static string Text(string file = "sample.xml")
        {
            return File.ReadAllText(Path.Combine(AppContext.BaseDirectory, file));
        }

        /// <summary>
        /// The sample with each pair of texts replaced, the first by the second.
        /// </summary>
        public static XElement Edit(params string[] replacements)
        {
            var text = Text();
            for (var i = 0; i < replacements.Length; i += 2)
            {
                Assert.Contains(replacements[i], text);
                text = text.Replace(replacements[i], replacements[i + 1]);
            }
            return XElement.Parse(text);
        }
    }

    /// <summary>
    /// A host visitor that checks each object is visited between its PreVisit and PostVisit,
    /// records it, and can judge one object incomplete as a base-object check would.
    /// </summary>
    internal class RecordingVisitor : ILibraryVisitor
    {
        private readonly Stack<object> mOpen = new Stack<object>();
        public readonly List<IFunctionBusObject> Visited = new List<IFunctionBusObject>();
        public object Incomplete;
        public RemoveIncompleteObjectsData Data;

        public IFunctionBusLibrary Library { get; set; }
        public ILibraryPart LibraryPart { get; set; }

        public void PreVisit(object node)
        {
            mOpen.Push(node);
        }

        public void PostVisit(object node)
        {
            Assert.Same(node, mOpen.Pop());
        }

        public void Visit(IFunctionBusObject node)
        {
            Assert.Same(node, mOpen.Peek());
            Visited.Add(node);
            if (node == Incomplete)
            {
                Data.isObjectIncomplete = true;
                Data.lastInvalidMember = "Name";
            }
        }
    }
}
