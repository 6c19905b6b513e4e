/*
 * Walks a CAN binding model tree, visiting each node's children in a fixed order and forwarding
 * the generic per-node work to a wrapped library visitor. HierarchicalVisitor picks a typed Visit
 * overload from a node's runtime type. Each overload hands the node to the base visitor as an
 * IFunctionBusObject, then walks its children, wrapping each in PreVisit, Visit and PostVisit.
 * SimpleVisitor only stores a phase and an issue list on top of that walk. ResetReferencesVisitor
 * walks the same tree, and for each reference property it records the target's path and queues an
 * action that later resolves that path back into an object through shared ResetReferencesData,
 * which SetVisitorSpecificData must supply before the walk.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Persistency;
using Vector.CANoe.FunctionBus.Persistency.Helpers;

namespace Vector.CANoe.FunctionBus.CANBindingApi.Persistency
{
  /// @internal
  internal class HierarchicalVisitor : IAdditionalInfoVisitor, ILibraryVisitor
  {
    /// <summary>
    /// The wrapped visitor receives every PreVisit, PostVisit and Visit(IFunctionBusObject) call
    /// and supplies Library and LibraryPart, so both visitors act in the same library context.
    /// </summary>
    protected HierarchicalVisitor(ILibraryVisitor baseVisitor)
    {
      mBaseVisitor = baseVisitor;
    }
    
    public IFunctionBusLibrary Library {
      get { return mBaseVisitor.Library; }
    }

    public ILibraryPart LibraryPart {
      get { return mBaseVisitor.LibraryPart; }
    }

    public virtual void PreVisit(object node)
    {
      mBaseVisitor.PreVisit(node);  
    }

    public virtual void PostVisit(object node)
    {
      mBaseVisitor.PostVisit(node);
    }

    /// <summary>
    /// Empty on purpose in this class: typed handling of additional-info objects is reached through
    /// VisitAdditionalInfoObject, not through this overload.
    /// </summary>
    public virtual void Visit(IFBModelObject node)
    {
    }

    public virtual void Visit(IFunctionBusObject node)
    {
      mBaseVisitor.Visit(node);
    }

    public virtual void VisitCoreObject(IFunctionBusObject coreObject)
    {
    }

    /// <summary>
    /// The first matching test wins, so an object implementing several of these interfaces is
    /// visited only as the earliest one listed, and an object matching none is silently ignored.
    /// Each cast picks the overload at compile time; because the overloads are virtual, a subclass
    /// override still runs.
    /// </summary>
    public virtual void VisitAdditionalInfoObject(IFBModelObject node)
    {
      if (node is IContainedPDU) {
        Visit((IContainedPDU) node);
      }
      else if (node is IContainerPDU) {
        Visit((IContainerPDU) node);
      }
      else if (node is IMappedPDU) {
        Visit((IMappedPDU) node);
      }
      else if (node is ICANBitTiming) {
        Visit((ICANBitTiming) node);
      }
      else if (node is ICANChannelBitTiming) {
        Visit((ICANChannelBitTiming) node);
      }
      else if (node is IMappedPDUReference) {
        Visit((IMappedPDUReference) node);
      }
      else if (node is ICANFrame) {
        Visit((ICANFrame) node);
      }
      else if (node is ICommonCoreApi) {
        Visit((ICommonCoreApi) node);
      }
      else if (node is ICANBindingApi) {
        Visit((ICANBindingApi) node);
      }
    }

    public virtual void Visit(IContainedPDU node)
    {
      // The cast sends the call to the IFunctionBusObject overload, which delegates to the base
      // visitor, instead of recursing into this method.
      Visit((IFunctionBusObject) node);
    }

    public virtual void Visit(IContainerPDU node)
    {
      Visit((IFunctionBusObject) node);
      // child item ContainedPDUs
      IEditableList<IContainedPDU> ContainedPDUs = node.ContainedPDUs;
      // Each contained PDU is bracketed by PreVisit and PostVisit, so the base visitor sees the
      // child's hooks nested inside the container's own visit.
      if (ContainedPDUs.Any()) {
        foreach (IContainedPDU item in ContainedPDUs) {
          PreVisit(item);
          Visit(item);
          PostVisit(item);
        }
      }
    }

    public virtual void Visit(IMappedPDU node)
    {
      Visit((IFunctionBusObject) node);
    }

    public virtual void Visit(ICANBitTiming node)
    {
      Visit((IFunctionBusObject) node);
    }

    /// <summary>
    /// The arbitration phase is always walked before the data phase, and either phase is skipped
    /// when null.
    /// </summary>
    public virtual void Visit(ICANChannelBitTiming node)
    {
      Visit((IFunctionBusObject) node);
      // simple child object ArbitrationPhase
      ICANBitTiming ArbitrationPhase = node.ArbitrationPhase;
      if (ArbitrationPhase != null)
      {
        PreVisit(ArbitrationPhase);
        Visit(ArbitrationPhase);
        PostVisit(ArbitrationPhase);
      }
      // simple child object DataPhase
      ICANBitTiming DataPhase = node.DataPhase;
      if (DataPhase != null)
      {
        PreVisit(DataPhase);
        Visit(DataPhase);
        PostVisit(DataPhase);
      }
    }

    public virtual void Visit(IMappedPDUReference node)
    {
      Visit((IFunctionBusObject) node);
    }

    public virtual void Visit(ICANFrame node)
    {
      Visit((IFunctionBusObject) node);
      // child item MappedPDUs
      IEditableList<IMappedPDUReference> MappedPDUs = node.MappedPDUs;
      if (MappedPDUs.Any()) {
        foreach (IMappedPDUReference item in MappedPDUs) {
          PreVisit(item);
          Visit(item);
          PostVisit(item);
        }
      }
    }

    /// <summary>
    /// Children are walked in three groups, contained PDUs first, then container PDUs, then mapped
    /// PDUs, and list order is kept within each group.
    /// </summary>
    public virtual void Visit(ICommonCoreApi node)
    {
      Visit((IFunctionBusObject) node);
      // child item ContainedPdus
      IEditableList<IContainedPDU> ContainedPdus = node.ContainedPdus;
      if (ContainedPdus.Any()) {
        foreach (IContainedPDU item in ContainedPdus) {
          PreVisit(item);
          Visit(item);
          PostVisit(item);
        }
      }
      // child item ContainerPdus
      IEditableList<IContainerPDU> ContainerPdus = node.ContainerPdus;
      if (ContainerPdus.Any()) {
        foreach (IContainerPDU item in ContainerPdus) {
          PreVisit(item);
          Visit(item);
          PostVisit(item);
        }
      }
      // child item MappedPDUs
      IEditableList<IMappedPDU> MappedPDUs = node.MappedPDUs;
      if (MappedPDUs.Any()) {
        foreach (IMappedPDU item in MappedPDUs) {
          PreVisit(item);
          Visit(item);
          PostVisit(item);
        }
      }
    }

    /// <summary>
    /// Unlike the other overloads, this one does not forward the binding node itself to the base
    /// visitor's Visit; only its CommonCore and its frame bindings are walked.
    /// </summary>
    public virtual void Visit(ICANBindingApi node)
    {
      // simple child object CommonCore
      ICommonCoreApi CommonCore = node.CommonCore;
      if (CommonCore != null)
      {
        PreVisit(CommonCore);
        Visit(CommonCore);
        PostVisit(CommonCore);
      }
      // child item CANFrameBindings
      IEditableList<ICANFrame> CANFrameBindings = node.CANFrameBindings;
      if (CANFrameBindings.Any()) {
        foreach (ICANFrame item in CANFrameBindings) {
          PreVisit(item);
          Visit(item);
          PostVisit(item);
        }
      }
    }

    /// <summary>
    /// Does nothing here; subclasses override it to receive state shared across the walk.
    /// </summary>
    public virtual void SetVisitorSpecificData(object data)
    {
    }

    /// <summary>
    /// Set once by the constructor; the Library and LibraryPart properties and the forwarded hooks
    /// all read it.
    /// </summary>
    protected ILibraryVisitor mBaseVisitor;
  }
  
  /// @internal
  internal class SimpleVisitor : HierarchicalVisitor
  {
    /// <summary>
    /// Only stores the phase and the issue list; the traversal is inherited unchanged from
    /// HierarchicalVisitor.
    /// </summary>
    public SimpleVisitor(ILibraryVisitor baseVisitor, 
                          VisitPhase phase, 
                          List<IValidationIssue> issues)
      : base(baseVisitor)
    {
      this.phase = phase;
      this.issues = issues;
    }

    List<IValidationIssue> issues;
    VisitPhase phase;
  }
  
  /// @internal
  internal class ResetReferencesVisitor : HierarchicalVisitor
  {
    public ResetReferencesVisitor(ILibraryVisitor baseVisitor)
      : base(baseVisitor)
    {
    }

    /// <summary>
    /// The argument must be a ResetReferencesData or the cast throws. Until this is called, data is
    /// null, and any visit that reaches a reference would fail on data.Actions.
    /// </summary>
    public override void SetVisitorSpecificData(object data)
    {
      this.data = (Vector.CANoe.FunctionBus.Persistency.Helpers.ResetReferencesData) data;
    }

    public override void Visit(IContainedPDU node)
    {
      Visit((IFunctionBusObject) node);
      // path child object PDU
      IPDUFEP PDU = node.PDU;
      // The path is copied into a local while the node is visited, so the queued action resolves
      // that path even if node.PDU changes before the action runs. Nothing is reassigned until the
      // caller executes data.Actions.
      if (PDU != null) {
        string PDUPath = PDU.Path;
        data.Actions.Add(() => { 
          // The node, the property label and the shared issue list are passed to Resolve, so
          // whatever it reports names the owning node and the property being restored.
          node.PDU = data.ObjectsFromPath.Resolve<IPDUFEP>(PDUPath, node, "Property 'PDU'", data.Issues);
        });
      }
    }

    public override void Visit(IContainerPDU node)
    {
      Visit((IFunctionBusObject) node);
      // child item ContainedPDUs
      IEditableList<IContainedPDU> ContainedPDUs = node.ContainedPDUs;
      // Indexed access through Size and GetElement skips null entries, which the foreach walk in
      // the base class would pass straight to Visit.
      for (uint i = 0; i < ContainedPDUs.Size; i++) {
        IContainedPDU child = ContainedPDUs.GetElement(i);
        if (child != null) {
          PreVisit(child);
          Visit(child);
          PostVisit(child);
        }
      }
    }

    public override void Visit(IMappedPDU node)
    {
      Visit((IFunctionBusObject) node);
      // path child object PDU
      IPDUFEP PDU = node.PDU;
      if (PDU != null) {
        string PDUPath = PDU.Path;
        // A mapped PDU holds two references, and each gets its own action. The PDU action is
        // queued before the ContainerPDU action, so they run in that order.
        data.Actions.Add(() => { 
          node.PDU = data.ObjectsFromPath.Resolve<IPDUFEP>(PDUPath, node, "Property 'PDU'", data.Issues);
        });
      }
      // path child object ContainerPDU
      IContainerPDU ContainerPDU = node.ContainerPDU;
      if (ContainerPDU != null) {
        string ContainerPDUPath = ContainerPDU.Path;
        data.Actions.Add(() => { 
          node.ContainerPDU = data.ObjectsFromPath.Resolve<IContainerPDU>(ContainerPDUPath, node, "Property 'ContainerPDU'", data.Issues);
        });
      }
    }

    /// <summary>
    /// Bit timings hold no path references, so this overload only forwards the node to the base
    /// visitor.
    /// </summary>
    public override void Visit(ICANBitTiming node)
    {
      Visit((IFunctionBusObject) node);
    }

    public override void Visit(ICANChannelBitTiming node)
    {
      Visit((IFunctionBusObject) node);
      // simple child object ArbitrationPhase
      ICANBitTiming ArbitrationPhase = node.ArbitrationPhase;
      if (ArbitrationPhase != null)
      {
        PreVisit(ArbitrationPhase);
        Visit(ArbitrationPhase);
        PostVisit(ArbitrationPhase);
      }
      // simple child object DataPhase
      ICANBitTiming DataPhase = node.DataPhase;
      if (DataPhase != null)
      {
        PreVisit(DataPhase);
        Visit(DataPhase);
        PostVisit(DataPhase);
      }
    }

    /// <summary>
    /// A frame's mapped-PDU reference points at an IMappedPDU elsewhere in the tree; its path is
    /// queued for resolution the same way as the other references.
    /// </summary>
    public override void Visit(IMappedPDUReference node)
    {
      Visit((IFunctionBusObject) node);
      // path child object MappedPDU
      IMappedPDU MappedPDU = node.MappedPDU;
      if (MappedPDU != null) {
        string MappedPDUPath = MappedPDU.Path;
        data.Actions.Add(() => { 
          node.MappedPDU = data.ObjectsFromPath.Resolve<IMappedPDU>(MappedPDUPath, node, "Property 'MappedPDU'", data.Issues);
        });
      }
    }

    public override void Visit(ICANFrame node)
    {
      Visit((IFunctionBusObject) node);
      // child item MappedPDUs
      IEditableList<IMappedPDUReference> MappedPDUs = node.MappedPDUs;
      for (uint i = 0; i < MappedPDUs.Size; i++) {
        IMappedPDUReference child = MappedPDUs.GetElement(i);
        if (child != null) {
          PreVisit(child);
          Visit(child);
          PostVisit(child);
        }
      }
    }

    public override void Visit(ICommonCoreApi node)
    {
      Visit((IFunctionBusObject) node);
      // child item ContainedPdus
      IEditableList<IContainedPDU> ContainedPdus = node.ContainedPdus;
      for (uint i = 0; i < ContainedPdus.Size; i++) {
        IContainedPDU child = ContainedPdus.GetElement(i);
        if (child != null) {
          PreVisit(child);
          Visit(child);
          PostVisit(child);
        }
      }
      // child item ContainerPdus
      IEditableList<IContainerPDU> ContainerPdus = node.ContainerPdus;
      for (uint i = 0; i < ContainerPdus.Size; i++) {
        IContainerPDU child = ContainerPdus.GetElement(i);
        if (child != null) {
          PreVisit(child);
          Visit(child);
          PostVisit(child);
        }
      }
      // child item MappedPDUs
      IEditableList<IMappedPDU> MappedPDUs = node.MappedPDUs;
      // Contained PDUs are queued before container PDUs and mapped PDUs. For example, a core with
      // one contained PDU and one mapped PDU queues the contained PDU's action first, then the
      // mapped PDU's two actions.
      for (uint i = 0; i < MappedPDUs.Size; i++) {
        IMappedPDU child = MappedPDUs.GetElement(i);
        if (child != null) {
          PreVisit(child);
          Visit(child);
          PostVisit(child);
        }
      }
    }

    /// <summary>
    /// The frame bindings are visited only after the whole CommonCore subtree. Their mapped-PDU
    /// reference actions therefore land in the queue after all the core's actions.
    /// </summary>
    public override void Visit(ICANBindingApi node)
    {
      // simple child object CommonCore
      ICommonCoreApi CommonCore = node.CommonCore;
      if (CommonCore != null)
      {
        PreVisit(CommonCore);
        Visit(CommonCore);
        PostVisit(CommonCore);
      }
      // child item CANFrameBindings
      IEditableList<ICANFrame> CANFrameBindings = node.CANFrameBindings;
      for (uint i = 0; i < CANFrameBindings.Size; i++) {
        ICANFrame child = CANFrameBindings.GetElement(i);
        if (child != null) {
          PreVisit(child);
          Visit(child);
          PostVisit(child);
        }
      }
    }

    /// <summary>
    /// Holds the queued actions, the path lookup and the issue list shared with the caller; it is
    /// supplied only through SetVisitorSpecificData.
    /// </summary>
    Vector.CANoe.FunctionBus.Persistency.Helpers.ResetReferencesData data;
  }
}// namespace Vector.CANoe.FunctionBus.CANBindingApi.Persistency
