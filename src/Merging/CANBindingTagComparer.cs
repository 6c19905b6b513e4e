using System.Collections.Generic;
using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Merging;
using Vector.CANoe.FunctionBus.Persistency;

namespace Vector.CANoe.FunctionBus.CANBindingApi.Merging
{
  /// <summary>
  /// Comparer for CAN binding API objects.
  /// </summary>
  public class CANBindingTagComparer : GeneralApiComparer
  {
    #region ----- constructors -----

    /// <summary>
    /// initializes a new instance of CANBindingTagComparer.
    /// </summary>
    /// <param name="providerMergers">collection of merger related to their provider</param>
    public CANBindingTagComparer(Dictionary<DefinitionProvider, IMerger> providerMergers) : base(providerMergers)
    {
    }

    #endregion

    /// <summary>
    /// Compares two <see cref="IContainedPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IContainedPDU"/></param>
    /// <param name="second">second <see cref="IContainedPDU"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="IContainedPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareIContainedPDU(IContainedPDU first, IContainedPDU second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        // Two nulls count as equal, and a null never matches a non-null. This returns before the
        // cache is used, so null pairs are never cached.
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // The cache is read and written only when both deepCompare and checkCache are true. A
      // shallow result depends on fewer fields, so storing it under the same pair would give wrong
      // answers to a later deep compare.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      // On a cache miss the full field-by-field compare runs; its nested compares can add their
      // own pairs to the cache on the way.
      bool result = this.DoCompareIContainedPDU(first, second, deepCompare);

