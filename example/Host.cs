using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;

using Vector.CANoe.FunctionBus.ApiImpl;
using Vector.CANoe.FunctionBus.CANBindingApi.Persistency;
using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Persistency;
using Vector.CANoe.FunctionBus.Persistency.Helpers;

namespace Vector.CANoe.FunctionBus.Example
{
    /// <summary>
    /// Plays the host program: loads, checks, saves and merges CAN binding settings through the
    /// plug-in, in the host's steps. Objects are registered under their paths in this host's maps.
    /// </summary>
    public class Host
    {
        public static readonly IAdditionalPersistencyProvider Provider = AdditionalPersistencyProvider.Instance;
        public readonly ILibraryPart Part = new LibraryPart();
        public readonly MultiDictionary<string, object> ObjectsFromPath = new MultiDictionary<string, object>();
        public readonly Dictionary<object, string> PathFromObject = new Dictionary<object, string>();
        public readonly List<IValidationIssue> Issues = new List<IValidationIssue>();
        public readonly LibraryVisitor Visitor;

        public Host()
        {
            Visitor = new LibraryVisitor(Part, ObjectsFromPath, PathFromObject);
        }

        /// <summary>
        /// Loads a library: its PDU elements become the host's PDUs, its CANBindingApi element the
        /// binding, which is walked, has its references resolved and is checked. Returns null when
        /// the check drops it.
        /// </summary>
        public IProviderSpecificInfo Load(XElement library)
        {
            foreach (var pduElement in library.Elements("PDU"))
            {
                Visitor.Visit(new Pdu { Name = (string)pduElement.Attribute("Name"), Id = IdGenerator.GetNextId() });
            }
            var actions = new List<Action>();
            var laterActions = new List<Action>();
            Provider.InitializeForLoad(Part, actions, laterActions, ObjectsFromPath, PathFromObject);
            IProviderSpecificInfo binding;
            List<IValidationIssue> loadIssues;
            Provider.LoadAdditionalInfoFromFile(out binding, library.Element("CANBindingApi") ?? new XElement("NoBinding"), out loadIssues);
            Issues.AddRange(loadIssues);
            if (binding == null)
            {
                return null;
            }
            Register(binding);
            actions.ForEach(action => action());
            laterActions.ForEach(action => action());
            var check = Provider.CreateVisitor(Visitor, VisitPhase.Remove, Issues);
            var data = new RemoveIncompleteObjectsData("CANBindingApi");
            check.SetVisitorSpecificData(data);
            check.VisitAdditionalInfoObject(binding);
            return data.isObjectIncomplete ? null : binding;
        }

        /// <summary>
        /// The host's plain walk: registers every object of the binding under its path.
        /// </summary>
        public void Register(IProviderSpecificInfo binding)
        {
            Provider.CreateVisitor(Visitor, VisitPhase.Register, Issues).VisitAdditionalInfoObject(binding);
        }

        /// <summary>
        /// Merges incoming and local changes of original; the merged binding's objects are
        /// registered before its references are resolved.
        /// </summary>
        public MergeResult Merge(IProviderSpecificInfo original, IProviderSpecificInfo incoming, IProviderSpecificInfo local, IConflictHandler conflictHandler, List<ConflictInfo> conflicts, out IProviderSpecificInfo merged)
        {
            var actions = new List<Action>();
            var laterActions = new List<Action>();
            var merger = CreateMerger(actions, laterActions, conflicts);
            IFBModelObject mergedObject;
            var result = merger.MergeAdditionalInfoObjects(original, incoming, local, out mergedObject, null, "CANBindingApi", conflictHandler);
            merged = (IProviderSpecificInfo)mergedObject;
            Register(merged);
            actions.ForEach(action => action());
            laterActions.ForEach(action => action());
            return result;
        }

        public IMerger CreateMerger(List<Action> actions, List<Action> laterActions, List<ConflictInfo> conflicts)
        {
            var merger = Provider.CreateMerger(new Dictionary<DefinitionProvider, IMerger>(), actions, laterActions, ObjectsFromPath, PathFromObject, conflicts, Issues);
            merger.SetTargetPart(Part);
            return merger;
        }

        /// <summary>
        /// Writes the binding as XML, indented. Saving hands back a copy of the provider's issue
        /// list and empties it; CreateVisitor made that list Issues, so the copy is added back.
        /// </summary>
        public string Save(IProviderSpecificInfo binding)
        {
            Provider.InitializeForSave(Part);
            var text = new StringWriter();
            List<IValidationIssue> saveIssues;
            using (var writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                Provider.StoreAdditionalInfoToFile(binding, writer, out saveIssues);
            }
            Issues.AddRange(saveIssues);
            return text.ToString();
        }
    }
}
