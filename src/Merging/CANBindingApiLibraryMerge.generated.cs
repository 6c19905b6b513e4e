/*
 * Three-way merges a tree of CAN binding model objects. Each Merge method takes the original,
 * incoming and local versions of one type, builds a fresh object from CANBindingTagModelFactory
 * and fills it property by property, folding every sub-result into one MergeResult. Scalars go
 * through MergeSimpleProperty; owned children go through MergeFBProperty or MergeSimpleLists,
 * which receive this class's Clone, comparer and Merge methods as delegates, so the merge recurses
 * from ICANBindingApi down to frames and PDUs. References to other objects are merged as path
 * strings. They become objects only when actions queued on mActions run, and the Clone and
 * CopyProperties methods use the same queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Merging;
using Vector.CANoe.FunctionBus.Persistency;
using Vector.CANoe.FunctionBus.Persistency.Helpers;


namespace Vector.CANoe.FunctionBus.CANBindingApi.Merging
{
    /// <summary>
    /// Extends BaseApiLibraryMerge with one Merge, MergePropertiesFor, Clone and CopyPropertiesFor
    /// method per binding type. The Merge methods are virtual, so a subclass can change how one
    /// type is merged without touching the others. The Clone and Copy methods are not virtual.
    /// </summary>
    public class CANBindingApiLibraryMerge : BaseApiLibraryMerge
    {
        /// <summary>
        /// Typed view of the base comparer. Its Compare...2 and Compare... methods are passed as
        /// element or property comparers to MergeSimpleLists and MergeFBProperty.
        /// </summary>
        protected CANBindingTagComparer mCANBindingTagComparer;

        /// <summary>
        /// The constructor is protected, so instances come from subclasses or from inside this
        /// class hierarchy. Every argument is handed unchanged to the base constructor.
        /// </summary>
        protected CANBindingApiLibraryMerge(List<Action> actions, List<Action> laterActions,
            Dictionary<DefinitionProvider, IMerger> providers, ComparerBase comparer, List<ConflictInfo> conflicts,
            List<IValidationIssue> validationIssues, MultiDictionary<string, object> objectsFromPath,
            Dictionary<object, string> pathFromObjects)
            : base(actions, laterActions, providers, comparer, conflicts, validationIssues, objectsFromPath, pathFromObjects)
        {
            // This is a direct cast, so it throws InvalidCastException when the comparer held in
            // mBaseComparer is not a CANBindingTagComparer. The merge methods below depend on that
            // type for their comparer delegates.
            mCANBindingTagComparer = (CANBindingTagComparer)mBaseComparer;
        }


        /// <summary>
        /// Merges one contained PDU and returns both the outcome and a new object. It never returns
        /// original, incoming or local themselves. MergeSimpleLists receives it as the per-element
        /// merge delegate, for ContainedPDUs in a container and for ContainedPdus in
        /// ICommonCoreApi.
        /// </summary>
        protected virtual Tuple<MergeResult, IContainedPDU> MergeIContainedPDU(
            string path,
            IFBModelObject parent,
            IContainedPDU original,
            IContainedPDU incoming,
            IContainedPDU local,
            IConflictHandler conflictHandler)
        {
            // The result starts at Unchanged and is only raised through UpdateOverallResult, so a
            // merge that reports no sub-changes stays Unchanged.
            var overallResult = MergeResult.Unchanged;
            // A fresh factory object is filled in, so none of the three inputs is modified while
            // merging.
            var merged = CANBindingTagModelFactory.CreateContainedPDU();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIContainedPDU(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Item1 is the combined result and Item2 is the new object, which the caller stores in
            // the merged parent.
            return new Tuple<MergeResult, IContainedPDU>(overallResult, merged);
        }
        
        /// <summary>
        /// Fills the already-created merged object from the three versions, starting with the
        /// members shared through IFunctionBusObject and then the IContainedPDU members in a fixed
        /// order. All three inputs must be non-null, because their properties are read directly and
        /// a null input would throw NullReferenceException.
        /// </summary>
        protected virtual MergeResult MergePropertiesForIContainedPDU(
            string path,
            IFBModelObject parent,
            IContainedPDU original,
            IContainedPDU incoming,
            IContainedPDU local,
            IContainedPDU merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            // The base-interface members are merged first. Their result is folded in like every
            // other property, so a change there alone makes the whole object count as changed.
            submergeResult = MergePropertiesForIFunctionBusObject(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.IContainedPDU
            {
                string mergedPDURef;
        
                // The PDU reference is merged as a path string, not as an object. With a path of
                // "P" the conflict path becomes "P.PDU", and merged is passed as the owning
                // object.
                submergeResult = MergePathReferences<IPDUFEP>(original.PDU, incoming.PDU, local.PDU, out mergedPDURef, path + ".PDU", merged, conflictHandler);
                
                // A null merged path means the merge produced no reference, so the property is
                // cleared at once and no action is queued.
                if (mergedPDURef == null)
                {
                    merged.PDU = null;
                }
                else
                {
                    // Resolution is deferred to mActions. The lambda captures mergedPDURef and
                    // merged, so the object found is whatever mObjectsFromPath maps that path to
                    // when the action runs. Until then this method leaves merged.PDU unset, and
                    // resolution problems go to mValidationIssues.
                    mActions.Add(() => {
                    
                        
                        merged.PDU = mObjectsFromPath.Resolve<IPDUFEP>(mergedPDURef, merged, "Property 'PDU'", mValidationIssues);
                        
                        return;
                    });
                }
            } 
            UpdateOverallResult(ref overallResult, submergeResult);
            
            
            
            {
                // C# cannot pass a property by ref, so the property is copied to a local, merged
                // through ref, and written back. The seed is the fresh factory object's current
                // value.
                var mergedTxPduTrigger = merged.TxPduTrigger;
                // The type argument must match the property's type, which is int here. If the
                // property type changes, this argument has to change with it.
                submergeResult = MergeSimpleProperty<int>(original.TxPduTrigger, incoming.TxPduTrigger, local.TxPduTrigger, ref mergedTxPduTrigger, merged, path + ".TxPduTrigger", conflictHandler);
                merged.TxPduTrigger = mergedTxPduTrigger;
            
            }
            
            // Every property's result is folded in right after its merge. Leaving out one of these
            // calls would hide that property's change from the returned result.
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedTxPduSendTimeout = merged.TxPduSendTimeout;
                submergeResult = MergeSimpleProperty<int>(original.TxPduSendTimeout, incoming.TxPduSendTimeout, local.TxPduSendTimeout, ref mergedTxPduSendTimeout, merged, path + ".TxPduSendTimeout", conflictHandler);
                merged.TxPduSendTimeout = mergedTxPduSendTimeout;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedLongHeader = merged.LongHeader;
                submergeResult = MergeSimpleProperty<int>(original.LongHeader, incoming.LongHeader, local.LongHeader, ref mergedLongHeader, merged, path + ".LongHeader", conflictHandler);
                merged.LongHeader = mergedLongHeader;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedShortHeader = merged.ShortHeader;
                submergeResult = MergeSimpleProperty<int>(original.ShortHeader, incoming.ShortHeader, local.ShortHeader, ref mergedShortHeader, merged, path + ".ShortHeader", conflictHandler);
                merged.ShortHeader = mergedShortHeader;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            
            return overallResult;
        }
        
        /// <summary>
        /// Makes a standalone copy of a contained PDU, or returns null for a null input.
        /// MergeSimpleLists uses it as the clone delegate, and CopyPropertiesForIContainerPDU and
        /// CopyPropertiesForICommonCoreApi use it to copy list items.
        /// </summary>
        protected IContainedPDU CloneIContainedPDU(IContainedPDU obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            IContainedPDU clone;
            
            // The copy always starts from a fresh factory object, so the clone shares no instance
            // with obj apart from what the Copy method assigns directly.
            clone = CANBindingTagModelFactory.CreateContainedPDU();
            CopyPropertiesForIContainedPDU(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// Copies the base-interface members and then the IContainedPDU members from source to
        /// dest. Value properties are assigned immediately, but the PDU reference is only queued
        /// for resolution by path.
        /// </summary>
        protected void CopyPropertiesForIContainedPDU(IContainedPDU source, IContainedPDU dest)
        {
            // The shared IFunctionBusObject members are copied before the type's own members,
            // matching the order used in the merge.
            CopyPropertiesForIFunctionBusObject(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.IContainedPDU
            {
                if (source.PDU == null)
                {
                    dest.PDU = null;
                }
                else
                {
                    // The path is read now, so later changes to source.PDU do not alter what the
                    // queued action looks up. The action does not copy the PDU object; it points
                    // dest at whatever that path maps to.
                    string elementPath = source.PDU.Path;
                    mActions.Add(() => {
        
                        // dest is passed as the context for the lookup and its validation message.
                        // It also receives the result.
                        dest.PDU = mObjectsFromPath.Resolve<IPDUFEP>(elementPath, dest, "Property 'PDU'", mValidationIssues);
                    });
                }
            }
            
        
            
            // The remaining members are plain values and are copied directly, in the same order
            // they are merged.
            dest.TxPduTrigger = source.TxPduTrigger;
        
        
            
            dest.TxPduSendTimeout = source.TxPduSendTimeout;
        
        
            
            dest.LongHeader = source.LongHeader;
        
        
            
            dest.ShortHeader = source.ShortHeader;
        
        
        }
        
        
        /// <summary>
        /// Merges one container PDU and returns the outcome together with a new object.
        /// MergeSimpleLists receives it as the element merge delegate for ContainerPdus in
        /// ICommonCoreApi.
        /// </summary>
        protected virtual Tuple<MergeResult, IContainerPDU> MergeIContainerPDU(
            string path,
            IFBModelObject parent,
            IContainerPDU original,
            IContainerPDU incoming,
            IContainerPDU local,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            var merged = CANBindingTagModelFactory.CreateContainerPDU();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIContainerPDU(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return new Tuple<MergeResult, IContainerPDU>(overallResult, merged);
        }
        
        /// <summary>
        /// Merges the base members and nine scalar members of a container PDU, then merges its
        /// owned list of contained PDUs. All three inputs must be non-null, because their
        /// properties are read directly.
        /// </summary>
        protected virtual MergeResult MergePropertiesForIContainerPDU(
            string path,
            IFBModelObject parent,
            IContainerPDU original,
            IContainerPDU incoming,
            IContainerPDU local,
            IContainerPDU merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIFunctionBusObject(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.IContainerPDU
            
            {
                // Each block seeds a local from the fresh merged object, merges it through ref
                // with a path ending in the property name, and writes it back. For example, a path
                // "C" gives "C.HeaderSize".
                var mergedHeaderSize = merged.HeaderSize;
                submergeResult = MergeSimpleProperty<int>(original.HeaderSize, incoming.HeaderSize, local.HeaderSize, ref mergedHeaderSize, merged, path + ".HeaderSize", conflictHandler);
                merged.HeaderSize = mergedHeaderSize;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedTxTriggerMode = merged.TxTriggerMode;
                submergeResult = MergeSimpleProperty<int>(original.TxTriggerMode, incoming.TxTriggerMode, local.TxTriggerMode, ref mergedTxTriggerMode, merged, path + ".TxTriggerMode", conflictHandler);
                merged.TxTriggerMode = mergedTxTriggerMode;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedTxFirstPduTrigger = merged.TxFirstPduTrigger;
                submergeResult = MergeSimpleProperty<int>(original.TxFirstPduTrigger, incoming.TxFirstPduTrigger, local.TxFirstPduTrigger, ref mergedTxFirstPduTrigger, merged, path + ".TxFirstPduTrigger", conflictHandler);
                merged.TxFirstPduTrigger = mergedTxFirstPduTrigger;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedTxSizeThreshold = merged.TxSizeThreshold;
                submergeResult = MergeSimpleProperty<int>(original.TxSizeThreshold, incoming.TxSizeThreshold, local.TxSizeThreshold, ref mergedTxSizeThreshold, merged, path + ".TxSizeThreshold", conflictHandler);
                merged.TxSizeThreshold = mergedTxSizeThreshold;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedTxSendTimeout = merged.TxSendTimeout;
                submergeResult = MergeSimpleProperty<int>(original.TxSendTimeout, incoming.TxSendTimeout, local.TxSendTimeout, ref mergedTxSendTimeout, merged, path + ".TxSendTimeout", conflictHandler);
                merged.TxSendTimeout = mergedTxSendTimeout;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedTxConfirmationTimeout = merged.TxConfirmationTimeout;
                submergeResult = MergeSimpleProperty<int>(original.TxConfirmationTimeout, incoming.TxConfirmationTimeout, local.TxConfirmationTimeout, ref mergedTxConfirmationTimeout, merged, path + ".TxConfirmationTimeout", conflictHandler);
                merged.TxConfirmationTimeout = mergedTxConfirmationTimeout;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedQueueSize = merged.QueueSize;
                submergeResult = MergeSimpleProperty<int>(original.QueueSize, incoming.QueueSize, local.QueueSize, ref mergedQueueSize, merged, path + ".QueueSize", conflictHandler);
                merged.QueueSize = mergedQueueSize;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedContainerName = merged.ContainerName;
                // ContainerName is the only string member merged here. The type argument is string
                // to match the property; the other members use int.
                submergeResult = MergeSimpleProperty<string>(original.ContainerName, incoming.ContainerName, local.ContainerName, ref mergedContainerName, merged, path + ".ContainerName", conflictHandler);
                merged.ContainerName = mergedContainerName;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedLength = merged.Length;
                submergeResult = MergeSimpleProperty<int>(original.Length, incoming.Length, local.Length, ref mergedLength, merged, path + ".Length", conflictHandler);
                merged.Length = mergedLength;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedRxAcceptContainedPDU = merged.RxAcceptContainedPDU;
                submergeResult = MergeSimpleProperty<int>(original.RxAcceptContainedPDU, incoming.RxAcceptContainedPDU, local.RxAcceptContainedPDU, ref mergedRxAcceptContainedPDU, merged, path + ".RxAcceptContainedPDU", conflictHandler);
                merged.RxAcceptContainedPDU = mergedRxAcceptContainedPDU;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            // The contained PDUs are owned children, so they are merged element by element rather
            // than by path. The "[{0}]" template is left for MergeSimpleLists to fill for each
            // element, and the method receives the list factory, clone, comparer and element merge
            // delegates, the last of which recurses into MergeIContainedPDU.
            submergeResult = MergeSimpleLists<IContainedPDU>(original.ContainedPDUs, incoming.ContainedPDUs, local.ContainedPDUs, merged.ContainedPDUs, merged, path + ".ContainedPDUs[{0}]", conflictHandler, CANBindingTagModelFactory.CreateContainedPDUList,
                CloneIContainedPDU, mCANBindingTagComparer.CompareBaseIContainedPDU2, MergeIContainedPDU);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return overallResult;
        }
        
        /// <summary>
        /// Returns null for null, or a fresh container PDU filled by
        /// CopyPropertiesForIContainerPDU. Any contained PDUs are cloned deeply, not shared.
        /// </summary>
        protected IContainerPDU CloneIContainerPDU(IContainerPDU obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            IContainerPDU clone;
            
            clone = CANBindingTagModelFactory.CreateContainerPDU();
            CopyPropertiesForIContainerPDU(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// Copies base members and scalars directly, then copies the ContainedPDUs list. Unlike a
        /// contained or mapped PDU, a container has no path reference, so this copy queues no
        /// actions of its own, although cloning its contained PDUs can queue them.
        /// </summary>
        protected void CopyPropertiesForIContainerPDU(IContainerPDU source, IContainerPDU dest)
        {
            CopyPropertiesForIFunctionBusObject(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.IContainerPDU
            
            dest.HeaderSize = source.HeaderSize;
        
        
            
            dest.TxTriggerMode = source.TxTriggerMode;
        
        
            
            dest.TxFirstPduTrigger = source.TxFirstPduTrigger;
        
        
            
            dest.TxSizeThreshold = source.TxSizeThreshold;
        
        
            
            dest.TxSendTimeout = source.TxSendTimeout;
        
        
            
            dest.TxConfirmationTimeout = source.TxConfirmationTimeout;
        
        
            
            dest.QueueSize = source.QueueSize;
        
        
            
            dest.ContainerName = source.ContainerName;
        
        
            
            dest.Length = source.Length;
        
        
            
            dest.RxAcceptContainedPDU = source.RxAcceptContainedPDU;
            // copy ContainedPDUs
            foreach (var item12 in source.ContainedPDUs)
            {
                // Each item is cloned and appended in source order, so dest ends up with its own
                // copies. Elements already in dest's list are kept, and a null item passes through
                // as null.
                dest.ContainedPDUs.AddElement(CloneIContainedPDU(item12));
            }
        }
        
        
        /// <summary>
        /// Merges one mapped PDU and returns the result with a new object. MergeSimpleLists
        /// receives it as the element merge delegate for MappedPDUs in ICommonCoreApi.
        /// </summary>
        protected virtual Tuple<MergeResult, IMappedPDU> MergeIMappedPDU(
            string path,
            IFBModelObject parent,
            IMappedPDU original,
            IMappedPDU incoming,
            IMappedPDU local,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            var merged = CANBindingTagModelFactory.CreateMappedPDU();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIMappedPDU(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return new Tuple<MergeResult, IMappedPDU>(overallResult, merged);
        }
        
        /// <summary>
        /// Merges base members, then two references (PDU and ContainerPDU), then Offset and
        /// UpdateBitPosition. Both references follow the path-then-deferred-action pattern of
        /// MergePropertiesForIContainedPDU. All three inputs must be non-null.
        /// </summary>
        protected virtual MergeResult MergePropertiesForIMappedPDU(
            string path,
            IFBModelObject parent,
            IMappedPDU original,
            IMappedPDU incoming,
            IMappedPDU local,
            IMappedPDU merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIFunctionBusObject(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.IMappedPDU
            {
                string mergedPDURef;
        
                // The PDU reference is merged as a path. Its outcome is folded in before the
                // ContainerPDU block overwrites submergeResult, so the order of these calls
                // matters.
                submergeResult = MergePathReferences<IPDUFEP>(original.PDU, incoming.PDU, local.PDU, out mergedPDURef, path + ".PDU", merged, conflictHandler);
                
                if (mergedPDURef == null)
                {
                    merged.PDU = null;
                }
                else
                {
                    mActions.Add(() => {
                    
                        
                        merged.PDU = mObjectsFromPath.Resolve<IPDUFEP>(mergedPDURef, merged, "Property 'PDU'", mValidationIssues);
                        
                        return;
                    });
                }
            } 
            UpdateOverallResult(ref overallResult, submergeResult);
            {
                string mergedContainerPDURef;
        
                // The ContainerPDU reference is merged separately from PDU. A conflict or change
                // in one does not affect the other, and each gets its own property path, such as
                // "M.ContainerPDU".
                submergeResult = MergePathReferences<IContainerPDU>(original.ContainerPDU, incoming.ContainerPDU, local.ContainerPDU, out mergedContainerPDURef, path + ".ContainerPDU", merged, conflictHandler);
                
                if (mergedContainerPDURef == null)
                {
                    merged.ContainerPDU = null;
                }
                else
                {
                    // This action resolves the path as an IContainerPDU. It is a separate entry in
                    // mActions from the PDU action, and each one writes only its own property on
                    // merged.
                    mActions.Add(() => {
                    
                        
                        merged.ContainerPDU = mObjectsFromPath.Resolve<IContainerPDU>(mergedContainerPDURef, merged, "Property 'ContainerPDU'", mValidationIssues);
                        
                        return;
                    });
                }
            } 
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                // Offset and UpdateBitPosition are merged as independent ints. The code does not
                // relate either one to the other or to the referenced container.
                var mergedOffset = merged.Offset;
                submergeResult = MergeSimpleProperty<int>(original.Offset, incoming.Offset, local.Offset, ref mergedOffset, merged, path + ".Offset", conflictHandler);
                merged.Offset = mergedOffset;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedUpdateBitPosition = merged.UpdateBitPosition;
                submergeResult = MergeSimpleProperty<int>(original.UpdateBitPosition, incoming.UpdateBitPosition, local.UpdateBitPosition, ref mergedUpdateBitPosition, merged, path + ".UpdateBitPosition", conflictHandler);
                merged.UpdateBitPosition = mergedUpdateBitPosition;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            
            return overallResult;
        }
        
        /// <summary>
        /// Returns null for null, or a fresh mapped PDU filled by CopyPropertiesForIMappedPDU. The
        /// PDU and ContainerPDU references are queued for resolution by path rather than copied.
        /// </summary>
        protected IMappedPDU CloneIMappedPDU(IMappedPDU obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            IMappedPDU clone;
            
            clone = CANBindingTagModelFactory.CreateMappedPDU();
            CopyPropertiesForIMappedPDU(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// Copies base members, queues up to two reference resolutions, and then copies the two int
        /// members. A null reference is cleared on dest at once instead of being queued.
        /// </summary>
        protected void CopyPropertiesForIMappedPDU(IMappedPDU source, IMappedPDU dest)
        {
            CopyPropertiesForIFunctionBusObject(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.IMappedPDU
            {
                if (source.PDU == null)
                {
                    dest.PDU = null;
                }
                else
                {
                    string elementPath = source.PDU.Path;
                    mActions.Add(() => {
        
                        dest.PDU = mObjectsFromPath.Resolve<IPDUFEP>(elementPath, dest, "Property 'PDU'", mValidationIssues);
                    });
                }
            }
            {
                if (source.ContainerPDU == null)
                {
                    dest.ContainerPDU = null;
                }
                else
                {
                    // The path is captured when the copy is made, and the action later resolves it
                    // as an IContainerPDU with dest as the owner. If a cloned container sits at
                    // that same path in mObjectsFromPath when the action runs, the reference
                    // points to it; otherwise it points to whatever the path maps to.
                    string elementPath = source.ContainerPDU.Path;
                    mActions.Add(() => {
        
                        dest.ContainerPDU = mObjectsFromPath.Resolve<IContainerPDU>(elementPath, dest, "Property 'ContainerPDU'", mValidationIssues);
                    });
                }
            }
            
        
            
            dest.Offset = source.Offset;
        
        
            
            dest.UpdateBitPosition = source.UpdateBitPosition;
        
        
        }
        
        
        /// <summary>
        /// Merges one bit-timing object and returns the result with a new object. MergeFBProperty
        /// receives it for both ArbitrationPhase and DataPhase of a channel bit timing.
        /// </summary>
        protected virtual Tuple<MergeResult, ICANBitTiming> MergeICANBitTiming(
            string path,
            IFBModelObject parent,
            ICANBitTiming original,
            ICANBitTiming incoming,
            ICANBitTiming local,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            var merged = CANBindingTagModelFactory.CreateCANBitTiming();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForICANBitTiming(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return new Tuple<MergeResult, ICANBitTiming>(overallResult, merged);
        }
        
        /// <summary>
        /// Merges the base members and then four int members, TSEG1, TSEG2, SJW and QuarzFrequency,
        /// each independently. The code performs no cross-check between these values. All three
        /// inputs must be non-null.
        /// </summary>
        protected virtual MergeResult MergePropertiesForICANBitTiming(
            string path,
            IFBModelObject parent,
            ICANBitTiming original,
            ICANBitTiming incoming,
            ICANBitTiming local,
            ICANBitTiming merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIFunctionBusObject(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.ICANBitTiming
            
            {
                // Each member has its own conflict path; for example, a path "B" gives "B.TSEG1".
                // Changes to different members are merged separately, and a conflict is only
                // possible per member.
                var mergedTSEG1 = merged.TSEG1;
                submergeResult = MergeSimpleProperty<int>(original.TSEG1, incoming.TSEG1, local.TSEG1, ref mergedTSEG1, merged, path + ".TSEG1", conflictHandler);
                merged.TSEG1 = mergedTSEG1;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedTSEG2 = merged.TSEG2;
                submergeResult = MergeSimpleProperty<int>(original.TSEG2, incoming.TSEG2, local.TSEG2, ref mergedTSEG2, merged, path + ".TSEG2", conflictHandler);
                merged.TSEG2 = mergedTSEG2;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedSJW = merged.SJW;
                submergeResult = MergeSimpleProperty<int>(original.SJW, incoming.SJW, local.SJW, ref mergedSJW, merged, path + ".SJW", conflictHandler);
                merged.SJW = mergedSJW;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                // This property name is used as it stands in both the path string and the property
                // access; the two must stay the same for conflict paths to match the property.
                var mergedQuarzFrequency = merged.QuarzFrequency;
                submergeResult = MergeSimpleProperty<int>(original.QuarzFrequency, incoming.QuarzFrequency, local.QuarzFrequency, ref mergedQuarzFrequency, merged, path + ".QuarzFrequency", conflictHandler);
                merged.QuarzFrequency = mergedQuarzFrequency;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            
            return overallResult;
        }
        
        /// <summary>
        /// Returns null for null, or a fresh bit-timing object with all four values and the base
        /// members copied. This class queues no deferred actions for a bit-timing object.
        /// </summary>
        protected ICANBitTiming CloneICANBitTiming(ICANBitTiming obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            ICANBitTiming clone;
            
            clone = CANBindingTagModelFactory.CreateCANBitTiming();
            CopyPropertiesForICANBitTiming(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// All members are value copies, so the clone shares nothing with source except what
        /// CopyPropertiesForIFunctionBusObject assigns.
        /// </summary>
        protected void CopyPropertiesForICANBitTiming(ICANBitTiming source, ICANBitTiming dest)
        {
            CopyPropertiesForIFunctionBusObject(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.ICANBitTiming
            
            dest.TSEG1 = source.TSEG1;
        
        
            
            dest.TSEG2 = source.TSEG2;
        
        
            
            dest.SJW = source.SJW;
        
        
            
            dest.QuarzFrequency = source.QuarzFrequency;
        
        
        }
        
        
        /// <summary>
        /// Merges one channel bit timing and returns the result with a new object. Its two phases
        /// are merged as owned sub-objects through MergeICANBitTiming.
        /// </summary>
        protected virtual Tuple<MergeResult, ICANChannelBitTiming> MergeICANChannelBitTiming(
            string path,
            IFBModelObject parent,
            ICANChannelBitTiming original,
            ICANChannelBitTiming incoming,
            ICANChannelBitTiming local,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            var merged = CANBindingTagModelFactory.CreateCANChannelBitTiming();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForICANChannelBitTiming(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return new Tuple<MergeResult, ICANChannelBitTiming>(overallResult, merged);
        }
        
        /// <summary>
        /// Merges base members, the Namespace string, and two owned bit-timing sub-objects. Each
        /// sub-object goes through MergeFBProperty with the clone, comparer and merge delegates for
        /// ICANBitTiming.
        /// </summary>
        protected virtual MergeResult MergePropertiesForICANChannelBitTiming(
            string path,
            IFBModelObject parent,
            ICANChannelBitTiming original,
            ICANChannelBitTiming incoming,
            ICANChannelBitTiming local,
            ICANChannelBitTiming merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIFunctionBusObject(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming
            
            {
                // Namespace is merged as a plain string value, not as a reference to anything in
                // mObjectsFromPath.
                var mergedNamespace = merged.Namespace;
                submergeResult = MergeSimpleProperty<string>(original.Namespace, incoming.Namespace, local.Namespace, ref mergedNamespace, merged, path + ".Namespace", conflictHandler);
                merged.Namespace = mergedNamespace;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedArbitrationPhase = merged.ArbitrationPhase;
                // ArbitrationPhase is an owned child, not a path reference. MergeFBProperty is
                // given CloneICANBitTiming, CompareBaseICANBitTiming and MergeICANBitTiming, so
                // merging the child can recurse into MergePropertiesForICANBitTiming under
                // "path.ArbitrationPhase".
                submergeResult = MergeFBProperty<ICANBitTiming>(original.ArbitrationPhase, incoming.ArbitrationPhase, local.ArbitrationPhase, ref mergedArbitrationPhase, merged, path + ".ArbitrationPhase", conflictHandler, CloneICANBitTiming, 
                    mCANBindingTagComparer.CompareBaseICANBitTiming, MergeICANBitTiming);
                merged.ArbitrationPhase = mergedArbitrationPhase;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedDataPhase = merged.DataPhase;
                // DataPhase uses the same three delegates as ArbitrationPhase but is merged on its
                // own, so a change in one phase does not mark the other as changed.
                submergeResult = MergeFBProperty<ICANBitTiming>(original.DataPhase, incoming.DataPhase, local.DataPhase, ref mergedDataPhase, merged, path + ".DataPhase", conflictHandler, CloneICANBitTiming, 
                    mCANBindingTagComparer.CompareBaseICANBitTiming, MergeICANBitTiming);
                merged.DataPhase = mergedDataPhase;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            
            return overallResult;
        }
        
        /// <summary>
        /// Returns null for null, or a fresh channel bit timing with both phases cloned deeply.
        /// </summary>
        protected ICANChannelBitTiming CloneICANChannelBitTiming(ICANChannelBitTiming obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            ICANChannelBitTiming clone;
            
            clone = CANBindingTagModelFactory.CreateCANChannelBitTiming();
            CopyPropertiesForICANChannelBitTiming(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// Copies the base members and Namespace, then gives dest its own clones of both phases. A
        /// null phase on source becomes null on dest, because CloneICANBitTiming returns null for
        /// null.
        /// </summary>
        protected void CopyPropertiesForICANChannelBitTiming(ICANChannelBitTiming source, ICANChannelBitTiming dest)
        {
            CopyPropertiesForIFunctionBusObject(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming
            
            dest.Namespace = source.Namespace;
        
        
            
            // The clone is assigned, not the source instance, so editing dest.ArbitrationPhase
            // later does not change the source object.
            dest.ArbitrationPhase = CloneICANBitTiming(source.ArbitrationPhase);
        
        
            
            dest.DataPhase = CloneICANBitTiming(source.DataPhase);
        
        
        }
        
        
        /// <summary>
        /// Merges one mapped-PDU reference entry and returns the result with a new object.
        /// MergeSimpleLists receives it as the element merge delegate for a frame's MappedPDUs.
        /// </summary>
        protected virtual Tuple<MergeResult, IMappedPDUReference> MergeIMappedPDUReference(
            string path,
            IFBModelObject parent,
            IMappedPDUReference original,
            IMappedPDUReference incoming,
            IMappedPDUReference local,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            var merged = CANBindingTagModelFactory.CreateMappedPDUReference();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIMappedPDUReference(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return new Tuple<MergeResult, IMappedPDUReference>(overallResult, merged);
        }
        
        /// <summary>
        /// An IMappedPDUReference only holds a pointer to a mapped PDU. Apart from the base
        /// members, its only merged member is that path reference, so its merge never recurses into
        /// the mapped PDU itself.
        /// </summary>
        protected virtual MergeResult MergePropertiesForIMappedPDUReference(
            string path,
            IFBModelObject parent,
            IMappedPDUReference original,
            IMappedPDUReference incoming,
            IMappedPDUReference local,
            IMappedPDUReference merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIFunctionBusObject(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.IMappedPDUReference
            {
                string mergedMappedPDURef;
        
                // The MappedPDU reference is merged as a path string typed as IMappedPDU. The
                // mapped PDU object itself is merged where it is owned, in
                // ICommonCoreApi.MappedPDUs.
                submergeResult = MergePathReferences<IMappedPDU>(original.MappedPDU, incoming.MappedPDU, local.MappedPDU, out mergedMappedPDURef, path + ".MappedPDU", merged, conflictHandler);
                
                if (mergedMappedPDURef == null)
                {
                    merged.MappedPDU = null;
                }
                else
                {
                    // The path is resolved later as an IMappedPDU with merged as the owner. The
                    // action writes merged.MappedPDU to whatever object the path maps to when it
                    // runs.
                    mActions.Add(() => {
                    
                        
                        merged.MappedPDU = mObjectsFromPath.Resolve<IMappedPDU>(mergedMappedPDURef, merged, "Property 'MappedPDU'", mValidationIssues);
                        
                        return;
                    });
                }
            } 
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return overallResult;
        }
        
        /// <summary>
        /// Returns null for null, or a fresh reference entry whose MappedPDU is queued for
        /// resolution by path.
        /// </summary>
        protected IMappedPDUReference CloneIMappedPDUReference(IMappedPDUReference obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            IMappedPDUReference clone;
            
            clone = CANBindingTagModelFactory.CreateMappedPDUReference();
            CopyPropertiesForIMappedPDUReference(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// Copies the base members and queues resolution of the MappedPDU path. A null MappedPDU is
        /// cleared on dest at once.
        /// </summary>
        protected void CopyPropertiesForIMappedPDUReference(IMappedPDUReference source, IMappedPDUReference dest)
        {
            CopyPropertiesForIFunctionBusObject(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.IMappedPDUReference
            {
                if (source.MappedPDU == null)
                {
                    dest.MappedPDU = null;
                }
                else
                {
                    // The path is taken from the current MappedPDU object at copy time. The queued
                    // action resolves that string, not the object it came from.
                    string elementPath = source.MappedPDU.Path;
                    mActions.Add(() => {
        
                        dest.MappedPDU = mObjectsFromPath.Resolve<IMappedPDU>(elementPath, dest, "Property 'MappedPDU'", mValidationIssues);
                    });
                }
            }
            
        
        }
        
        
        /// <summary>
        /// Merges one CAN frame and returns the result with a new object. MergeSimpleLists receives
        /// it as the element merge delegate for CANFrameBindings in ICANBindingApi.
        /// </summary>
        protected virtual Tuple<MergeResult, ICANFrame> MergeICANFrame(
            string path,
            IFBModelObject parent,
            ICANFrame original,
            ICANFrame incoming,
            ICANFrame local,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            var merged = CANBindingTagModelFactory.CreateCANFrame();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForICANFrame(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return new Tuple<MergeResult, ICANFrame>(overallResult, merged);
        }
        
        /// <summary>
        /// Merges base members, then ID, the MappedPDUs list, FrameName, Length, FDF and BRS, in
        /// that order. MappedPDUs holds reference entries, so the mapped PDUs themselves are not
        /// merged here. All three inputs must be non-null.
        /// </summary>
        protected virtual MergeResult MergePropertiesForICANFrame(
            string path,
            IFBModelObject parent,
            ICANFrame original,
            ICANFrame incoming,
            ICANFrame local,
            ICANFrame merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIFunctionBusObject(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.ICANFrame
            
            {
                var mergedID = merged.ID;
                // ID is merged as uint, so the type argument differs from the int members below
                // and must match the property's type.
                submergeResult = MergeSimpleProperty<uint>(original.ID, incoming.ID, local.ID, ref mergedID, merged, path + ".ID", conflictHandler);
                merged.ID = mergedID;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            // Each list element is an IMappedPDUReference merged by MergeIMappedPDUReference under
            // "path.MappedPDUs[{0}]". Element matching relies on CompareBaseIMappedPDUReference2
            // being passed in.
            submergeResult = MergeSimpleLists<IMappedPDUReference>(original.MappedPDUs, incoming.MappedPDUs, local.MappedPDUs, merged.MappedPDUs, merged, path + ".MappedPDUs[{0}]", conflictHandler, CANBindingTagModelFactory.CreateMappedPDUReferenceList,
                CloneIMappedPDUReference, mCANBindingTagComparer.CompareBaseIMappedPDUReference2, MergeIMappedPDUReference);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedFrameName = merged.FrameName;
                // FrameName is a string value merged independently of ID; the code does not tie
                // the two together.
                submergeResult = MergeSimpleProperty<string>(original.FrameName, incoming.FrameName, local.FrameName, ref mergedFrameName, merged, path + ".FrameName", conflictHandler);
                merged.FrameName = mergedFrameName;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedLength = merged.Length;
                submergeResult = MergeSimpleProperty<int>(original.Length, incoming.Length, local.Length, ref mergedLength, merged, path + ".Length", conflictHandler);
                merged.Length = mergedLength;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedFDF = merged.FDF;
                submergeResult = MergeSimpleProperty<int>(original.FDF, incoming.FDF, local.FDF, ref mergedFDF, merged, path + ".FDF", conflictHandler);
                merged.FDF = mergedFDF;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            {
                var mergedBRS = merged.BRS;
                submergeResult = MergeSimpleProperty<int>(original.BRS, incoming.BRS, local.BRS, ref mergedBRS, merged, path + ".BRS", conflictHandler);
                merged.BRS = mergedBRS;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            
            return overallResult;
        }
        
        /// <summary>
        /// Returns null for null, or a fresh frame with its scalar members copied and its
        /// MappedPDUs entries cloned. Each cloned entry queues its own reference resolution.
        /// </summary>
        protected ICANFrame CloneICANFrame(ICANFrame obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            ICANFrame clone;
            
            clone = CANBindingTagModelFactory.CreateCANFrame();
            CopyPropertiesForICANFrame(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// Copies the base members and ID, appends a clone of every mapped-PDU reference entry in
        /// source order, then copies the remaining scalar members.
        /// </summary>
        protected void CopyPropertiesForICANFrame(ICANFrame source, ICANFrame dest)
        {
            CopyPropertiesForIFunctionBusObject(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.ICANFrame
            
            dest.ID = source.ID;
            // copy MappedPDUs
            foreach (var item17 in source.MappedPDUs)
            {
                // Cloning each entry queues one action per non-null MappedPDU. Copying a frame
                // with three entries that all hold references therefore adds three actions to
                // mActions.
                dest.MappedPDUs.AddElement(CloneIMappedPDUReference(item17));
            }
            
        
            
            dest.FrameName = source.FrameName;
        
        
            
            dest.Length = source.Length;
        
        
            
            dest.FDF = source.FDF;
        
        
            
            dest.BRS = source.BRS;
        
        
        }
        
        
        /// <summary>
        /// Merges the ICommonCoreApi node and returns the result with a new object. MergeFBProperty
        /// receives it for ICANBindingApi.CommonCore.
        /// </summary>
        protected virtual Tuple<MergeResult, ICommonCoreApi> MergeICommonCoreApi(
            string path,
            IFBModelObject parent,
            ICommonCoreApi original,
            ICommonCoreApi incoming,
            ICommonCoreApi local,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            var merged = CANBindingTagModelFactory.CreateCommonCoreApi();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForICommonCoreApi(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return new Tuple<MergeResult, ICommonCoreApi>(overallResult, merged);
        }
        
        /// <summary>
        /// Merges base members and ID, then three owned PDU lists in order: contained, container,
        /// and mapped. Each list recurses into the matching Merge method, so every PDU object owned
        /// through CommonCore is merged from here down. All three inputs must be non-null.
        /// </summary>
        protected virtual MergeResult MergePropertiesForICommonCoreApi(
            string path,
            IFBModelObject parent,
            ICommonCoreApi original,
            ICommonCoreApi incoming,
            ICommonCoreApi local,
            ICommonCoreApi merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForIFunctionBusObject(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.ICommonCoreApi
            
            {
                var mergedID = merged.ID;
                // ID is a uint here as well. It is merged independently of the frame IDs in
                // CANFrameBindings.
                submergeResult = MergeSimpleProperty<uint>(original.ID, incoming.ID, local.ID, ref mergedID, merged, path + ".ID", conflictHandler);
                merged.ID = mergedID;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            // The contained PDUs listed directly under CommonCore are merged with the same
            // delegates as those inside a container, but as a separate list with its own path
            // template.
            submergeResult = MergeSimpleLists<IContainedPDU>(original.ContainedPdus, incoming.ContainedPdus, local.ContainedPdus, merged.ContainedPdus, merged, path + ".ContainedPdus[{0}]", conflictHandler, CANBindingTagModelFactory.CreateContainedPDUList,
                CloneIContainedPDU, mCANBindingTagComparer.CompareBaseIContainedPDU2, MergeIContainedPDU);
            UpdateOverallResult(ref overallResult, submergeResult);
            // The container PDUs are merged under "path.ContainerPdus[{0}]". Each element merge
            // runs MergePropertiesForIContainerPDU, which in turn merges that container's own
            // ContainedPDUs list.
            submergeResult = MergeSimpleLists<IContainerPDU>(original.ContainerPdus, incoming.ContainerPdus, local.ContainerPdus, merged.ContainerPdus, merged, path + ".ContainerPdus[{0}]", conflictHandler, CANBindingTagModelFactory.CreateContainerPDUList,
                CloneIContainerPDU, mCANBindingTagComparer.CompareBaseIContainerPDU2, MergeIContainerPDU);
            UpdateOverallResult(ref overallResult, submergeResult);
            // The mapped PDUs are merged here as owned objects. Their PDU and ContainerPDU
            // references are only queued for resolution, which happens when mActions runs.
            submergeResult = MergeSimpleLists<IMappedPDU>(original.MappedPDUs, incoming.MappedPDUs, local.MappedPDUs, merged.MappedPDUs, merged, path + ".MappedPDUs[{0}]", conflictHandler, CANBindingTagModelFactory.CreateMappedPDUList,
                CloneIMappedPDU, mCANBindingTagComparer.CompareBaseIMappedPDU2, MergeIMappedPDU);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return overallResult;
        }
        
        /// <summary>
        /// Returns null for null, or a fresh ICommonCoreApi with ID copied and all three PDU lists
        /// cloned deeply.
        /// </summary>
        protected ICommonCoreApi CloneICommonCoreApi(ICommonCoreApi obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            ICommonCoreApi clone;
            
            clone = CANBindingTagModelFactory.CreateCommonCoreApi();
            CopyPropertiesForICommonCoreApi(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// Copies the base members and ID, then clones every item of the three lists into dest in
        /// source order. Cloning a mapped PDU queues its reference resolutions on mActions.
        /// </summary>
        protected void CopyPropertiesForICommonCoreApi(ICommonCoreApi source, ICommonCoreApi dest)
        {
            CopyPropertiesForIFunctionBusObject(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.ICommonCoreApi
            
            dest.ID = source.ID;
            // copy ContainedPdus
            foreach (var item21 in source.ContainedPdus)
            {
                // Contained PDUs directly under CommonCore are cloned independently of those
                // inside containers, even when a container lists an equal item.
                dest.ContainedPdus.AddElement(CloneIContainedPDU(item21));
            }
            // copy ContainerPdus
            foreach (var item22 in source.ContainerPdus)
            {
                dest.ContainerPdus.AddElement(CloneIContainerPDU(item22));
            }
            // copy MappedPDUs
            foreach (var item23 in source.MappedPDUs)
            {
                dest.MappedPDUs.AddElement(CloneIMappedPDU(item23));
            }
        }
        
        
        /// <summary>
        /// Merges the root ICANBindingApi object and returns the result with a new object. Calling
        /// it starts the recursive merge of CommonCore and every frame binding, and the queued
        /// reference actions must run afterwards.
        /// </summary>
        protected virtual Tuple<MergeResult, ICANBindingApi> MergeICANBindingApi(
            string path,
            IFBModelObject parent,
            ICANBindingApi original,
            ICANBindingApi incoming,
            ICANBindingApi local,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            var merged = CANBindingTagModelFactory.CreateCANBindingApi();
            MergeResult submergeResult;
            
            submergeResult = MergePropertiesForICANBindingApi(path, parent, original, incoming, local, merged, conflictHandler);
            
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return new Tuple<MergeResult, ICANBindingApi>(overallResult, merged);
        }
        
        /// <summary>
        /// Merges the members shared through IProviderSpecificInfo, then CommonCore as one owned
        /// child, then the CANFrameBindings list. All three inputs must be non-null.
        /// </summary>
        protected virtual MergeResult MergePropertiesForICANBindingApi(
            string path,
            IFBModelObject parent,
            ICANBindingApi original,
            ICANBindingApi incoming,
            ICANBindingApi local,
            ICANBindingApi merged,
            IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            MergeResult submergeResult;
            
            // The root's shared members come from IProviderSpecificInfo, not IFunctionBusObject,
            // so this call differs from every other MergePropertiesFor method here.
            submergeResult = MergePropertiesForIProviderSpecificInfo(path, parent, original, incoming, local, merged, conflictHandler);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            // Merge the properties from Vector.CANoe.FunctionBus.Editing.ICANBindingApi
            
            {
                var mergedCommonCore = merged.CommonCore;
                // CommonCore is an owned sub-object merged through MergeFBProperty with its clone,
                // comparer and merge delegates. For a path "R", the conflict path is
                // "R.CommonCore".
                submergeResult = MergeFBProperty<ICommonCoreApi>(original.CommonCore, incoming.CommonCore, local.CommonCore, ref mergedCommonCore, merged, path + ".CommonCore", conflictHandler, CloneICommonCoreApi, 
                    mCANBindingTagComparer.CompareBaseICommonCoreApi, MergeICommonCoreApi);
                merged.CommonCore = mergedCommonCore;
            
            }
            
            UpdateOverallResult(ref overallResult, submergeResult);
            // The frame bindings are merged as a list of owned ICANFrame objects. Each element
            // merge goes through MergeICANFrame, which merges its mapped-PDU reference entries.
            submergeResult = MergeSimpleLists<ICANFrame>(original.CANFrameBindings, incoming.CANFrameBindings, local.CANFrameBindings, merged.CANFrameBindings, merged, path + ".CANFrameBindings[{0}]", conflictHandler, CANBindingTagModelFactory.CreateCANFrameList,
                CloneICANFrame, mCANBindingTagComparer.CompareBaseICANFrame2, MergeICANFrame);
            UpdateOverallResult(ref overallResult, submergeResult);
            
            return overallResult;
        }
        
        /// <summary>
        /// Returns null for null, or a fresh root object with CommonCore and every frame cloned
        /// deeply. References inside the tree are queued on mActions instead of being set now.
        /// </summary>
        protected ICANBindingApi CloneICANBindingApi(ICANBindingApi obj)
        {
            if (obj == null)
            {
                return null;
            }
            
            ICANBindingApi clone;
            
            clone = CANBindingTagModelFactory.CreateCANBindingApi();
            CopyPropertiesForICANBindingApi(obj, clone);
            return clone;
        }
        
        /// <summary>
        /// Copies the IProviderSpecificInfo members, then clones CommonCore and appends a clone of
        /// every frame binding in source order.
        /// </summary>
        protected void CopyPropertiesForICANBindingApi(ICANBindingApi source, ICANBindingApi dest)
        {
            // The base copy here is CopyPropertiesForIProviderSpecificInfo, matching the merge's
            // use of MergePropertiesForIProviderSpecificInfo for the root type.
            CopyPropertiesForIProviderSpecificInfo(source, dest);
            // Copy the properties from Vector.CANoe.FunctionBus.Editing.ICANBindingApi
            
            dest.CommonCore = CloneICommonCoreApi(source.CommonCore);
        
        
            // copy CANFrameBindings
            foreach (var item25 in source.CANFrameBindings)
            {
                // Each frame is cloned with its mapped-PDU reference entries, so the frames in
                // dest are new objects. Their references only point at real objects after the
                // queued actions run.
                dest.CANFrameBindings.AddElement(CloneICANFrame(item25));
            }
        }
        
        
    }
}
