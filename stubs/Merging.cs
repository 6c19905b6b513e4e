// Stand-in for the host program's function-bus library (not the real host): the comparer and
// three-way merge base that a provider plug-in's generated merger builds on. See README.md.
using System;
using System.Collections.Generic;
using System.Linq;

using Vector.CANoe.FunctionBus.ApiImpl;
using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Persistency;
using Vector.CANoe.FunctionBus.Persistency.Helpers;

namespace Vector.CANoe.FunctionBus.Merging
{
    /// <summary>
    /// Base of the comparers: a cache of results keyed by the pair of objects, and list compare.
    /// </summary>
    public abstract class ComparerBase
    {
        private readonly Dictionary<(object, object), bool> mCache = new Dictionary<(object, object), bool>();

        protected bool TryGetCachedValue(object first, object second, out bool value)
        {
            return mCache.TryGetValue((first, second), out value);
        }

        protected void AddCacheValue(object first, object second, bool value)
        {
            mCache[(first, second)] = value;
        }

        /// <summary>
        /// Compares two lists in order, element by element, deeply.
        /// </summary>
        protected bool CompareLists<T>(IEditableList<T> first, IEditableList<T> second, Func<T, T, bool, bool> compare)
        {
            return first.Size == second.Size && first.Zip(second, (a, b) => compare(a, b, true)).All(equal => equal);
        }
    }

    /// <summary>
    /// Compares the properties that the host's model types define.
    /// </summary>
    public class GeneralApiComparer : ComparerBase
    {
        public GeneralApiComparer(Dictionary<DefinitionProvider, IMerger> providerMergers)
        {
        }

        /// <summary>
        /// Compares Name and Comment; never Id, which each load draws anew.
        /// </summary>
        public bool CompareIFunctionBusObject(IFunctionBusObject first, IFunctionBusObject second, bool deepCompare, bool checkCache)
        {
            return first.Name == second.Name && first.Comment == second.Comment;
        }

        public bool CompareIProviderSpecificInfo(IProviderSpecificInfo first, IProviderSpecificInfo second, bool deepCompare, bool checkCache)
        {
            return first.ProviderType == second.ProviderType && first.Creator == second.Creator;
        }

        /// <summary>
        /// Compares the paths of two reference targets; two nulls are equal.
        /// </summary>
        public bool ComparePaths(IFunctionBusObject first, IFunctionBusObject second)
        {
            return first == null || second == null ? first == second : first.Path == second.Path;
        }

        public bool CompareBaseIPDUFEP(IPDUFEP first, IPDUFEP second)
        {
            return first == null || second == null ? first == second : CompareIFunctionBusObject(first, second, true, true);
        }
    }

    /// <summary>
    /// Base of the generated mergers: the three-way rule for values, references, owned children
    /// and owned lists. A value that only one side changed takes that side; a value that both
    /// changed alike takes it; a value that both changed in their own ways is a conflict, recorded
    /// and settled by the conflict handler.
    /// </summary>
    public abstract class BaseApiLibraryMerge
    {
        protected ComparerBase mBaseComparer;
        protected List<Action> mActions;
        protected MultiDictionary<string, object> mObjectsFromPath;
        protected List<IValidationIssue> mValidationIssues;
        private readonly List<ConflictInfo> mConflicts;
        private ILibraryPart mTargetPart;

        protected BaseApiLibraryMerge(List<Action> actions, List<Action> laterActions,
            Dictionary<DefinitionProvider, IMerger> providers, ComparerBase comparer, List<ConflictInfo> conflicts,
            List<IValidationIssue> validationIssues, MultiDictionary<string, object> objectsFromPath,
            Dictionary<object, string> pathFromObjects)
        {
            mActions = actions;
            mBaseComparer = comparer;
            mConflicts = conflicts;
            mValidationIssues = validationIssues;
            mObjectsFromPath = objectsFromPath;
        }

        /// <summary>
        /// Sets the part that merged and cloned information gets.
        /// </summary>
        public void SetTargetPart(ILibraryPart libraryPart)
        {
            mTargetPart = libraryPart;
        }

