/*
 * Implements the CAN binding model behind the editing interfaces, so the plug-in creates objects
 * and lists only through the factory. Every model object derives from FunctionBusObject, whose
 * Path is its Name, so references between objects and to host PDUs are found by name. Owned lists
 * are created empty together with their owner and have no setters, so they are filled in place and
 * never replaced. References to other objects are plain settable properties.
 */
using System.Collections;
using System.Collections.Generic;

using Vector.CANoe.FunctionBus.Editing;

namespace Vector.CANoe.FunctionBus.CANBindingApi
{
    /// <summary>
    /// Creates the objects and lists of the CAN binding model.
    /// </summary>
    public static class CANBindingTagModelFactory
    {
        public static IContainedPDU CreateContainedPDU() { return new ContainedPDU(); }
        public static IContainerPDU CreateContainerPDU() { return new ContainerPDU(); }
        public static IMappedPDU CreateMappedPDU() { return new MappedPDU(); }
        public static ICANBitTiming CreateCANBitTiming() { return new CANBitTiming(); }
        public static ICANChannelBitTiming CreateCANChannelBitTiming() { return new CANChannelBitTiming(); }
        public static IMappedPDUReference CreateMappedPDUReference() { return new MappedPDUReference(); }
        public static ICANFrame CreateCANFrame() { return new CANFrame(); }
        public static ICommonCoreApi CreateCommonCoreApi() { return new CommonCoreApi(); }
        /// <summary>
        /// The concrete type is CANBindingApiInfo. It is the binding's root and carries the
        /// provider members next to the model members.
        /// </summary>
        public static ICANBindingApi CreateCANBindingApi() { return new CANBindingApiInfo(); }

        /// <summary>
        /// Each of these factory lists is new, empty and tied to no owner. The caller adds the
        /// elements.
        /// </summary>
        public static IEditableList<IContainedPDU> CreateContainedPDUList() { return new EditableList<IContainedPDU>(); }
        public static IEditableList<IContainerPDU> CreateContainerPDUList() { return new EditableList<IContainerPDU>(); }
        public static IEditableList<IMappedPDU> CreateMappedPDUList() { return new EditableList<IMappedPDU>(); }
        public static IEditableList<IMappedPDUReference> CreateMappedPDUReferenceList() { return new EditableList<IMappedPDUReference>(); }
        public static IEditableList<ICANFrame> CreateCANFrameList() { return new EditableList<ICANFrame>(); }
    }

    /// <summary>
    /// An ordered list of model objects.
    /// </summary>
    internal class EditableList<T> : IEditableList<T>
    {
        /// <summary>
        /// Elements keep the order in which they were added, and duplicates are allowed.
        /// </summary>
        private readonly List<T> mElements = new List<T>();

        public uint Size
        {
            // Count is never negative, so the cast to uint keeps its value.
            get { return (uint)mElements.Count; }
        }

