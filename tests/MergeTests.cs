/*
 * Checks the host's three-way merge of CAN binding libraries. A shared Host loads sample XML
 * files, merges a base, an incoming and a local version through a ConflictHandler, and the tests
 * check the merged tree, the result kind and the collected conflicts. Other tests call a merger
 * directly to compare and clone objects. Helpers walk a binding with a RecordingVisitor to check
 * that no reference leaves the tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Vector.CANoe.FunctionBus.CANBindingApi;
using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Example;
using Vector.CANoe.FunctionBus.Persistency;
using Xunit;

namespace Vector.CANoe.FunctionBus.Tests
{
    public class MergeTests
    {
        /// <summary>
        /// xUnit builds a new class instance for each test, so the host and the conflict list start
        /// fresh in every test.
        /// </summary>
        private readonly Host mHost = new Host();
        /// <summary>
        /// Every merge in one test appends to this list, so a test that merges twice sees the
        /// entries of both merges.
        /// </summary>
        private readonly List<ConflictInfo> mConflicts = new List<ConflictInfo>();

        private ICANBindingApi Load(string file)
        {
            return (ICANBindingApi)mHost.Load(XElement.Parse(TestData.Text(file)));
        }

        private ICANBindingApi Merge(IProviderSpecificInfo original, IProviderSpecificInfo incoming, IProviderSpecificInfo local, out MergeResult result, bool preferIncoming = false)
        {
            IProviderSpecificInfo merged;
            // PreferIncoming decides which side the handler takes on a conflict. In the theory
            // below, false keeps the local ID 3 and true takes the incoming ID 2.
            result = mHost.Merge(original, incoming, local, new ConflictHandler { PreferIncoming = preferIncoming }, mConflicts, out merged);
            return (ICANBindingApi)merged;
        }

        private ICANBindingApi MergeSamples(out MergeResult result, bool preferIncoming = false)
        {
            // Both the incoming and the local file differ from sample.xml, so this merge has
            // changes on both sides.
            return Merge(Load("sample.xml"), Load("sample-incoming.xml"), Load("sample-local.xml"), out result, preferIncoming);
        }

        /// <summary>
        /// Every object of the binding, as the host's plain walk sees it.
        /// </summary>
        private static List<IFunctionBusObject> Objects(ICANBindingApi binding)
        {
            var visitor = new RecordingVisitor();
            // The walk is made for the Register phase and starts at the binding itself, so the
            // list holds the binding and each object the walk reaches below it.
            Host.Provider.CreateVisitor(visitor, VisitPhase.Register, null).VisitAdditionalInfoObject(binding);
            return visitor.Visited;
        }

        /// <summary>
        /// Checks that every reference of the binding ends at an object of the binding or at a host PDU.
        /// </summary>
        private static void AssertReferencesStayInside(ICANBindingApi binding)
        {
            var objects = Objects(binding);
            var core = binding.CommonCore;
            // Gathers the target of every PDU reference: contained PDUs held directly or inside
            // containers, both ends of each common-core mapping, and each frame's mapped-PDU
            // reference.
            var targets = core.ContainedPdus.Concat(core.ContainerPdus.SelectMany(container => container.ContainedPDUs)).Select(contained => (IFunctionBusObject)contained.PDU)
                .Concat(core.MappedPDUs.SelectMany(mapped => new IFunctionBusObject[] { mapped.PDU, mapped.ContainerPDU }))
                .Concat(binding.CANFrameBindings.SelectMany(frame => frame.MappedPDUs).Select(reference => reference.MappedPDU)).ToList();
            // A target passes if it is a host Pdu or one of the walked objects, so a target left
            // in another tree fails. The target's name is the failure message.
            Assert.All(targets, target => Assert.True(target is Pdu || objects.Contains(target), target.Name));
        }

        [Fact]
        public void AMergeTakesTheChangesOfBothSides()
        {
            MergeResult result;
            var merged = MergeSamples(out result);

            Assert.Equal(60, merged.CommonCore.ContainedPdus.Single().TxPduSendTimeout);
            // DoorMapping and DoorRef come from the local file, as the next test shows, and they
            // sit beside the changes made in the incoming file.
            Assert.Equal(new[] { "EngineMapping", "BrakeMapping", "DoorMapping" }, merged.CommonCore.MappedPDUs.Select(mapped => mapped.Name));
            Assert.Equal("DoorRef", merged.CANFrameBindings.GetElement(1).MappedPDUs.GetElement(1).Name);
            Assert.Same(mHost.Part, merged.Part);
            Assert.Empty(mHost.Issues);
        }

        [Theory]
        [InlineData(false, 3u)]
        [InlineData(true, 2u)]
        public void AValueChangedDifferentlyOnBothSidesIsAConflictThatTheHandlerSettles(bool preferIncoming, uint id)
        {
            MergeResult result;
            var merged = MergeSamples(out result, preferIncoming);

            Assert.Equal(MergeResult.Conflict, result);
            var conflict = Assert.Single(mConflicts);
            // The one conflict records the ID at that path with base 1, incoming 2 and local 3,
            // and which side was taken. The merged ID then follows that choice.
            Assert.Equal(("CANBindingApi.CommonCore.ID", (object)1u, (object)2u, (object)3u, preferIncoming), (conflict.Path, conflict.Original, conflict.Incoming, conflict.Local, conflict.IncomingTaken));
            Assert.Equal(id, merged.CommonCore.ID);
        }

        [Fact]
        public void AnObjectAddedOnOneSideArrivesAsACloneWhoseReferencesEndInTheMergedTree()
        {
            var local = Load("sample-local.xml");
            MergeResult result;
            // Incoming equals the base, so only local changed. Its added DoorMapping must arrive
            // as a new object whose references point into the merged tree, not into the local one.
            var merged = Merge(Load("sample.xml"), Load("sample.xml"), local, out result);

            Assert.Equal(MergeResult.OnlyLocalChanged, result);
            var doorMapping = merged.CommonCore.MappedPDUs.GetElement(2);
            Assert.NotSame(local.CommonCore.MappedPDUs.GetElement(2), doorMapping);
            Assert.Same(merged.CommonCore.ContainerPdus.Single(), doorMapping.ContainerPDU);
            Assert.Same(doorMapping, merged.CANFrameBindings.GetElement(1).MappedPDUs.GetElement(1).MappedPDU);
            AssertReferencesStayInside(merged);
        }

        [Fact]
        public void AnElementRemovedOnOneSideGoesUnlessTheOtherSideChangedIt()
        {
            // Cuts the sample text at the BrakeFrame element and closes the open elements by hand.
            // The result is an incoming file without that frame or anything after it.
            var withoutBrakeFrame = TestData.Text().Split("<CANFrame Name=\"BrakeFrame\"")[0] + "</CANFrameBindings></CANBindingApi></Library>";
            var incoming = mHost.Load(XElement.Parse(withoutBrakeFrame));
            MergeResult result;

            // Local is the untouched base, so the removal goes through with no conflict.
            var merged = Merge(Load("sample.xml"), incoming, Load("sample.xml"), out result);

            Assert.Equal(MergeResult.OnlyIncomingChanged, result);
            Assert.Equal(new[] { "BodyFrame" }, merged.CANFrameBindings.Select(frame => frame.Name));
            Assert.Empty(mConflicts);

            // The local file has changed BrakeFrame by adding DoorRef, so removing it conflicts.
            // The default handler keeps the local side, and the frame stays with DoorRef.
            merged = Merge(Load("sample.xml"), incoming, Load("sample-local.xml"), out result);

            Assert.Equal("CANBindingApi.CANFrameBindings[1]", mConflicts.Last().Path);
            Assert.Equal("DoorRef", merged.CANFrameBindings.GetElement(1).MappedPDUs.GetElement(1).Name);
        }

        [Fact]
        public void AMergeWithNoChangeAnywhereIsUnchanged()
        {
            MergeResult result;
            Merge(Load("sample.xml"), Load("sample.xml"), Load("sample.xml"), out result);

            Assert.Equal(MergeResult.Unchanged, result);
        }

        [Fact]
        public void CompareFindsEqualLoadsAndEveryDifference()
        {
            var merger = mHost.CreateMerger(new List<Action>(), new List<Action>(), mConflicts);
            var first = Load("sample.xml");
            var changed = (ICANBindingApi)mHost.Load(TestData.Edit("TxPduTrigger=\"0\"", "TxPduTrigger=\"2\""));
            var inChildList = (ICANBindingApi)mHost.Load(TestData.Edit("TxPduSendTimeout=\"30\" LongHeader=\"1\"", "TxPduSendTimeout=\"30\" LongHeader=\"2\""));

            // With true, the comparison also covers child lists. The LongHeader edit lies inside
            // the container's child list, so it counts only with true.
            Assert.True(merger.CompareAdditionalInfoObjects(first, Load("sample.xml"), true));
            Assert.False(merger.CompareAdditionalInfoObjects(first, changed, true));
            Assert.False(merger.CompareAdditionalInfoObjects(first.CommonCore.ContainerPdus.Single(), inChildList.CommonCore.ContainerPdus.Single(), true));
            Assert.True(merger.CompareAdditionalInfoObjects(first.CommonCore.ContainerPdus.Single(), inChildList.CommonCore.ContainerPdus.Single(), false));
            // A common-core mapping and a frame's mapped-PDU reference compare unequal even when
            // child lists are ignored.
            Assert.False(merger.CompareAdditionalInfoObjects(first.CommonCore.MappedPDUs.GetElement(0), first.CANFrameBindings.GetElement(0).MappedPDUs.GetElement(0), false));
        }

        [Fact]
        public void ACloneSharesNoObjectWithItsSourceAndItsReferencesEndInTheClone()
        {
            var source = Load("sample.xml");
            var actions = new List<Action>();
            var merger = mHost.CreateMerger(actions, new List<Action>(), mConflicts);

            var clone = (ICANBindingApi)merger.CloneAdditionalInfoObject(source);
            // The clone's queued actions run only after the clone is registered. The check that
            // its references end in the clone depends on that order.
            mHost.Register(clone);
            actions.ForEach(action => action());

            // The clone shares no object with its source, yet it compares equal with child lists
            // included.
            Assert.Empty(Objects(clone).Intersect(Objects(source)));
            Assert.True(merger.CompareAdditionalInfoObjects(source, clone, true));
            Assert.Same(mHost.Part, clone.Part);
            AssertReferencesStayInside(clone);
        }

        [Fact]
        public void ACANChannelBitTimingMergesClonesAndCompares()
        {
            Func<int, ICANChannelBitTiming> timing = tseg1 =>
            {
                var channel = CANBindingTagModelFactory.CreateCANChannelBitTiming();
                channel.Namespace = "Powertrain";
                channel.ArbitrationPhase = CANBindingTagModelFactory.CreateCANBitTiming();
                channel.ArbitrationPhase.TSEG1 = tseg1;
                return channel;
            };
            // Base and local have TSEG1 13 and incoming has 15, while only local adds a data phase
            // with SJW 3. The two sides change different members, so the result is BothChanged
            // with both values kept.
            var local = timing(13);
            local.DataPhase = CANBindingTagModelFactory.CreateCANBitTiming();
            local.DataPhase.SJW = 3;
            var merger = mHost.CreateMerger(new List<Action>(), new List<Action>(), mConflicts);

            IFBModelObject mergedObject;
            var result = merger.MergeAdditionalInfoObjects(timing(13), timing(15), local, out mergedObject, null, "Timing", new ConflictHandler());
            var merged = (ICANChannelBitTiming)mergedObject;
            var clone = (ICANChannelBitTiming)merger.CloneAdditionalInfoObject(merged);

            Assert.Equal(MergeResult.BothChanged, result);
            Assert.Equal((15, 3), (merged.ArbitrationPhase.TSEG1, merged.DataPhase.SJW));
            // The merged data phase is a new object and not the one taken from local.
            Assert.NotSame(local.DataPhase, merged.DataPhase);
            Assert.True(merger.CompareAdditionalInfoObjects(merged, clone, true));
            Assert.NotSame(merged.DataPhase, clone.DataPhase);
            var other = (ICANChannelBitTiming)merger.CloneAdditionalInfoObject(merged);
            // Only the namespace differs here, so the false result shows that the namespace takes
            // part in the comparison.
            other.Namespace = "Chassis";
            Assert.False(merger.CompareAdditionalInfoObjects(merged, other, true));
        }
    }
}