        /// <summary>
        /// Folds a part's result into the whole: a conflict anywhere stays, changes on both sides
        /// make BothChanged.
        /// </summary>
        protected void UpdateOverallResult(ref MergeResult overallResult, MergeResult submergeResult)
        {
            if (submergeResult == MergeResult.Unchanged || overallResult == MergeResult.Conflict)
            {
                return;
            }
            overallResult = overallResult == MergeResult.Unchanged || overallResult == submergeResult || submergeResult == MergeResult.Conflict
                ? submergeResult : MergeResult.BothChanged;
        }

        protected MergeResult MergePropertiesForIFunctionBusObject(string path, IFBModelObject parent, IFunctionBusObject original, IFunctionBusObject incoming, IFunctionBusObject local, IFunctionBusObject merged, IConflictHandler conflictHandler)
        {
            var overallResult = MergeResult.Unchanged;
            string name = null, comment = null;
            UpdateOverallResult(ref overallResult, MergeSimpleProperty(original.Name, incoming.Name, local.Name, ref name, merged, path + ".Name", conflictHandler));
            UpdateOverallResult(ref overallResult, MergeSimpleProperty(original.Comment, incoming.Comment, local.Comment, ref comment, merged, path + ".Comment", conflictHandler));
            merged.Name = name;
            merged.Comment = comment;
            merged.Id = IdGenerator.GetNextId();
            return overallResult;
        }

        protected MergeResult MergePropertiesForIProviderSpecificInfo(string path, IFBModelObject parent, IProviderSpecificInfo original, IProviderSpecificInfo incoming, IProviderSpecificInfo local, IProviderSpecificInfo merged, IConflictHandler conflictHandler)
        {
            var providerType = merged.ProviderType;
            var result = MergeSimpleProperty(original.ProviderType, incoming.ProviderType, local.ProviderType, ref providerType, merged, path + ".ProviderType", conflictHandler);
            merged.ProviderType = providerType;
            merged.Part = mTargetPart;
            return result;
        }

        protected void CopyPropertiesForIFunctionBusObject(IFunctionBusObject source, IFunctionBusObject dest)
        {
            dest.Name = source.Name;
            dest.Comment = source.Comment;
            dest.Id = IdGenerator.GetNextId();
        }

        protected void CopyPropertiesForIProviderSpecificInfo(IProviderSpecificInfo source, IProviderSpecificInfo dest)
        {
            dest.ProviderType = source.ProviderType;
            dest.Part = mTargetPart;
        }

        /// <summary>
        /// Merges a plain value by the three-way rule.
        /// </summary>
        protected MergeResult MergeSimpleProperty<T>(T original, T incoming, T local, ref T merged, IFBModelObject parent, string path, IConflictHandler conflictHandler)
        {
            return MergeThreeWay(original, incoming, local, (a, b) => EqualityComparer<T>.Default.Equals(a, b), path, conflictHandler, out merged);
        }

        /// <summary>
        /// Merges a reference by the three-way rule on the paths of its targets; the merged path
        /// is resolved later.
        /// </summary>
        protected MergeResult MergePathReferences<T>(T original, T incoming, T local, out string merged, string path, IFBModelObject parent, IConflictHandler conflictHandler) where T : class, IFunctionBusObject
        {
            return MergeThreeWay(original?.Path, incoming?.Path, local?.Path, string.Equals, path, conflictHandler, out merged);
        }

        /// <summary>
        /// Merges an owned child: present on all three sides, the merge delegate merges it;
        /// otherwise its presence and content follow the three-way rule and the side taken is
        /// cloned in.
        /// </summary>
        protected MergeResult MergeFBProperty<T>(T original, T incoming, T local, ref T merged, IFBModelObject parent, string path, IConflictHandler conflictHandler,
            Func<T, T> clone, Func<T, T, bool> compare, Func<string, IFBModelObject, T, T, T, IConflictHandler, Tuple<MergeResult, T>> merge) where T : class
        {
            if (original != null && incoming != null && local != null)
            {
                var mergedAndResult = merge(path, parent, original, incoming, local, conflictHandler);
                merged = mergedAndResult.Item2;
                return mergedAndResult.Item1;
            }
            T taken;
            var result = MergeThreeWay(original, incoming, local, compare, path, conflictHandler, out taken);
            merged = clone(taken);
            return result;
        }