      // The result is stored whether it is true or false, so a later deep compare of the same pair
      // returns straight from the cache.
      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="IContainedPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IContainedPDU"/></param>
    /// <param name="second">second <see cref="IContainedPDU"/></param>
    /// <returns>true if <see cref="IContainedPDU"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareIContainedPDU(IContainedPDU first, IContainedPDU second, bool deepCompare)
    {
      // general API comparer (IFunctionBusObject)
      if (!CompareIFunctionBusObject(first, second, deepCompare, false))
      {
        return false;
      }



      // PDU
      if (!ComparePaths(first.PDU, second.PDU))
      {
        return false;
      }

      // The deep PDU check runs only after ComparePaths has passed, so two contained PDUs pointing
      // at different paths return false without touching the referenced PDUs.
      if (deepCompare && !CompareBaseIPDUFEP(first.PDU, second.PDU))
      {
        return false;
      }

      // TxPduTrigger
      if (first.TxPduTrigger != second.TxPduTrigger)
      {
        return false;
      }

      // TxPduSendTimeout
      if (first.TxPduSendTimeout != second.TxPduSendTimeout)
      {
        return false;
      }

      // LongHeader
      if (first.LongHeader != second.LongHeader)
      {
        return false;
      }

      // ShortHeader
      if (first.ShortHeader != second.ShortHeader)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="IContainedPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IContainedPDU"/></param>
    /// <param name="second">second <see cref="IContainedPDU"/></param>
    /// <returns>true if <see cref="IContainedPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseIContainedPDU(IContainedPDU first, IContainedPDU second)
    {
      // Shorthand used by callers that need a full compare: always deep, always cached.
      return this.CompareBaseIContainedPDU2(first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="IContainedPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IContainedPDU"/></param>
    /// <param name="second">second <see cref="IContainedPDU"/></param>
    /// <returns>true if <see cref="IContainedPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseIContainedPDU2(IContainedPDU first, IContainedPDU second, bool deepCompare)
    {
      // Has the three-argument shape CompareLists needs; it always sets checkCache to true and
      // passes deepCompare through.
      return this.CompareIContainedPDU(first, second, deepCompare, true);
    }


    /// <summary>
    /// Compares two <see cref="IContainerPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IContainerPDU"/></param>
    /// <param name="second">second <see cref="IContainerPDU"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="IContainerPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareIContainerPDU(IContainerPDU first, IContainerPDU second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // Same cache rule as for contained PDUs: used only for deep, cached compares.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      bool result = this.DoCompareIContainerPDU(first, second, deepCompare);

      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="IContainerPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IContainerPDU"/></param>
    /// <param name="second">second <see cref="IContainerPDU"/></param>
    /// <returns>true if <see cref="IContainerPDU"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareIContainerPDU(IContainerPDU first, IContainerPDU second, bool deepCompare)
    {
      // general API comparer (IFunctionBusObject)
      if (!CompareIFunctionBusObject(first, second, deepCompare, false))
      {
        return false;
      }



      // HeaderSize
      if (first.HeaderSize != second.HeaderSize)
      {
        return false;
      }

      // TxTriggerMode
      if (first.TxTriggerMode != second.TxTriggerMode)
      {
        return false;
      }

      // TxFirstPduTrigger
      if (first.TxFirstPduTrigger != second.TxFirstPduTrigger)
      {
        return false;
      }

      // TxSizeThreshold
      if (first.TxSizeThreshold != second.TxSizeThreshold)
      {
        return false;
      }

      // TxSendTimeout
      if (first.TxSendTimeout != second.TxSendTimeout)
      {
        return false;
      }

      // TxConfirmationTimeout
      if (first.TxConfirmationTimeout != second.TxConfirmationTimeout)
      {
        return false;
      }

      // QueueSize
      if (first.QueueSize != second.QueueSize)
      {
        return false;
      }

      // ContainerName
      if (first.ContainerName != second.ContainerName)
      {
        return false;
      }

      // Length
      if (first.Length != second.Length)
      {
        return false;
      }

      // RxAcceptContainedPDU
      if (first.RxAcceptContainedPDU != second.RxAcceptContainedPDU)
      {
        return false;
      }

      // Contained PDUs are only compared in a deep compare; a shallow compare of two containers
      // looks only at their own header, timing, size and name fields.
      if (deepCompare && !CompareLists(first.ContainedPDUs, second.ContainedPDUs, CompareBaseIContainedPDU2))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="IContainerPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IContainerPDU"/></param>
    /// <param name="second">second <see cref="IContainerPDU"/></param>
    /// <returns>true if <see cref="IContainerPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseIContainerPDU(IContainerPDU first, IContainerPDU second)
    {
      return this.CompareBaseIContainerPDU2(first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="IContainerPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IContainerPDU"/></param>
    /// <param name="second">second <see cref="IContainerPDU"/></param>
    /// <returns>true if <see cref="IContainerPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseIContainerPDU2( IContainerPDU first, IContainerPDU second, bool deepCompare)
    {
      return this.CompareIContainerPDU(first, second, deepCompare, true);
    }


    /// <summary>
    /// Compares two <see cref="IMappedPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IMappedPDU"/></param>
    /// <param name="second">second <see cref="IMappedPDU"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="IMappedPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareIMappedPDU(IMappedPDU first, IMappedPDU second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // Same cache rule: a shallow result is never stored or read.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      bool result = this.DoCompareIMappedPDU(first, second, deepCompare);

      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="IMappedPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IMappedPDU"/></param>
    /// <param name="second">second <see cref="IMappedPDU"/></param>
    /// <returns>true if <see cref="IMappedPDU"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareIMappedPDU(IMappedPDU first, IMappedPDU second, bool deepCompare)
    {
      // general API comparer (IFunctionBusObject)
      if (!CompareIFunctionBusObject(first, second, deepCompare, false))
      {
        return false;
      }



      // PDU
      if (!ComparePaths(first.PDU, second.PDU))
      {
        return false;
      }

      // CompareBaseIPDUFEP is not defined in this file; it is only reached in a deep compare and
      // after the paths of both PDUs already matched.
      if (deepCompare && !CompareBaseIPDUFEP(first.PDU, second.PDU))
      {
        return false;
      }

      // ContainerPDU
      if (!ComparePaths(first.ContainerPDU, second.ContainerPDU))
      {
        return false;
      }

      // In a deep compare the container is compared with the two-argument wrapper, which is always
      // deep and cached, whatever deepCompare the caller passed in.
      if (deepCompare && !CompareBaseIContainerPDU(first.ContainerPDU, second.ContainerPDU))
      {
        return false;
      }

      // Offset
      if (first.Offset != second.Offset)
      {
        return false;
      }

      // UpdateBitPosition
      if (first.UpdateBitPosition != second.UpdateBitPosition)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="IMappedPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IMappedPDU"/></param>
    /// <param name="second">second <see cref="IMappedPDU"/></param>
    /// <returns>true if <see cref="IMappedPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseIMappedPDU(IMappedPDU first, IMappedPDU second)
    {
      return this.CompareBaseIMappedPDU2(first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="IMappedPDU"/>.
    /// </summary>
    /// <param name="first">first <see cref="IMappedPDU"/></param>
    /// <param name="second">second <see cref="IMappedPDU"/></param>
    /// <returns>true if <see cref="IMappedPDU"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseIMappedPDU2(IMappedPDU first, IMappedPDU second, bool deepCompare)
    {
      return this.CompareIMappedPDU(first, second, deepCompare, true);
    }


    /// <summary>
    /// Compares two <see cref="ICANBitTiming"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANBitTiming"/></param>
    /// <param name="second">second <see cref="ICANBitTiming"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="ICANBitTiming"/> are seemingly identical, false otherwise </returns>
    public bool CompareICANBitTiming(ICANBitTiming first, ICANBitTiming second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // Same cache rule: a shallow bit timing result is never stored or read.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      bool result = this.DoCompareICANBitTiming(first, second, deepCompare);

      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="ICANBitTiming"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANBitTiming"/></param>
    /// <param name="second">second <see cref="ICANBitTiming"/></param>
    /// <returns>true if <see cref="ICANBitTiming"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareICANBitTiming(ICANBitTiming first, ICANBitTiming second, bool deepCompare)
    {
      // general API comparer (IFunctionBusObject)
      if (!CompareIFunctionBusObject(first, second, deepCompare, false))
      {
        return false;
      }


      // TSEG1
      if (first.TSEG1 != second.TSEG1)
      {
        return false;
      }

      // TSEG2
      if (first.TSEG2 != second.TSEG2)
      {
        return false;
      }

      // SJW
      if (first.SJW != second.SJW)
      {
        return false;
      }

      // QuarzFrequency
      if (first.QuarzFrequency != second.QuarzFrequency)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="ICANBitTiming"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANBitTiming"/></param>
    /// <param name="second">second <see cref="ICANBitTiming"/></param>
    /// <returns>true if <see cref="ICANBitTiming"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICANBitTiming(ICANBitTiming first, ICANBitTiming second)
    {
      return this.CompareBaseICANBitTiming2( first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="ICANBitTiming"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANBitTiming"/></param>
    /// <param name="second">second <see cref="ICANBitTiming"/></param>
    /// <returns>true if <see cref="ICANBitTiming"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICANBitTiming2(ICANBitTiming first, ICANBitTiming second, bool deepCompare)
    {
      return this.CompareICANBitTiming(first, second, deepCompare, true);
    }


    /// <summary>
    /// Compares two <see cref="ICANChannelBitTiming"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANChannelBitTiming"/></param>
    /// <param name="second">second <see cref="ICANChannelBitTiming"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="ICANChannelBitTiming"/> are seemingly identical, false otherwise </returns>
    public bool CompareICANChannelBitTiming(ICANChannelBitTiming first, ICANChannelBitTiming second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // Same cache rule as the other types: only deep compares with checkCache use the cache.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      bool result = this.DoCompareICANChannelBitTiming(first, second, deepCompare);

      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="ICANChannelBitTiming"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANChannelBitTiming"/></param>
    /// <param name="second">second <see cref="ICANChannelBitTiming"/></param>
    /// <returns>true if <see cref="ICANChannelBitTiming"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareICANChannelBitTiming(ICANChannelBitTiming first, ICANChannelBitTiming second, bool deepCompare)
    {
      // general API comparer (IFunctionBusObject)
      if (!CompareIFunctionBusObject(first, second, deepCompare, false))
      {
        return false;
      }



      // Namespace
      if (first.Namespace != second.Namespace)
      {
        return false;
      }

      // Both bit timing phases are compared with the two-argument wrapper, so they are always
      // compared deeply and cached even when this channel compare was shallow. Two null phases
      // count as equal; one null phase against a set one does not.
      if (!CompareBaseICANBitTiming(first.ArbitrationPhase, second.ArbitrationPhase))
      {
        return false;
      }

      // The data phase follows the same rule as the arbitration phase: a null on one side only
      // makes the channel timings differ.
      if (!CompareBaseICANBitTiming(first.DataPhase, second.DataPhase))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="ICANChannelBitTiming"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANChannelBitTiming"/></param>
    /// <param name="second">second <see cref="ICANChannelBitTiming"/></param>
    /// <returns>true if <see cref="ICANChannelBitTiming"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICANChannelBitTiming(ICANChannelBitTiming first, ICANChannelBitTiming second)
    {
      return this.CompareBaseICANChannelBitTiming2(first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="ICANChannelBitTiming"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANChannelBitTiming"/></param>
    /// <param name="second">second <see cref="ICANChannelBitTiming"/></param>
    /// <returns>true if <see cref="ICANChannelBitTiming"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICANChannelBitTiming2( ICANChannelBitTiming first, ICANChannelBitTiming second, bool deepCompare)
    {
      return this.CompareICANChannelBitTiming(first, second, deepCompare, true);
    }


    /// <summary>
    /// Compares two <see cref="IMappedPDUReference"/>.
    /// </summary>
    /// <param name="first">first <see cref="IMappedPDUReference"/></param>
    /// <param name="second">second <see cref="IMappedPDUReference"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="IMappedPDUReference"/> are seemingly identical, false otherwise </returns>
    public bool CompareIMappedPDUReference(IMappedPDUReference first, IMappedPDUReference second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // Same cache rule: only deep compares with checkCache use the cache.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      bool result = this.DoCompareIMappedPDUReference(first, second, deepCompare);

      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="IMappedPDUReference"/>.
    /// </summary>
    /// <param name="first">first <see cref="IMappedPDUReference"/></param>
    /// <param name="second">second <see cref="IMappedPDUReference"/></param>
    /// <returns>true if <see cref="IMappedPDUReference"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareIMappedPDUReference(IMappedPDUReference first, IMappedPDUReference second, bool deepCompare)
    {
      // general API comparer (IFunctionBusObject)
      if (!CompareIFunctionBusObject(first, second, deepCompare, false))
      {
        return false;
      }



      // MappedPDU
      if (!ComparePaths(first.MappedPDU, second.MappedPDU))
      {
        return false;
      }

      // The path check above already ran; this extra deep check also compares the referenced
      // mapped PDU itself, which in turn reaches its PDU and container.
      if (deepCompare && !CompareBaseIMappedPDU(first.MappedPDU, second.MappedPDU))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="IMappedPDUReference"/>.
    /// </summary>
    /// <param name="first">first <see cref="IMappedPDUReference"/></param>
    /// <param name="second">second <see cref="IMappedPDUReference"/></param>
    /// <returns>true if <see cref="IMappedPDUReference"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseIMappedPDUReference(IMappedPDUReference first, IMappedPDUReference second)
    {
      return this.CompareBaseIMappedPDUReference2(first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="IMappedPDUReference"/>.
    /// </summary>
    /// <param name="first">first <see cref="IMappedPDUReference"/></param>
    /// <param name="second">second <see cref="IMappedPDUReference"/></param>
    /// <returns>true if <see cref="IMappedPDUReference"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseIMappedPDUReference2(IMappedPDUReference first, IMappedPDUReference second, bool deepCompare)
    {
      return this.CompareIMappedPDUReference(first, second, deepCompare, true);
    }


    /// <summary>
    /// Compares two <see cref="ICANFrame"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANFrame"/></param>
    /// <param name="second">second <see cref="ICANFrame"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="ICANFrame"/> are seemingly identical, false otherwise </returns>
    public bool CompareICANFrame(ICANFrame first, ICANFrame second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // Same cache rule: only deep compares with checkCache use the cache.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      bool result = this.DoCompareICANFrame(first, second, deepCompare);

      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="ICANFrame"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANFrame"/></param>
    /// <param name="second">second <see cref="ICANFrame"/></param>
    /// <returns>true if <see cref="ICANFrame"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareICANFrame(ICANFrame first, ICANFrame second, bool deepCompare)
    {
      // general API comparer (IFunctionBusObject)
      if (!CompareIFunctionBusObject(first, second, deepCompare, false))
      {
        return false;
      }



      // ID
      if (first.ID != second.ID)
      {
        return false;
      }

      // Mapped PDU references are only checked in a deep compare, and this runs before FrameName,
      // Length, FDF and BRS, so a frame that differs in both its list and a plain field still
      // returns false, only later.
      if (deepCompare && !CompareLists(first.MappedPDUs, second.MappedPDUs, CompareBaseIMappedPDUReference2))
      {
        return false;
      }

      // FrameName
      if (first.FrameName != second.FrameName)
      {
        return false;
      }

      // Length
      if (first.Length != second.Length)
      {
        return false;
      }

      // FDF
      if (first.FDF != second.FDF)
      {
        return false;
      }

      // BRS
      if (first.BRS != second.BRS)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="ICANFrame"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANFrame"/></param>
    /// <param name="second">second <see cref="ICANFrame"/></param>
    /// <returns>true if <see cref="ICANFrame"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICANFrame(ICANFrame first, ICANFrame second)
    {
      return this.CompareBaseICANFrame2(first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="ICANFrame"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANFrame"/></param>
    /// <param name="second">second <see cref="ICANFrame"/></param>
    /// <returns>true if <see cref="ICANFrame"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICANFrame2(ICANFrame first, ICANFrame second, bool deepCompare)
    {
      return this.CompareICANFrame(first, second, deepCompare, true);
    }


    /// <summary>
    /// Compares two <see cref="ICommonCoreApi"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICommonCoreApi"/></param>
    /// <param name="second">second <see cref="ICommonCoreApi"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="ICommonCoreApi"/> are seemingly identical, false otherwise </returns>
    public bool CompareICommonCoreApi(ICommonCoreApi first, ICommonCoreApi second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // Same cache rule: only deep compares with checkCache use the cache.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      bool result = this.DoCompareICommonCoreApi(first, second, deepCompare);

      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="ICommonCoreApi"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICommonCoreApi"/></param>
    /// <param name="second">second <see cref="ICommonCoreApi"/></param>
    /// <returns>true if <see cref="ICommonCoreApi"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareICommonCoreApi(ICommonCoreApi first, ICommonCoreApi second, bool deepCompare)
    {
      // general API comparer (IFunctionBusObject)
      if (!CompareIFunctionBusObject(first, second, deepCompare, false))
      {
        return false;
      }



      // ID
      if (first.ID != second.ID)
      {
        return false;
      }

      // The three lists are compared in this order, and the first mismatch ends the compare, so
      // later lists are not visited.
      if (deepCompare && !this.CompareLists(first.ContainedPdus, second.ContainedPdus, this.CompareBaseIContainedPDU2))
      {
        return false;
      }

      if (deepCompare && !this.CompareLists(first.ContainerPdus, second.ContainerPdus, this.CompareBaseIContainerPDU2))
      {
        return false;
      }

      if (deepCompare && !this.CompareLists(first.MappedPDUs, second.MappedPDUs, this.CompareBaseIMappedPDU2))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="ICommonCoreApi"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICommonCoreApi"/></param>
    /// <param name="second">second <see cref="ICommonCoreApi"/></param>
    /// <returns>true if <see cref="ICommonCoreApi"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICommonCoreApi(ICommonCoreApi first, ICommonCoreApi second)
    {
      return this.CompareBaseICommonCoreApi2(first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="ICommonCoreApi"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICommonCoreApi"/></param>
    /// <param name="second">second <see cref="ICommonCoreApi"/></param>
    /// <returns>true if <see cref="ICommonCoreApi"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICommonCoreApi2(ICommonCoreApi first, ICommonCoreApi second, bool deepCompare)
    {
      return this.CompareICommonCoreApi(first, second, deepCompare, true);
    }


    /// <summary>
    /// Compares two <see cref="ICANBindingApi"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANBindingApi"/></param>
    /// <param name="second">second <see cref="ICANBindingApi"/></param>
    /// <param name="deepCompare">making a a deep compare</param>
    /// <param name="checkCache">True if values should be checked in cache, False if values should not be checked in cache. </param>
    /// <returns>true if <see cref="ICANBindingApi"/> are seemingly identical, false otherwise </returns>
    public bool CompareICANBindingApi(ICANBindingApi first, ICANBindingApi second, bool deepCompare, bool checkCache)
    {
      // check if both are null
      if (first == null)
      {
        return second == null;
      }
      else if (second == null)
      {
        return false;
      }

      // Same cache rule as the nested types; the top-level result is cached too, so a repeated
      // deep compare returns at once.
      if (deepCompare && checkCache)
      {
        bool cachedValue;
        // sanity check if value has already been compared earlier
        if (this.TryGetCachedValue(first, second, out cachedValue))
        {
          return cachedValue;
        }
      }

      bool result = this.DoCompareICANBindingApi(first, second, deepCompare);

      if (deepCompare && checkCache)
      {
        // save result for future use.
        this.AddCacheValue(first, second, result);
      }

      return result;
    }

    /// <summary>
    /// Compares two <see cref="ICANBindingApi"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANBindingApi"/></param>
    /// <param name="second">second <see cref="ICANBindingApi"/></param>
    /// <returns>true if <see cref="ICANBindingApi"/> are seemingly identical, false otherwise </returns>
    private bool DoCompareICANBindingApi(ICANBindingApi first, ICANBindingApi second, bool deepCompare)
    {
      // general API comparer (IProviderSpecificInfo)
      if (!CompareIProviderSpecificInfo(first, second, deepCompare, false))
      {
        // A binding is compared as provider-specific info rather than as a function bus object,
        // unlike every other type in this class.
        return false;
      }


      // CommonCore is only compared in a deep compare; a shallow compare of two bindings stops
      // after the provider-specific info check.
      if (deepCompare && !CompareBaseICommonCoreApi(first.CommonCore, second.CommonCore))
      {
        return false;
      }

      // Frame bindings are compared list-wise through the three-argument wrapper so each frame
      // pair also goes through the cache.
      if (deepCompare && !CompareLists(first.CANFrameBindings, second.CANFrameBindings, CompareBaseICANFrame2))
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// Compares two <see cref="ICANBindingApi"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANBindingApi"/></param>
    /// <param name="second">second <see cref="ICANBindingApi"/></param>
    /// <returns>true if <see cref="ICANBindingApi"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICANBindingApi(ICANBindingApi first, ICANBindingApi second)
    {
      return this.CompareBaseICANBindingApi2(first, second, true);
    }

    /// <summary>
    /// Compares two <see cref="ICANBindingApi"/>.
    /// </summary>
    /// <param name="first">first <see cref="ICANBindingApi"/></param>
    /// <param name="second">second <see cref="ICANBindingApi"/></param>
    /// <returns>true if <see cref="ICANBindingApi"/> are seemingly identical, false otherwise </returns>
    public bool CompareBaseICANBindingApi2(ICANBindingApi first, ICANBindingApi second, bool deepCompare)
    {
      // Entry point for a whole binding: always deep and cached, so CommonCore and every frame are
      // compared recursively and each compared pair is remembered for later calls.
      return this.CompareICANBindingApi(first, second, deepCompare, true);
    }
  }
}
