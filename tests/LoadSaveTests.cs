/*
 * Checks loading, saving and the plain walk of a CAN binding through Host and the shared
 * Host.Provider. One test compares every value loaded from the sample text and each reference
 * against the object registered under its path. Others check that a save-then-load round trip
 * gives the same XML and that a single fault in the file yields exactly one warning while the rest
 * still loads. Further tests cover the data-loss warning on save, the order in which the plain
 * walk visits objects, and a bit timing written with Visit and read back with Parse.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using Vector.CANoe.FunctionBus.CANBindingApi;
using Vector.CANoe.FunctionBus.CANBindingApi.Persistency;
using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Example;
using Vector.CANoe.FunctionBus.Persistency;
using Xunit;

namespace Vector.CANoe.FunctionBus.Tests
{
    public class LoadSaveTests
    {
        [Fact]
        public void LoadGivesEveryValueAndResolvesEveryReferenceToTheRegisteredObject()
        {
            var host = new Host();
            var binding = (ICANBindingApi)host.Load(XElement.Parse(TestData.Text()));

            Assert.Empty(host.Issues);
            Assert.Same(host.Part, binding.Part);
            var core = binding.CommonCore;
            // Tuples compare several values in one assertion; the ID is unsigned, hence 1u.
            Assert.Equal(("Core", "Shared PDUs of the body bus", 1u), (core.Name, core.Comment, core.ID));
            var container = core.ContainerPdus.Single();
            Assert.Equal((4, 1, 0, 48, 100, 200, 8, "Body", 64, 1), (container.HeaderSize, container.TxTriggerMode, container.TxFirstPduTrigger, container.TxSizeThreshold,
                container.TxSendTimeout, container.TxConfirmationTimeout, container.QueueSize, container.ContainerName, container.Length, container.RxAcceptContainedPDU));
            var brakeContained = container.ContainedPDUs.GetElement(1);
            Assert.Equal((0, 30, 1, 0), (brakeContained.TxPduTrigger, brakeContained.TxPduSendTimeout, brakeContained.LongHeader, brakeContained.ShortHeader));
            // A resolved reference is the very instance registered under the path, not an equal
            // copy.
            Assert.Same(host.ObjectsFromPath.Get("BrakeStatus").Single(), brakeContained.PDU);
            Assert.IsType<Pdu>(core.ContainedPdus.Single().PDU);
            var brakeMapping = core.MappedPDUs.GetElement(1);
            Assert.Equal((8, 15), (brakeMapping.Offset, brakeMapping.UpdateBitPosition));
            Assert.Same(host.ObjectsFromPath.Get("BrakeStatus").Single(), brakeMapping.PDU);
            Assert.Same(container, brakeMapping.ContainerPDU);
            var frame = binding.CANFrameBindings.GetElement(0);
            Assert.Equal((2147483904u, "Body_01", 64, 1, 1), (frame.ID, frame.FrameName, frame.Length, frame.FDF, frame.BRS));
            Assert.Same(brakeMapping, frame.MappedPDUs.GetElement(1).MappedPDU);
            Assert.Same(brakeMapping, binding.CANFrameBindings.GetElement(1).MappedPDUs.Single().MappedPDU);
        }

        [Fact]
        public void SaveThenLoadAgainGivesTheSameXml()
        {
            var host = new Host();
            // The first host loads the sample text and saves it; that saved text is the baseline.
            var saved = host.Save(host.Load(XElement.Parse(TestData.Text())));
            var library = XElement.Parse(TestData.Text());
            // The saved binding replaces the original CANBindingApi element inside the sample
            // library, so the second host loads the output of the first save.
            library.Element("CANBindingApi").ReplaceWith(XElement.Parse(saved));
            var again = new Host();

            // The comparison is of the saved strings, so attribute order and formatting must come
            // out the same too.
            Assert.Equal(saved, again.Save(again.Load(library)));
            Assert.Empty(host.Issues.Concat(again.Issues));
        }

        [Fact]
        public void AnElementNotNamedCANBindingApiGivesNoNodeAndOK()
        {
            var provider = Host.Provider;
            // InitializeForLoad has to run before LoadAdditionalInfoFromFile; empty maps are
            // enough when no reference is resolved.
            provider.InitializeForLoad(new LibraryPart(), new List<System.Action>(), new List<System.Action>(), new Persistency.Helpers.MultiDictionary<string, object>(), new Dictionary<object, string>());
            IProviderSpecificInfo node;
            List<IValidationIssue> issues;

            // An element the provider does not own is answered with OK, a null node and an empty
            // issue list, not with an error.
            Assert.Equal(FunctionBusLibraryResult.OK, provider.LoadAdditionalInfoFromFile(out node, new XElement("LINBindingApi"), out issues));
            Assert.Null(node);
            Assert.Empty(issues);
        }

        /// <summary>
        /// Each row replaces one fragment of the sample with a faulty one. The warning must quote
        /// the offending name and either the bad value or the element it sits in. For example,
        /// Colour is unknown in 'ContainedPDU', and DoorStatus does exist but is not a mapped PDU,
        /// so the reference stays unresolved.
        /// </summary>
        [Theory]
        [InlineData("TxPduTrigger=\"1\" TxPduSendTimeout=\"50\"", "TxPduTrigger=\"abc\" TxPduSendTimeout=\"50\"", IssueType.InvalidAttributeValue, "'TxPduTrigger'", "'abc'")]
        [InlineData("ID=\"291\"", "ID=\"-1\"", IssueType.InvalidAttributeValue, "'ID'", "'-1'")]
        [InlineData("LongHeader=\"0\"", "LongHeader=\"0\" Colour=\"red\"", IssueType.UnknownAttribute, "'Colour'", "'ContainedPDU'")]
        [InlineData("<MappedPDUReference Name=\"BrakeRef\" MappedPDU=\"BrakeMapping\" />", "<MappedPDUReference Name=\"BrakeRef\" MappedPDU=\"BrakeMapping\" /><Stray />", IssueType.UnknownElement, "'Stray'", "'MappedPDUs'")]
        [InlineData("<CommonCore>", "<CommonCore><Stray />", IssueType.UnknownElement, "'Stray'", "'CommonCore'")]
        [InlineData("<MappedPDUs>\n          <MappedPDUReference MappedPDU=\"BrakeMapping\" />\n        </MappedPDUs>", "<Mapped />", IssueType.UnknownElement, "'Mapped'", "'CANFrame'")]
        [InlineData("ContainerPDU=\"BodyContainer\" Offset=\"8\"", "ContainerPDU=\"Nowhere\" Offset=\"8\"", IssueType.UnresolvedReference, "'ContainerPDU'", "'Nowhere'")]
        [InlineData("MappedPDU=\"EngineMapping\"", "MappedPDU=\"DoorStatus\"", IssueType.UnresolvedReference, "'MappedPDU'", "'DoorStatus'")]
        public void AFaultInTheFileGivesItsWarningAndTheRestLoads(string text, string faulty, IssueType type, string names, string mentions)
        {
            var host = new Host();
            var binding = (ICANBindingApi)host.Load(TestData.Edit(text, faulty));

            // Exactly one warning for each fault; any removal error is not counted here.
            var issue = Assert.Single(host.Issues, i => i.Severity == SeverityLevel.Warning);
            Assert.Equal(type, issue.Type);
            Assert.Contains(names, issue.Description);
            Assert.Contains(mentions, issue.Description);
            // Both frame bindings and both mapped PDUs survive, so the fault stays local to where
            // it is.
            Assert.Equal(2u, binding.CANFrameBindings.Size);
            Assert.Equal(2u, binding.CommonCore.MappedPDUs.Size);
        }

        [Fact]
        public void AReferenceWhoseTargetHasNoPathGivesTheDataLossWarningOnSave()
        {
            var host = new Host();
            var binding = (ICANBindingApi)host.Load(XElement.Parse(TestData.Text()));
            var doorContained = binding.CommonCore.ContainedPdus.Single();
            // Without a name the PDU has no path, so the reference to it cannot be written.
            doorContained.PDU.Name = null;

            var saved = XElement.Parse(host.Save(binding));

            // The attribute is left out instead of being written empty.
            Assert.Null(saved.Descendants("ContainedPDU").First().Attribute("PDU"));
            var issue = Assert.Single(host.Issues);
            Assert.Equal(IssueType.PersistencyDataLoss, issue.Type);
            // The affected elements are the unreachable target first, then the object that refers
            // to it.
            Assert.Equal(new IFBModelObject[] { doorContained.PDU, doorContained }, issue.AffectedElements);
        }

        [Fact]
        public void ThePlainWalkHandsEveryObjectToTheHostsVisitorBetweenItsPreVisitAndPostVisit()
        {
            var host = new Host();
            var binding = (ICANBindingApi)host.Load(XElement.Parse(TestData.Text()));
            var visitor = new RecordingVisitor();

            Host.Provider.CreateVisitor(visitor, VisitPhase.Register, host.Issues).VisitAdditionalInfoObject(binding);

            var core = binding.CommonCore;
            var container = core.ContainerPdus.Single();
            var frames = binding.CANFrameBindings;
            // Expected order: core, its contained PDU, the container and then its contained PDUs,
            // the mapped PDUs, and after that each frame followed by its own references.
            var expected = new IFunctionBusObject[] { core, core.ContainedPdus.Single(), container }.Concat(container.ContainedPDUs).Concat(core.MappedPDUs)
                .Concat(frames.SelectMany(frame => new IFunctionBusObject[] { frame }.Concat(frame.MappedPDUs)));
            Assert.Equal(expected, visitor.Visited);
        }

        [Fact]
        public void ACANChannelBitTimingWrittenWithVisitAndReadWithParseKeepsItsNamespaceAndBothPhases()
        {
            var timing = CANBindingTagModelFactory.CreateCANChannelBitTiming();
            timing.Namespace = "Powertrain";
            timing.ArbitrationPhase = CANBindingTagModelFactory.CreateCANBitTiming();
            timing.ArbitrationPhase.TSEG1 = 13;
            timing.ArbitrationPhase.QuarzFrequency = 80000000;
            timing.DataPhase = CANBindingTagModelFactory.CreateCANBitTiming();
            timing.DataPhase.SJW = 3;
            var provider = (AdditionalPersistencyProvider)Host.Provider;
            var text = new StringWriter();
            // Disposing the writer flushes it, so the StringWriter holds the complete element
            // before it is parsed.
            using (var writer = XmlWriter.Create(text))
            {
                provider.Visit(timing, writer);
            }
            // Loading an empty library through a fresh host initializes the shared provider for
            // load before Parse uses it.
            new Host().Load(new XElement("Library"));
            var read = CANBindingTagModelFactory.CreateCANChannelBitTiming();

            provider.Parse(read, XElement.Parse(text.ToString()));

            // Namespace and a value in each phase survive the write and the read.
            Assert.Equal("Powertrain", read.Namespace);
            Assert.Equal((13, 80000000), (read.ArbitrationPhase.TSEG1, read.ArbitrationPhase.QuarzFrequency));
            Assert.Equal(3, read.DataPhase.SJW);
        }
    }
}
