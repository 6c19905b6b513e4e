namespace Vector.CANoe.FunctionBus.Editing
{
    /// <summary>
    /// A PDU carried inside a container PDU.
    /// </summary>
    public interface IContainedPDU : IFunctionBusObject
    {
        IPDUFEP PDU { get; set; }
        int TxPduTrigger { get; set; }
        int TxPduSendTimeout { get; set; }
        int LongHeader { get; set; }
        int ShortHeader { get; set; }
    }

    /// <summary>
    /// A PDU that carries contained PDUs.
    /// </summary>
    public interface IContainerPDU : IFunctionBusObject
    {
        int HeaderSize { get; set; }
        int TxTriggerMode { get; set; }
        int TxFirstPduTrigger { get; set; }
        int TxSizeThreshold { get; set; }
        int TxSendTimeout { get; set; }
        int TxConfirmationTimeout { get; set; }
        int QueueSize { get; set; }
        string ContainerName { get; set; }
        int Length { get; set; }
        int RxAcceptContainedPDU { get; set; }
        IEditableList<IContainedPDU> ContainedPDUs { get; }
    }

    /// <summary>
    /// A PDU mapped into a frame or a container at an offset.
    /// </summary>
    public interface IMappedPDU : IFunctionBusObject
    {
        IPDUFEP PDU { get; set; }
        IContainerPDU ContainerPDU { get; set; }
        int Offset { get; set; }
        int UpdateBitPosition { get; set; }
    }

    /// <summary>
    /// The bit timing of one CAN phase.
    /// </summary>
    public interface ICANBitTiming : IFunctionBusObject
    {
        int TSEG1 { get; set; }
        int TSEG2 { get; set; }
        int SJW { get; set; }
        int QuarzFrequency { get; set; }
    }

    /// <summary>
    /// The bit timings of a CAN channel.
    /// </summary>
    public interface ICANChannelBitTiming : IFunctionBusObject
    {
        string Namespace { get; set; }
        ICANBitTiming ArbitrationPhase { get; set; }
        ICANBitTiming DataPhase { get; set; }
    }

    /// <summary>
    /// A frame's reference to a mapped PDU.
    /// </summary>
    public interface IMappedPDUReference : IFunctionBusObject
    {
        IMappedPDU MappedPDU { get; set; }
    }

    /// <summary>
    /// A CAN frame and the mapped PDUs it carries.
    /// </summary>
    public interface ICANFrame : IFunctionBusObject
    {
        uint ID { get; set; }
        IEditableList<IMappedPDUReference> MappedPDUs { get; }
        string FrameName { get; set; }
        int Length { get; set; }
        int FDF { get; set; }
        int BRS { get; set; }
    }

    /// <summary>
    /// The PDUs that the frame bindings share.
    /// </summary>
    public interface ICommonCoreApi : IFunctionBusObject
    {
        uint ID { get; set; }
        IEditableList<IContainedPDU> ContainedPdus { get; }
        IEditableList<IContainerPDU> ContainerPdus { get; }
        IEditableList<IMappedPDU> MappedPDUs { get; }
    }

    /// <summary>
    /// The CAN binding settings of a library part.
    /// </summary>
    public interface ICANBindingApi : IProviderSpecificInfo
    {
        ICommonCoreApi CommonCore { get; set; }
        IEditableList<ICANFrame> CANFrameBindings { get; }
    }
}