        /// <summary>
        /// Merges an owned list. Elements are matched by a shallow compare; one that both sides
        /// keep is merged with the merge delegate, one that a side removed follows the three-way
        /// rule, and one that a side added is cloned in. The local order is kept and incoming
        /// additions follow.
        /// </summary>
        protected MergeResult MergeSimpleLists<T>(IEditableList<T> original, IEditableList<T> incoming, IEditableList<T> local, IEditableList<T> merged, IFBModelObject parent, string pathFormat, IConflictHandler conflictHandler,
            Func<IEditableList<T>> createList, Func<T, T> clone, Func<T, T, bool, bool> compare, Func<string, IFBModelObject, T, T, T, IConflictHandler, Tuple<MergeResult, T>> merge) where T : class
        {
            var overallResult = MergeResult.Unchanged;
            var result = createList();
            var originals = original.ToList();
            var incomingMatches = Match(originals, incoming, compare);
            var localMatches = Match(originals, local, compare);
            Func<T, T, bool> deepEqual = (a, b) => compare(a, b, true);
            Action<T, T, T> mergeRemoved = (o, i, l) =>
            {
                T taken;
                UpdateOverallResult(ref overallResult, MergeThreeWay(o, i, l, deepEqual, string.Format(pathFormat, result.Size), conflictHandler, out taken));
                if (taken != null)
                {
                    result.AddElement(clone(taken));
                }
            };
            var localAdded = new List<T>();
            foreach (var element in local)
            {
                var index = localMatches.IndexOf(element);
                if (index < 0)
                {
                    localAdded.Add(element);
                    result.AddElement(clone(element));
                    UpdateOverallResult(ref overallResult, MergeResult.OnlyLocalChanged);
                }
                else if (incomingMatches[index] != null)
                {
                    var mergedAndResult = merge(string.Format(pathFormat, result.Size), parent, originals[index], incomingMatches[index], element, conflictHandler);
                    result.AddElement(mergedAndResult.Item2);
                    UpdateOverallResult(ref overallResult, mergedAndResult.Item1);
                }
                else
                {
                    mergeRemoved(originals[index], null, element);
                }
            }
            foreach (var element in incoming)
            {
                var index = incomingMatches.IndexOf(element);
                if (index >= 0 && localMatches[index] == null)
                {
                    mergeRemoved(originals[index], element, null);
                }
                else if (index < 0 && !localAdded.Any(added => deepEqual(added, element)))
                {
                    result.AddElement(clone(element));
                    UpdateOverallResult(ref overallResult, MergeResult.OnlyIncomingChanged);
                }
            }
            foreach (var element in result)
            {
                merged.AddElement(element);
            }
            return overallResult;
        }

        /// <summary>
        /// For each original element, the first element of the side that compares equal to it,
        /// shallowly, and is not matched yet; null where the side removed it.
        /// </summary>
        private static List<T> Match<T>(List<T> originals, IEditableList<T> side, Func<T, T, bool, bool> compare) where T : class
        {
            var matches = new List<T>();
            foreach (var element in originals)
            {
                matches.Add(side.FirstOrDefault(candidate => !matches.Contains(candidate) && compare(element, candidate, false)));
            }
            return matches;
        }

        private MergeResult MergeThreeWay<T>(T original, T incoming, T local, Func<T, T, bool> equal, string path, IConflictHandler conflictHandler, out T merged)
        {
            if (equal(incoming, local))
            {
                merged = local;
                return equal(original, local) ? MergeResult.Unchanged : MergeResult.BothChanged;
            }
            if (equal(original, incoming))
            {
                merged = local;
                return MergeResult.OnlyLocalChanged;
            }
            if (equal(original, local))
            {
                merged = incoming;
                return MergeResult.OnlyIncomingChanged;
            }
            var conflict = new ConflictInfo { Path = path, Original = original, Incoming = incoming, Local = local };
            conflict.IncomingTaken = conflictHandler.ChooseIncoming(conflict);
            mConflicts.Add(conflict);
            merged = conflict.IncomingTaken ? incoming : local;
            return MergeResult.Conflict;
        }
    }
}
