// Stand-in for the host program's function-bus library (not the real host): the persistency types
// that a provider plug-in implements and uses, and the host's own library visitor and conflict
// handler that it hands to the plug-in. See README.md.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Linq;

using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Persistency.Helpers;

namespace Vector.CANoe.FunctionBus.Persistency
{
    /// <summary>
    /// A plug-in that loads, saves, walks and merges its own information in a library part.
    /// </summary>
    public interface IAdditionalPersistencyProvider
    {
        void InitializeForLoad(ILibraryPart part, List<Action> actions, List<Action> laterActions, object objectFromPath, Dictionary<object, string> pathFromObject);
        void InitializeForSave(ILibraryPart part);
        Type[] Types { get; }
        object GetParseActions();
        FunctionBusLibraryResult LoadAdditionalInfoFromFile(out IProviderSpecificInfo node, XElement element, out List<IValidationIssue> issues);
        FunctionBusLibraryResult StoreAdditionalInfoToFile(IProviderSpecificInfo node, XmlWriter xmlWriter, out List<IValidationIssue> issues);
        IAdditionalInfoVisitor CreateVisitor(ILibraryVisitor visitor, VisitPhase phase, List<IValidationIssue> issues);
        IMerger CreateMerger(Dictionary<DefinitionProvider, IMerger> providerMergers, List<Action> actions, List<Action> laterActions, object objectsFromPath, Dictionary<object, string> pathFromObject, List<ConflictInfo> conflicts, List<IValidationIssue> issues);
        DefinitionProvider ProviderType { get; }
    }

    /// <summary>
    /// Walks a plug-in's information for the host.
    /// </summary>
    public interface IAdditionalInfoVisitor
    {
        void VisitAdditionalInfoObject(IFBModelObject node);
        void SetVisitorSpecificData(object data);
    }

    /// <summary>
    /// The host's visitor, handed every function-bus object of a walk.
    /// </summary>
    public interface ILibraryVisitor
    {
        IFunctionBusLibrary Library { get; }
        ILibraryPart LibraryPart { get; }
        void PreVisit(object node);
        void PostVisit(object node);
        void Visit(IFunctionBusObject node);
    }

    /// <summary>
    /// What a walk is for.
    /// </summary>
    public enum VisitPhase
    {
        /// <summary>The plain walk, in which the host registers every object under its path.</summary>
        Register,
        /// <summary>Incomplete objects are removed.</summary>
        Remove,
        /// <summary>References are resolved again by their paths.</summary>
        ClearReferences
    }

    /// <summary>
    /// Compares, clones and merges a plug-in's information.
    /// </summary>
    public interface IMerger
    {
        bool CompareAdditionalInfoObjects(IFBModelObject first, IFBModelObject second, bool deepCompare);
        IFBModelObject CloneAdditionalInfoObject(IFBModelObject additionalInfoObject);
        MergeResult MergeAdditionalInfoObjects(IFBModelObject original, IFBModelObject incoming, IFBModelObject local, out IFBModelObject merged, IFBModelObject parentObject, string path, IConflictHandler conflictHandler);
        void SetTargetPart(ILibraryPart libraryPart);
    }

    /// <summary>
    /// A problem found while loading, saving, checking or merging.
    /// </summary>
    public interface IValidationIssue
    {
        SeverityLevel Severity { get; }
        IssueType Type { get; }
        string Description { get; }
        List<IFBModelObject> AffectedElements { get; }
    }

    /// <summary>
    /// A problem found while loading, saving, checking or merging.
    /// </summary>
    public class ValidationIssue : IValidationIssue
    {
        public SeverityLevel Severity { get; set; }
        public IssueType Type { get; set; }
        public string Description { get; set; }
        public List<IFBModelObject> AffectedElements { get; set; }
    }

    public enum SeverityLevel
    {
        Warning,
        Error
    }

    public enum IssueType
    {
        InvalidXmlAttributePathStructure,
        PersistencyDataLoss,
        Element_Missing,
        InvalidAttributeValue,
        UnknownAttribute,
        UnknownElement,
        UnresolvedReference
    }

    /// <summary>
    /// What a merge did.
    /// </summary>
    public enum MergeResult
    {
        Unchanged,
        OnlyIncomingChanged,
        OnlyLocalChanged,
        BothChanged,
        OnlyLocalAdded,
        Conflict
    }

    /// <summary>
    /// Picks the side of a conflict.
    /// </summary>
    public interface IConflictHandler
    {
        /// <summary>
        /// Returns true to take the incoming value, false to take the local one.
        /// </summary>
        bool ChooseIncoming(ConflictInfo conflict);
    }

    /// <summary>
    /// A value that incoming and local both changed, each in its own way.
    /// </summary>
    public class ConflictInfo
    {
        public string Path { get; set; }
        public object Original { get; set; }
        public object Incoming { get; set; }
        public object Local { get; set; }
        public bool IncomingTaken { get; set; }
    }

    /// <summary>
    /// The host's conflict handler: takes the local side unless it is made to prefer incoming.
    /// </summary>
    public class ConflictHandler : IConflictHandler
    {
        public bool PreferIncoming { get; set; }

        public bool ChooseIncoming(ConflictInfo conflict)
        {
            return PreferIncoming;
        }
    }

    /// <summary>
    /// The host's library visitor: registers each object it is handed under its path.
    /// </summary>
    public class LibraryVisitor : ILibraryVisitor
    {
        private readonly MultiDictionary<string, object> mObjectsFromPath;
        private readonly Dictionary<object, string> mPathFromObject;

        public LibraryVisitor(ILibraryPart part, MultiDictionary<string, object> objectsFromPath, Dictionary<object, string> pathFromObject)
        {
            LibraryPart = part;
            mObjectsFromPath = objectsFromPath;
            mPathFromObject = pathFromObject;
        }

        public IFunctionBusLibrary Library { get; set; }

        public ILibraryPart LibraryPart { get; private set; }

        public void PreVisit(object node)
        {
        }

        public void PostVisit(object node)
        {
        }

        /// <summary>
        /// An object without a path cannot be referenced, so it is not registered.
        /// </summary>
        public void Visit(IFunctionBusObject node)
        {
            if (!string.IsNullOrEmpty(node.Path))
            {
                mObjectsFromPath.Add(node.Path, node);
                mPathFromObject[node] = node.Path;
            }
        }
    }
}
