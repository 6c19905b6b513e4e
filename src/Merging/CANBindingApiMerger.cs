/*
 * Compares, clones and three-way merges CAN binding model objects by picking a type-specific
 * routine from each object's runtime type. The constructor hands the shared action lists, conflict
 * and validation-issue lists and the two path maps to the base class, and builds a
 * CANBindingTagComparer over the same provider-merger dictionary. Comparing goes to that comparer;
 * cloning and merging go to inherited per-type methods. All three public methods test the same
 * nine interfaces in the same order, so the first interface an object matches decides its
 * handling.
 */
using System;
using System.Collections.Generic;
using Vector.CANoe.FunctionBus.Persistency;
using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Persistency.Helpers;
namespace Vector.CANoe.FunctionBus.CANBindingApi.Merging
{
	/// <summary>
	/// Meets IMerger through its base class plus the explicit SetTargetPart forward at the bottom;
	/// it adds only the runtime-type routing over the typed routines.
	/// </summary>
	internal class CANBindingApiMerger : CANBindingApiLibraryMerge, Vector.CANoe.FunctionBus.Persistency.IMerger
	{
		/// <summary>
		/// The base constructor takes the arguments in a different order (actions, laterActions,
		/// then providerMergers), so keep that order when changing either signature. The comparer
		/// is built from the same providerMergers instance, so it sees any entries added to the
		/// dictionary later.
		/// </summary>
		public CANBindingApiMerger(System.Collections.Generic.Dictionary<Vector.CANoe.FunctionBus.Editing.DefinitionProvider, Vector.CANoe.FunctionBus.Persistency.IMerger> providerMergers, System.Collections.Generic.List<System.Action> actions, System.Collections.Generic.List<System.Action> laterActions, System.Collections.Generic.List<ConflictInfo> conflicts, System.Collections.Generic.List<IValidationIssue> validationIssues, Vector.CANoe.FunctionBus.Persistency.Helpers.MultiDictionary<string, object> objectsFromPath, System.Collections.Generic.Dictionary<object, string> pathFromObjects)
			: base(actions, laterActions, providerMergers, new CANBindingTagComparer(providerMergers), conflicts, validationIssues, objectsFromPath, pathFromObjects)
		{
		}
		/// <summary>
		/// Returns true when both are null, false when only one is null or the concrete runtime
		/// types differ, and otherwise the result of the matching comparer method. An object of a
		/// type not listed below yields false.
		/// </summary>
		public bool CompareAdditionalInfoObjects(IFBModelObject first, IFBModelObject second, bool deepCompare)
		{
			if ((first == null))
			{
				return (second == null);
			}
			if ((second == null))
			{
				return false;
			}
			// The check uses exact runtime types, not the interfaces below. Two different classes
			// that both implement IMappedPDU compare unequal here, and the typed comparer methods
			// only ever receive two objects of the same class.
			if ((first.GetType() != second.GetType()))
			{
				return false;
			}
			// The order of these tests matters: an object that implements several of these
			// interfaces is compared only by the first one it matches. The clone and merge methods
			// use the same order, so a type is handled the same way by all three.
			if ((first is Vector.CANoe.FunctionBus.Editing.IContainedPDU))
			{
				// deepCompare is passed through unchanged, and every call here passes true as the
				// last argument.
				return mCANBindingTagComparer.CompareIContainedPDU(((Vector.CANoe.FunctionBus.Editing.IContainedPDU)(first)), ((Vector.CANoe.FunctionBus.Editing.IContainedPDU)(second)), deepCompare, true);
			}
			if ((first is Vector.CANoe.FunctionBus.Editing.IContainerPDU))
			{
				return mCANBindingTagComparer.CompareIContainerPDU(((Vector.CANoe.FunctionBus.Editing.IContainerPDU)(first)), ((Vector.CANoe.FunctionBus.Editing.IContainerPDU)(second)), deepCompare, true);
			}
			if ((first is Vector.CANoe.FunctionBus.Editing.IMappedPDU))
			{
				return mCANBindingTagComparer.CompareIMappedPDU(((Vector.CANoe.FunctionBus.Editing.IMappedPDU)(first)), ((Vector.CANoe.FunctionBus.Editing.IMappedPDU)(second)), deepCompare, true);
			}
			if ((first is Vector.CANoe.FunctionBus.Editing.ICANBitTiming))
			{
				return mCANBindingTagComparer.CompareICANBitTiming(((Vector.CANoe.FunctionBus.Editing.ICANBitTiming)(first)), ((Vector.CANoe.FunctionBus.Editing.ICANBitTiming)(second)), deepCompare, true);
			}
			if ((first is Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming))
			{
				return mCANBindingTagComparer.CompareICANChannelBitTiming(((Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming)(first)), ((Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming)(second)), deepCompare, true);
			}
			if ((first is Vector.CANoe.FunctionBus.Editing.IMappedPDUReference))
			{
				return mCANBindingTagComparer.CompareIMappedPDUReference(((Vector.CANoe.FunctionBus.Editing.IMappedPDUReference)(first)), ((Vector.CANoe.FunctionBus.Editing.IMappedPDUReference)(second)), deepCompare, true);
			}
			if ((first is Vector.CANoe.FunctionBus.Editing.ICANFrame))
			{
				return mCANBindingTagComparer.CompareICANFrame(((Vector.CANoe.FunctionBus.Editing.ICANFrame)(first)), ((Vector.CANoe.FunctionBus.Editing.ICANFrame)(second)), deepCompare, true);
			}
			if ((first is Vector.CANoe.FunctionBus.Editing.ICommonCoreApi))
			{
				return mCANBindingTagComparer.CompareICommonCoreApi(((Vector.CANoe.FunctionBus.Editing.ICommonCoreApi)(first)), ((Vector.CANoe.FunctionBus.Editing.ICommonCoreApi)(second)), deepCompare, true);
			}
			if ((first is Vector.CANoe.FunctionBus.Editing.ICANBindingApi))
			{
				return mCANBindingTagComparer.CompareICANBindingApi(((Vector.CANoe.FunctionBus.Editing.ICANBindingApi)(first)), ((Vector.CANoe.FunctionBus.Editing.ICANBindingApi)(second)), deepCompare, true);
			}
			// Reached only for a non-null pair of the same runtime type that matches none of the
			// interfaces. This gives false even when both arguments are the same instance.
			return false;
		}
		/// <summary>
		/// Null in gives null out. An unsupported type also gives null, so a caller cannot tell an
		/// unsupported object from a missing one by the return value alone.
		/// </summary>
		public IFBModelObject CloneAdditionalInfoObject(IFBModelObject additionalInfoObject)
		{
			if ((additionalInfoObject == null))
			{
				return null;
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.IContainedPDU))
			{
				return CloneIContainedPDU(((Vector.CANoe.FunctionBus.Editing.IContainedPDU)(additionalInfoObject)));
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.IContainerPDU))
			{
				return CloneIContainerPDU(((Vector.CANoe.FunctionBus.Editing.IContainerPDU)(additionalInfoObject)));
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.IMappedPDU))
			{
				return CloneIMappedPDU(((Vector.CANoe.FunctionBus.Editing.IMappedPDU)(additionalInfoObject)));
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.ICANBitTiming))
			{
				return CloneICANBitTiming(((Vector.CANoe.FunctionBus.Editing.ICANBitTiming)(additionalInfoObject)));
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming))
			{
				return CloneICANChannelBitTiming(((Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming)(additionalInfoObject)));
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.IMappedPDUReference))
			{
				return CloneIMappedPDUReference(((Vector.CANoe.FunctionBus.Editing.IMappedPDUReference)(additionalInfoObject)));
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.ICANFrame))
			{
				return CloneICANFrame(((Vector.CANoe.FunctionBus.Editing.ICANFrame)(additionalInfoObject)));
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.ICommonCoreApi))
			{
				return CloneICommonCoreApi(((Vector.CANoe.FunctionBus.Editing.ICommonCoreApi)(additionalInfoObject)));
			}
			if ((additionalInfoObject is Vector.CANoe.FunctionBus.Editing.ICANBindingApi))
			{
				return CloneICANBindingApi(((Vector.CANoe.FunctionBus.Editing.ICANBindingApi)(additionalInfoObject)));
			}
			return null;
		}
		/// <summary>
		/// The routine is chosen from original's type alone. incoming and local are then cast to
		/// that same interface. A null passes the cast, but a non-null object of an unrelated type
		/// throws InvalidCastException. Each typed merge returns a tuple: Item1 is the result and
		/// Item2 is the merged object copied into the out parameter.
		/// </summary>
		public MergeResult MergeAdditionalInfoObjects(IFBModelObject original, IFBModelObject incoming, IFBModelObject local, out IFBModelObject merged, IFBModelObject parentObject, string path, IConflictHandler conflictHandler)
		{
			// If original is null, every "is" test is false and control reaches the fallback at
			// the end. So an object with no original version never gets a typed merge, even when
			// both incoming and local are set.
			if ((original is Vector.CANoe.FunctionBus.Editing.IContainedPDU))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.IContainedPDU> mergedAndResult = MergeIContainedPDU(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.IContainedPDU)(original)), ((Vector.CANoe.FunctionBus.Editing.IContainedPDU)(incoming)), ((Vector.CANoe.FunctionBus.Editing.IContainedPDU)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			if ((original is Vector.CANoe.FunctionBus.Editing.IContainerPDU))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.IContainerPDU> mergedAndResult = MergeIContainerPDU(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.IContainerPDU)(original)), ((Vector.CANoe.FunctionBus.Editing.IContainerPDU)(incoming)), ((Vector.CANoe.FunctionBus.Editing.IContainerPDU)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			if ((original is Vector.CANoe.FunctionBus.Editing.IMappedPDU))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.IMappedPDU> mergedAndResult = MergeIMappedPDU(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.IMappedPDU)(original)), ((Vector.CANoe.FunctionBus.Editing.IMappedPDU)(incoming)), ((Vector.CANoe.FunctionBus.Editing.IMappedPDU)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			if ((original is Vector.CANoe.FunctionBus.Editing.ICANBitTiming))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.ICANBitTiming> mergedAndResult = MergeICANBitTiming(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.ICANBitTiming)(original)), ((Vector.CANoe.FunctionBus.Editing.ICANBitTiming)(incoming)), ((Vector.CANoe.FunctionBus.Editing.ICANBitTiming)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			if ((original is Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming> mergedAndResult = MergeICANChannelBitTiming(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming)(original)), ((Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming)(incoming)), ((Vector.CANoe.FunctionBus.Editing.ICANChannelBitTiming)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			if ((original is Vector.CANoe.FunctionBus.Editing.IMappedPDUReference))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.IMappedPDUReference> mergedAndResult = MergeIMappedPDUReference(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.IMappedPDUReference)(original)), ((Vector.CANoe.FunctionBus.Editing.IMappedPDUReference)(incoming)), ((Vector.CANoe.FunctionBus.Editing.IMappedPDUReference)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			if ((original is Vector.CANoe.FunctionBus.Editing.ICANFrame))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.ICANFrame> mergedAndResult = MergeICANFrame(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.ICANFrame)(original)), ((Vector.CANoe.FunctionBus.Editing.ICANFrame)(incoming)), ((Vector.CANoe.FunctionBus.Editing.ICANFrame)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			if ((original is Vector.CANoe.FunctionBus.Editing.ICommonCoreApi))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.ICommonCoreApi> mergedAndResult = MergeICommonCoreApi(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.ICommonCoreApi)(original)), ((Vector.CANoe.FunctionBus.Editing.ICommonCoreApi)(incoming)), ((Vector.CANoe.FunctionBus.Editing.ICommonCoreApi)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			if ((original is Vector.CANoe.FunctionBus.Editing.ICANBindingApi))
			{
				System.Tuple<MergeResult, Vector.CANoe.FunctionBus.Editing.ICANBindingApi> mergedAndResult = MergeICANBindingApi(path, parentObject, ((Vector.CANoe.FunctionBus.Editing.ICANBindingApi)(original)), ((Vector.CANoe.FunctionBus.Editing.ICANBindingApi)(incoming)), ((Vector.CANoe.FunctionBus.Editing.ICANBindingApi)(local)), conflictHandler);
				merged = mergedAndResult.Item2;
				return mergedAndResult.Item1;
			}
			// Fallback for a null original or an unlisted type: local is kept and incoming is
			// dropped. For example, with original null, incoming A and local B, merged is B and
			// the result is OnlyLocalAdded. Likewise, with local null, merged is null and the
			// result is still OnlyLocalAdded.
			merged = local;
			return MergeResult.OnlyLocalAdded;
		}
		/// <summary>
		/// IMerger callers reach the target-part setter only through this explicit implementation,
		/// which forwards to the class's own SetTargetPart on the same instance.
		/// </summary>
		void Vector.CANoe.FunctionBus.Persistency.IMerger.SetTargetPart(Vector.CANoe.FunctionBus.Editing.ILibraryPart libraryPart)
		{
			this.SetTargetPart(libraryPart);
		}
	}
}
