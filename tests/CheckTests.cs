/*
 * Exercises the provider's Remove and ClearReferences walks, both through a full host load and by
 * building the visitor by hand with Host.Provider.CreateVisitor. A Remove walk gets a
 * RemoveIncompleteObjectsData through SetVisitorSpecificData before VisitAdditionalInfoObject, and
 * then reports through it whether the object walked was incomplete. A ClearReferences walk gets a
 * ResetReferencesData and only queues its relinks as actions, which the caller then runs. Removals
 * are checked for Element_Missing errors, for the paths they report and for references to removed
 * objects going as well.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

using Vector.CANoe.FunctionBus.CANBindingApi;
using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Example;
using Vector.CANoe.FunctionBus.Persistency;
using Vector.CANoe.FunctionBus.Persistency.Helpers;
using Xunit;

namespace Vector.CANoe.FunctionBus.Tests
{
    public class CheckTests
    {
        [Fact]
        public void AContainedPDUWhosePDUDoesNotResolveIsRemoved()
        {
            var host = new Host();
            // The single contained PDU names a PDU that nothing is registered under, so loading
            // drops it and leaves ContainedPdus empty.
            var binding = (ICANBindingApi)host.Load(TestData.Edit("PDU=\"DoorStatus\"", "PDU=\"Nowhere\""));

            Assert.Empty(binding.CommonCore.ContainedPdus);
            var error = Assert.Single(host.Issues, issue => issue.Severity == SeverityLevel.Error);
            Assert.Equal(IssueType.Element_Missing, error.Type);
            // The error names the removed object by the path it had, with its list index, and
            // names the member that failed to resolve.
            Assert.Equal("Removed object CANBindingApi.CommonCore.ContainedPdus[0] because its member 'PDU' is missing.", error.Description);
        }

        [Fact]
        public void ARemoveWalkGivenNoIssueListStillRemovesTheIncompleteObject()
        {
            var host = new Host();
            var binding = (ICANBindingApi)host.Load(XElement.Parse(TestData.Text()));
            binding.CommonCore.ContainedPdus.GetElement(0).PDU = null;
            var data = new RemoveIncompleteObjectsData("CANBindingApi");
            // With a null issue list, the removal itself must still happen; only the reporting has
            // nowhere to go.
            var check = Host.Provider.CreateVisitor(host.Visitor, VisitPhase.Remove, null);
            check.SetVisitorSpecificData(data);

            check.VisitAdditionalInfoObject(binding);

            Assert.Empty(binding.CommonCore.ContainedPdus);
        }

        [Fact]
        public void ARemovalKeepsThePathsOfTheElementsAfterIt()
        {
            var host = new Host();
            // Both contained PDUs of the single container are edited to unresolvable PDUs, so each
            // is removed in turn.
            var binding = (ICANBindingApi)host.Load(TestData.Edit("PDU=\"EngineStatus\" TxPduTrigger", "PDU=\"Nowhere\" TxPduTrigger", "PDU=\"BrakeStatus\" TxPduTrigger", "PDU=\"Nowhere\" TxPduTrigger"));

            Assert.Empty(binding.CommonCore.ContainerPdus.Single().ContainedPDUs);
            // Word 2 of "Removed object <path> because …" is the path. The second error says
            // ContainedPDUs[1] even though, once [0] is gone, that element sits at index 0.
            // Reported paths are the ones from before any removal.
            Assert.Equal(new[] { "ContainerPdus[0].ContainedPDUs[0]", "ContainerPdus[0].ContainedPDUs[1]" },
                host.Issues.Where(issue => issue.Severity == SeverityLevel.Error).Select(issue => issue.Description.Split(' ')[2].Substring("CANBindingApi.CommonCore.".Length)));
        }

        [Fact]
        public void AMappedPDUReferenceWhoseMappedPDUWasRemovedEarlierInTheWalkGoesToo()
        {
            var host = new Host();
            var binding = (ICANBindingApi)host.Load(XElement.Parse(TestData.Text()));
            var brakeMapping = binding.CommonCore.MappedPDUs.GetElement(1);
            var data = new RemoveIncompleteObjectsData("CANBindingApi");
            // The recording visitor gets the brake mapping as Incomplete and shares the same data
            // object, so the walk handles that mapping as incomplete.
            var check = Host.Provider.CreateVisitor(new RecordingVisitor { Incomplete = brakeMapping, Data = data }, VisitPhase.Remove, host.Issues);
            check.SetVisitorSpecificData(data);

            check.VisitAdditionalInfoObject(binding);

            // The flag is clear after the walk, so the binding itself, the walked root, is not
            // reported as incomplete.
            Assert.False(data.isObjectIncomplete);
            Assert.DoesNotContain(brakeMapping, binding.CommonCore.MappedPDUs);
            Assert.Equal(new[] { "EngineRef" }, binding.CANFrameBindings.SelectMany(frame => frame.MappedPDUs).Select(reference => reference.Name));
            // The issues follow walk order: the mapped PDU in CommonCore first, then every frame
            // reference that pointed at it, frame by frame.
            Assert.Equal(new[] { "CommonCore.MappedPDUs[1]", "CANFrameBindings[0].MappedPDUs[1]", "CANFrameBindings[1].MappedPDUs[0]" },
                host.Issues.Select(issue => issue.Description.Split(' ')[2].Substring("CANBindingApi.".Length)));
        }

        [Fact]
        public void ACANChannelBitTimingWithoutADataPhaseIsIncomplete()
        {
            // Only the arbitration phase is set, so DataPhase is the member that is missing.
            var timing = CANBindingTagModelFactory.CreateCANChannelBitTiming();
            timing.ArbitrationPhase = CANBindingTagModelFactory.CreateCANBitTiming();
            // The path given to the data becomes currentObjectPath, as the last assertion shows.
            var data = new RemoveIncompleteObjectsData("Timing");
            var check = Host.Provider.CreateVisitor(new Host().Visitor, VisitPhase.Remove, new List<IValidationIssue>());
            check.SetVisitorSpecificData(data);

            check.VisitAdditionalInfoObject(timing);

            Assert.True(data.isObjectIncomplete);
            Assert.Equal("DataPhase", data.lastInvalidMember);
            Assert.Equal("Timing", data.currentObjectPath);
        }

        [Fact]
        public void ABindingWithoutCommonCoreIsIncompleteAndTheHostDropsIt()
        {
            var host = new Host();

            // With CommonCore renamed, the element is unknown and the binding lacks its core, so
            // Load returns null instead of a binding.
            Assert.Null(host.Load(TestData.Edit("<CommonCore>", "<Core>", "</CommonCore>", "</Core>")));
            Assert.Contains(host.Issues, issue => issue.Type == IssueType.UnknownElement);
        }

        [Fact]
        public void TheClearReferencesWalkPointsEveryReferenceAtTheObjectNowUnderItsPath()
        {
            var host = new Host();
            var binding = (ICANBindingApi)host.Load(XElement.Parse(TestData.Text()));
            var brakeStatus = new Pdu { Name = "BrakeStatus" };
            // Visiting a new PDU adds a second object under the BrakeStatus path; the relinked
            // references must end up on this one.
            host.Visitor.Visit(brakeStatus);
            var core = binding.CommonCore;
            var brakeMapping = core.MappedPDUs.GetElement(1);
            var actions = new List<Action>();
            var relink = Host.Provider.CreateVisitor(host.Visitor, VisitPhase.ClearReferences, host.Issues);
            relink.SetVisitorSpecificData(new ResetReferencesData(actions, host.ObjectsFromPath, host.Issues));

            relink.VisitAdditionalInfoObject(binding);
            // The walk only queued its relinks; references change only when the queued actions
            // run.
            actions.ForEach(action => action());

            Assert.Same(brakeStatus, core.ContainerPdus.Single().ContainedPDUs.GetElement(1).PDU);
            Assert.Same(brakeStatus, brakeMapping.PDU);
            Assert.Same(core.ContainerPdus.Single(), brakeMapping.ContainerPDU);
            // Skip(1) leaves out EngineRef, so only the references to the brake mapping are
            // checked.
            Assert.All(binding.CANFrameBindings.SelectMany(frame => frame.MappedPDUs).Skip(1), reference => Assert.Same(brakeMapping, reference.MappedPDU));
            Assert.Empty(host.Issues);
        }
    }
}