        /// <summary>
        /// An index at or above Size makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public T GetElement(uint index) { return mElements[(int)index]; }
        public void AddElement(T element) { mElements.Add(element); }
        /// <summary>
        /// This removes only the first equal element and does nothing if none is there. The model
        /// classes do not override Equals, so the match is by reference.
        /// </summary>
        public void RemoveElement(T element) { mElements.Remove(element); }
        public IEnumerator<T> GetEnumerator() { return mElements.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>
    /// The members that every object of the model has; its path is its name.
    /// </summary>
    internal abstract class FunctionBusObject : IFunctionBusObject
    {
        public string Name { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// Id is not part of Path and plays no part in finding an object by its path.
        /// </summary>
        public long Id { get; set; }

        public string Path
        {
            // Two objects with the same name share a path. A null Name gives a null path, which
            // Resolve treats as no reference.
            get { return Name; }
        }
    }

    internal class ContainedPDU : FunctionBusObject, IContainedPDU
    {
        /// <summary>
        /// This refers to a host PDU, which is found through its name-based path.
        /// </summary>
        public IPDUFEP PDU { get; set; }
        public int TxPduTrigger { get; set; }
        public int TxPduSendTimeout { get; set; }
        public int LongHeader { get; set; }
        public int ShortHeader { get; set; }
    }

    internal class ContainerPDU : FunctionBusObject, IContainerPDU
    {
        public int HeaderSize { get; set; }
        public int TxTriggerMode { get; set; }
        public int TxFirstPduTrigger { get; set; }
        public int TxSizeThreshold { get; set; }
        public int TxSendTimeout { get; set; }
        public int TxConfirmationTimeout { get; set; }
        public int QueueSize { get; set; }
        public string ContainerName { get; set; }
        public int Length { get; set; }
        public int RxAcceptContainedPDU { get; set; }
        /// <summary>
        /// The contained PDUs belong to the container. The list has no setter, so callers edit it
        /// through AddElement and RemoveElement.
        /// </summary>
        public IEditableList<IContainedPDU> ContainedPDUs { get; } = new EditableList<IContainedPDU>();
    }

    internal class MappedPDU : FunctionBusObject, IMappedPDU
    {
        public IPDUFEP PDU { get; set; }
        /// <summary>
        /// This is a settable reference, unlike the owned lists. The container it points to is a
        /// separate object.
        /// </summary>
        public IContainerPDU ContainerPDU { get; set; }
        public int Offset { get; set; }
        public int UpdateBitPosition { get; set; }
    }

    internal class CANBitTiming : FunctionBusObject, ICANBitTiming
    {
        public int TSEG1 { get; set; }
        public int TSEG2 { get; set; }
        public int SJW { get; set; }
        public int QuarzFrequency { get; set; }
    }

    internal class CANChannelBitTiming : FunctionBusObject, ICANChannelBitTiming
    {
        public string Namespace { get; set; }
        /// <summary>
        /// Both phases use the same bit timing type, so arbitration and data timing are set
        /// independently.
        /// </summary>
        public ICANBitTiming ArbitrationPhase { get; set; }
        public ICANBitTiming DataPhase { get; set; }
    }

    internal class MappedPDUReference : FunctionBusObject, IMappedPDUReference
    {
        /// <summary>
        /// A frame keeps these references instead of the mapped PDUs themselves, so several frames
        /// can point to one mapped PDU kept in CommonCore.
        /// </summary>
        public IMappedPDU MappedPDU { get; set; }
    }

    internal class CANFrame : FunctionBusObject, ICANFrame
    {
        public uint ID { get; set; }
        public IEditableList<IMappedPDUReference> MappedPDUs { get; } = new EditableList<IMappedPDUReference>();
        public string FrameName { get; set; }
        public int Length { get; set; }
        public int FDF { get; set; }
        public int BRS { get; set; }
    }

    internal class CommonCoreApi : FunctionBusObject, ICommonCoreApi
    {
        public uint ID { get; set; }
        /// <summary>
        /// CommonCore keeps three independent lists, one each for contained, container and mapped
        /// PDUs.
        /// </summary>
        public IEditableList<IContainedPDU> ContainedPdus { get; } = new EditableList<IContainedPDU>();
        public IEditableList<IContainerPDU> ContainerPdus { get; } = new EditableList<IContainerPDU>();
        public IEditableList<IMappedPDU> MappedPDUs { get; } = new EditableList<IMappedPDU>();
    }

    /// <summary>
    /// The CAN binding settings of a library part; their creator is this plug-in.
    /// </summary>
    internal class CANBindingApiInfo : ICANBindingApi
    {
        public DefinitionProvider ProviderType { get; set; }
        /// <summary>
        /// The merger fills this in with its target part when it merges or copies the binding.
        /// </summary>
        public ILibraryPart Part { get; set; }
        public ICommonCoreApi CommonCore { get; set; }
        public IEditableList<ICANFrame> CANFrameBindings { get; } = new EditableList<ICANFrame>();

        public string Creator
        {
            // The value is computed on each read from this assembly's simple name and has no
            // setter. Any two bindings built by this assembly therefore compare equal on Creator.
            get { return typeof(CANBindingApiInfo).Assembly.GetName().Name; }
        }
    }
}
