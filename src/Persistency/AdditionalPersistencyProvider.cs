/*
 * Reads and writes the CANBindingApi section of a function bus library as XML, building the object
 * tree through CANBindingTagModelFactory on load. Loading starts at LoadAdditionalInfoFromFile,
 * which calls the Parse overload for the root. Each Parse runs per-property delegates from a table
 * that InitializeForLoad rebuilds, and those delegates create child objects and call Parse on them
 * recursively. Cross references are only read as path strings while parsing, and their resolution
 * is queued on the caller's action list. Saving starts at StoreAdditionalInfoToFile and walks the
 * tree through the Visit overloads, using the same element and attribute names the loader expects.
 * Both directions collect warnings in one shared issues list, which the public entry points copy
 * out and then clear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml;

using Vector.CANoe.FunctionBus.Editing;
using Vector.CANoe.FunctionBus.Persistency;
using Vector.CANoe.FunctionBus;
using Vector.CANoe.FunctionBus.CANBindingApi.Merging;
using Vector.CANoe.FunctionBus.Persistency.Helpers;
using Vector.CANoe.FunctionBus.ApiImpl;

namespace Vector.CANoe.FunctionBus.CANBindingApi.Persistency
{
  /// <summary>
  /// Holds per-load state in instance fields: the action lists, the path lookup, the library part
  /// and the issues list. Because the only constructor is private and Instance hands out one shared
  /// object, every load and save made through Instance works on that same state. Calls must
  /// therefore not interleave.
  /// </summary>
  public class AdditionalPersistencyProvider : IAdditionalPersistencyProvider
  {
    /// <summary>
    /// Created on first access to Instance and reused from then on.
    /// </summary>
    private static AdditionalPersistencyProvider sInstance = null;
    /// <summary>
    /// Lazily creates the single instance on the first get. Later gets return the same object, so
    /// fields set by InitializeForLoad or InitializeForSave stay in place until the next initialize
    /// call replaces them.
    /// </summary>
    public static IAdditionalPersistencyProvider Instance
    {
      get
      {
        if (sInstance == null)
        {
          sInstance = new AdditionalPersistencyProvider();
        }
        return sInstance;
      }
    }

    /// <summary>
    /// Private so that Instance is the only way to obtain an object of this class.
    /// </summary>
    private AdditionalPersistencyProvider()
    {
    }

    /// <summary>
    /// Caller-owned list that receives one deferred delegate for each cross-reference attribute
    /// read during parsing. The parse delegates only append to it, and running the list is left to
    /// whoever passed it into InitializeForLoad.
    /// </summary>
    private List<Action> actions;
    private List<Action> laterActions;
    /// <summary>
    /// Set by both InitializeForLoad and InitializeForSave, and copied onto the root node by
    /// Parse(ICANBindingApi).
    /// </summary>
    private ILibraryPart part = null;
    /// <summary>
    /// Lookup from a path string to model objects, used by the deferred reference resolution. The
    /// initializer here is replaced on every InitializeForLoad call.
    /// </summary>
    private MultiDictionary<string, object> objectFromPath = new MultiDictionary<string, object>();
    private Dictionary<object, string> pathFromObject = new Dictionary<object, string>();
    /// <summary>
    /// Table keyed first by interface name, such as "ICANFrame", and then by property name, such as
    /// "ID". Each entry reads one property from an XElement into a model object. The Parse
    /// overloads index into it directly, so it must be filled by CreateLoadPropertyActions before
    /// any Parse call. Otherwise the Dictionary indexer throws KeyNotFoundException.
    /// </summary>
    private Dictionary<string, Dictionary<string, Action<XElement, IFBModelObject>>> loadPropertyActions = new Dictionary<string, Dictionary<string, Action<XElement, IFBModelObject>>>();
    /// <summary>
    /// Collects warnings from parsing, from deferred reference resolution and from saving.
    /// LoadAdditionalInfoFromFile and StoreAdditionalInfoToFile hand out a copy and then clear it.
    /// CreateVisitor may replace the list with one supplied by the caller.
    /// </summary>
    private List<IValidationIssue> issues = new List<IValidationIssue>();

    /// <summary>
    /// Must run before LoadAdditionalInfoFromFile or any Parse call. It stores the caller's lists
    /// and lookups, starts a fresh issues list and rebuilds the property-action table. The
    /// objectFromPath argument is typed as object and converted to MultiDictionary&lt;string,
    /// object&gt; with "as". If it is any other type, the field becomes null.
    /// </summary>
    public void InitializeForLoad(ILibraryPart part, List<Action> actions, List<Action> laterActions, object objectFromPath, Dictionary<object, string> pathFromObject)
    {
      this.part = part;
      this.actions = actions;
      this.laterActions = laterActions;
      this.objectFromPath = objectFromPath as MultiDictionary<string, object>;
      this.pathFromObject = pathFromObject;
      // A new list rather than Clear, so a list handed out earlier through CreateVisitor or as a
      // returned copy is left untouched.
      issues = new List<IValidationIssue>();
      // Clearing first means the delegates below are freshly created on every initialize call.
      loadPropertyActions.Clear();
      CreateLoadPropertyActions();
    }

    /// <summary>
    /// Saving needs only the library part. The action lists and path lookups are used only during
    /// loading.
    /// </summary>
    public void InitializeForSave(ILibraryPart part)
    {
      this.part = part;
    }

    /// <summary>
    /// Names ICANBindingApi as the single root type this provider handles.
    /// </summary>
    public Type[] Types
    {
      get
      {
        return new Type[] { typeof(ICANBindingApi) };
      }
    }

    /// <summary>
    /// Exposes the same table the Parse overloads use, typed as object, so the delegates can be
    /// called from outside with any IFBModelObject. Each delegate checks the type of the object it
    /// receives.
    /// </summary>
    public object GetParseActions()
    {
      return loadPropertyActions;
    }


    /// <summary>
    /// Only an element named "CANBindingApi" produces a node. For any other element name, node
    /// stays null, but the method still returns OK and the accumulated issues. InitializeForLoad
    /// must have run first, because Parse relies on the property table and the action list.
    /// </summary>
    public Vector.CANoe.FunctionBus.FunctionBusLibraryResult LoadAdditionalInfoFromFile(out IProviderSpecificInfo node, XElement element, out List<IValidationIssue> issues)
    {
      node = null;
      if (element.Name == "CANBindingApi")
      {
        var node0 = CANBindingTagModelFactory.CreateCANBindingApi();
        Parse(node0, element);
        node = node0;
      }
      // Copies the collected warnings before clearing the shared list, so the caller keeps them
      // after the next load or save resets the field. Warnings added later by deferred resolve
      // actions land in the field's list, not in this copy.
      issues = new List<IValidationIssue>(this.issues);
      this.issues.Clear();
      return Vector.CANoe.FunctionBus.FunctionBusLibraryResult.OK;
    }

    /// <summary>
    /// Registers one delegate per persisted property, grouped by interface name. The ContainsKey
    /// guards keep an existing inner dictionary, and each entry is assigned by index, so a repeated
    /// run overwrites entries instead of throwing on duplicates. Delegates fall into three shapes:
    /// a scalar read straight into the property, a cross reference whose path is read now and
    /// resolved later, and a child element or list that is built and parsed recursively.
    /// </summary>
    private void CreateLoadPropertyActions()
    {
      if (!loadPropertyActions.ContainsKey("IContainedPDU"))
      {
        loadPropertyActions["IContainedPDU"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      // Shape for cross references. The attribute is read as a path string only, because the
      // object it names may not have been created yet when this element is parsed.
      Action<XElement, IFBModelObject> propertyAction0 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node1 = nodeObject as IContainedPDU;
        // Reachable only when a delegate is called through GetParseActions with an object of
        // another type. The Parse overloads always pass a matching node. The property is then left
        // unset and only a warning is recorded.
        if (node1 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        var pDUPropertyPath = element1.ParseAttribute<string>("PDU", issues);
        // The deferred delegate reads the objectFromPath and issues fields at the moment it runs,
        // not when it is queued, because the anonymous method captures this. Running the queued
        // actions after another InitializeForLoad therefore resolves against the newer lookup and
        // reports into the newer list.
        actions.Add(delegate ()
        {
          node1.PDU = objectFromPath.Resolve<IPDUFEP>(pDUPropertyPath, node1, "Property 'PDU'", issues);
        });
      };
      loadPropertyActions["IContainedPDU"]["PDU"] = propertyAction0;
      Action<XElement, IFBModelObject> propertyAction1 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node2 = nodeObject as IContainedPDU;
        if (node2 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // Scalar shape: the attribute is parsed as an int and assigned immediately. Parse failures
        // are reported through the issues list passed to ParseAttribute.
        node2.TxPduTrigger = element1.ParseAttribute<int>("TxPduTrigger", null, issues);
      };
      loadPropertyActions["IContainedPDU"]["TxPduTrigger"] = propertyAction1;
      Action<XElement, IFBModelObject> propertyAction2 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node3 = nodeObject as IContainedPDU;
        if (node3 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node3.TxPduSendTimeout = element1.ParseAttribute<int>("TxPduSendTimeout", null, issues);
      };
      loadPropertyActions["IContainedPDU"]["TxPduSendTimeout"] = propertyAction2;
      Action<XElement, IFBModelObject> propertyAction3 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node4 = nodeObject as IContainedPDU;
        if (node4 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node4.LongHeader = element1.ParseAttribute<int>("LongHeader", null, issues);
      };
      loadPropertyActions["IContainedPDU"]["LongHeader"] = propertyAction3;
      Action<XElement, IFBModelObject> propertyAction4 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node5 = nodeObject as IContainedPDU;
        if (node5 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node5.ShortHeader = element1.ParseAttribute<int>("ShortHeader", null, issues);
      };
      loadPropertyActions["IContainedPDU"]["ShortHeader"] = propertyAction4;
      if (!loadPropertyActions.ContainsKey("IContainerPDU"))
      {
        loadPropertyActions["IContainerPDU"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      Action<XElement, IFBModelObject> propertyAction5 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node6 = nodeObject as IContainerPDU;
        if (node6 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node6.HeaderSize = element1.ParseAttribute<int>("HeaderSize", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["HeaderSize"] = propertyAction5;
      Action<XElement, IFBModelObject> propertyAction6 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node7 = nodeObject as IContainerPDU;
        if (node7 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node7.TxTriggerMode = element1.ParseAttribute<int>("TxTriggerMode", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["TxTriggerMode"] = propertyAction6;
      Action<XElement, IFBModelObject> propertyAction7 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node8 = nodeObject as IContainerPDU;
        if (node8 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node8.TxFirstPduTrigger = element1.ParseAttribute<int>("TxFirstPduTrigger", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["TxFirstPduTrigger"] = propertyAction7;
      Action<XElement, IFBModelObject> propertyAction8 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node9 = nodeObject as IContainerPDU;
        if (node9 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node9.TxSizeThreshold = element1.ParseAttribute<int>("TxSizeThreshold", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["TxSizeThreshold"] = propertyAction8;
      Action<XElement, IFBModelObject> propertyAction9 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node10 = nodeObject as IContainerPDU;
        if (node10 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node10.TxSendTimeout = element1.ParseAttribute<int>("TxSendTimeout", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["TxSendTimeout"] = propertyAction9;
      Action<XElement, IFBModelObject> propertyAction10 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node11 = nodeObject as IContainerPDU;
        if (node11 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node11.TxConfirmationTimeout = element1.ParseAttribute<int>("TxConfirmationTimeout", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["TxConfirmationTimeout"] = propertyAction10;
      Action<XElement, IFBModelObject> propertyAction11 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node12 = nodeObject as IContainerPDU;
        if (node12 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node12.QueueSize = element1.ParseAttribute<int>("QueueSize", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["QueueSize"] = propertyAction11;
      Action<XElement, IFBModelObject> propertyAction12 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node13 = nodeObject as IContainerPDU;
        if (node13 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // String scalar. On save, this attribute is written only when non-null and non-empty, so
        // both null and an empty name come back through the same missing-attribute path.
        node13.ContainerName = element1.ParseAttribute<string>("ContainerName", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["ContainerName"] = propertyAction12;
      Action<XElement, IFBModelObject> propertyAction13 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node14 = nodeObject as IContainerPDU;
        if (node14 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node14.Length = element1.ParseAttribute<int>("Length", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["Length"] = propertyAction13;
      Action<XElement, IFBModelObject> propertyAction14 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node15 = nodeObject as IContainerPDU;
        if (node15 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node15.RxAcceptContainedPDU = element1.ParseAttribute<int>("RxAcceptContainedPDU", null, issues);
      };
      loadPropertyActions["IContainerPDU"]["RxAcceptContainedPDU"] = propertyAction14;
      Action<XElement, IFBModelObject> propertyAction15 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node16 = nodeObject as IContainerPDU;
        if (node16 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IContainerPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // List shape. The wrapper tag "ContainedPDUs" is looked up first, and only its
        // "ContainedPDU" children are read. For example, a wrapper with two ContainedPDU children
        // yields two new nodes, each parsed and then appended, and each queues one PDU resolve
        // action. A missing wrapper adds nothing, and so does a null list on the node.
        var tagForList0 = element1.Element("ContainedPDUs");
        issues.AddRange(tagForList0.YieldIssuesForUnknownTags(node16, "ContainedPDU"));
        if (tagForList0 != null)
        {
          var list0 = node16.ContainedPDUs;
          if (list0 != null)
          {
            foreach (var listElement0 in tagForList0.Elements("ContainedPDU"))
            {
              // Each child is fully parsed, including any nested children and queued references,
              // before it is added to the parent's list.
              var node125 = CANBindingTagModelFactory.CreateContainedPDU();
              Parse(node125, listElement0);
              list0.AddElement(node125);
            }
          }
        };
      };
      loadPropertyActions["IContainerPDU"]["ContainedPDUs"] = propertyAction15;
      if (!loadPropertyActions.ContainsKey("IMappedPDU"))
      {
        loadPropertyActions["IMappedPDU"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      Action<XElement, IFBModelObject> propertyAction16 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node17 = nodeObject as IMappedPDU;
        if (node17 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IMappedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        var pDUPropertyPath = element1.ParseAttribute<string>("PDU", issues);
        actions.Add(delegate ()
        {
          node17.PDU = objectFromPath.Resolve<IPDUFEP>(pDUPropertyPath, node17, "Property 'PDU'", issues);
        });
      };
      loadPropertyActions["IMappedPDU"]["PDU"] = propertyAction16;
      Action<XElement, IFBModelObject> propertyAction17 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node18 = nodeObject as IMappedPDU;
        if (node18 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IMappedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // A second reference on IMappedPDU. It is resolved as IContainerPDU rather than IPDUFEP,
        // so the Resolve type argument must match the property being set.
        var containerPDUPropertyPath = element1.ParseAttribute<string>("ContainerPDU", issues);
        actions.Add(delegate ()
        {
          node18.ContainerPDU = objectFromPath.Resolve<IContainerPDU>(containerPDUPropertyPath, node18, "Property 'ContainerPDU'", issues);
        });
      };
      loadPropertyActions["IMappedPDU"]["ContainerPDU"] = propertyAction17;
      Action<XElement, IFBModelObject> propertyAction18 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node19 = nodeObject as IMappedPDU;
        if (node19 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IMappedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node19.Offset = element1.ParseAttribute<int>("Offset", null, issues);
      };
      loadPropertyActions["IMappedPDU"]["Offset"] = propertyAction18;
      Action<XElement, IFBModelObject> propertyAction19 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node20 = nodeObject as IMappedPDU;
        if (node20 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IMappedPDU", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node20.UpdateBitPosition = element1.ParseAttribute<int>("UpdateBitPosition", null, issues);
      };
      loadPropertyActions["IMappedPDU"]["UpdateBitPosition"] = propertyAction19;
      // The four ICANBitTiming properties are plain int scalars read from attributes of the
      // CANBitTiming element.
      if (!loadPropertyActions.ContainsKey("ICANBitTiming"))
      {
        loadPropertyActions["ICANBitTiming"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      Action<XElement, IFBModelObject> propertyAction20 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node21 = nodeObject as ICANBitTiming;
        if (node21 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANBitTiming", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node21.TSEG1 = element1.ParseAttribute<int>("TSEG1", null, issues);
      };
      loadPropertyActions["ICANBitTiming"]["TSEG1"] = propertyAction20;
      Action<XElement, IFBModelObject> propertyAction21 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node22 = nodeObject as ICANBitTiming;
        if (node22 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANBitTiming", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node22.TSEG2 = element1.ParseAttribute<int>("TSEG2", null, issues);
      };
      loadPropertyActions["ICANBitTiming"]["TSEG2"] = propertyAction21;
      Action<XElement, IFBModelObject> propertyAction22 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node23 = nodeObject as ICANBitTiming;
        if (node23 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANBitTiming", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node23.SJW = element1.ParseAttribute<int>("SJW", null, issues);
      };
      loadPropertyActions["ICANBitTiming"]["SJW"] = propertyAction22;
      Action<XElement, IFBModelObject> propertyAction23 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node24 = nodeObject as ICANBitTiming;
        if (node24 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANBitTiming", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node24.QuarzFrequency = element1.ParseAttribute<int>("QuarzFrequency", null, issues);
      };
      loadPropertyActions["ICANBitTiming"]["QuarzFrequency"] = propertyAction23;
      if (!loadPropertyActions.ContainsKey("ICANChannelBitTiming"))
      {
        loadPropertyActions["ICANChannelBitTiming"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      Action<XElement, IFBModelObject> propertyAction24 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node25 = nodeObject as ICANChannelBitTiming;
        if (node25 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANChannelBitTiming", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // Unlike the int scalars, Namespace uses the string form of ParseAttribute. On save, it is
        // written only when non-empty.
        node25.Namespace = element1.ParseAttribute<string>("Namespace", null, issues);
      };
      loadPropertyActions["ICANChannelBitTiming"]["Namespace"] = propertyAction24;
      Action<XElement, IFBModelObject> propertyAction25 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node26 = nodeObject as ICANChannelBitTiming;
        if (node26 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANChannelBitTiming", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // Single-child shape. The property is stored as a wrapper tag holding one CANBitTiming
        // element. Without the wrapper, the delegate returns at once and ArbitrationPhase keeps
        // whatever value it had. XElement.Element returns the first matching child, so any further
        // CANBitTiming elements inside the wrapper are ignored.
        var tagForElement0 = element1.Element("ArbitrationPhase");
        if (tagForElement0 == null)
        {
          return;
        }
        issues.AddRange(tagForElement0.YieldIssuesForUnknownTags(node26, "CANBitTiming"));
        var subElementTag0 = tagForElement0.Element("CANBitTiming");
        if (subElementTag0 != null)
        {
          var node141 = CANBindingTagModelFactory.CreateCANBitTiming();
          // The new node is assigned before it is parsed, so the parent already refers to it while
          // its attributes are read.
          node26.ArbitrationPhase = node141;
          Parse(node141, subElementTag0);
        }
      };
      loadPropertyActions["ICANChannelBitTiming"]["ArbitrationPhase"] = propertyAction25;
      Action<XElement, IFBModelObject> propertyAction26 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node27 = nodeObject as ICANChannelBitTiming;
        if (node27 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANChannelBitTiming", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        var tagForElement1 = element1.Element("DataPhase");
        if (tagForElement1 == null)
        {
          return;
        }
        issues.AddRange(tagForElement1.YieldIssuesForUnknownTags(node27, "CANBitTiming"));
        var subElementTag1 = tagForElement1.Element("CANBitTiming");
        if (subElementTag1 != null)
        {
          var node145 = CANBindingTagModelFactory.CreateCANBitTiming();
          node27.DataPhase = node145;
          Parse(node145, subElementTag1);
        }
      };
      loadPropertyActions["ICANChannelBitTiming"]["DataPhase"] = propertyAction26;
      if (!loadPropertyActions.ContainsKey("IMappedPDUReference"))
      {
        loadPropertyActions["IMappedPDUReference"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      Action<XElement, IFBModelObject> propertyAction27 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node28 = nodeObject as IMappedPDUReference;
        if (node28 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected IMappedPDUReference", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        var mappedPDUPropertyPath = element1.ParseAttribute<string>("MappedPDU", issues);
        actions.Add(delegate ()
        {
          node28.MappedPDU = objectFromPath.Resolve<IMappedPDU>(mappedPDUPropertyPath, node28, "Property 'MappedPDU'", issues);
        });
      };
      loadPropertyActions["IMappedPDUReference"]["MappedPDU"] = propertyAction27;
      if (!loadPropertyActions.ContainsKey("ICANFrame"))
      {
        loadPropertyActions["ICANFrame"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      Action<XElement, IFBModelObject> propertyAction28 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node29 = nodeObject as ICANFrame;
        if (node29 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANFrame", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // ID is the only CANFrame scalar parsed as uint. The others are int.
        node29.ID = element1.ParseAttribute<uint>("ID", null, issues);
      };
      loadPropertyActions["ICANFrame"]["ID"] = propertyAction28;
      Action<XElement, IFBModelObject> propertyAction29 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node30 = nodeObject as ICANFrame;
        if (node30 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANFrame", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // The wrapper name "MappedPDUs" is shared with ICommonCoreApi, but here its children are
        // MappedPDUReference elements, which hold only a path to a MappedPDU.
        var tagForList1 = element1.Element("MappedPDUs");
        issues.AddRange(tagForList1.YieldIssuesForUnknownTags(node30, "MappedPDUReference"));
        if (tagForList1 != null)
        {
          var list1 = node30.MappedPDUs;
          if (list1 != null)
          {
            foreach (var listElement1 in tagForList1.Elements("MappedPDUReference"))
            {
              var node149 = CANBindingTagModelFactory.CreateMappedPDUReference();
              Parse(node149, listElement1);
              list1.AddElement(node149);
            }
          }
        };
      };
      loadPropertyActions["ICANFrame"]["MappedPDUs"] = propertyAction29;
      Action<XElement, IFBModelObject> propertyAction30 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node31 = nodeObject as ICANFrame;
        if (node31 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANFrame", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node31.FrameName = element1.ParseAttribute<string>("FrameName", null, issues);
      };
      loadPropertyActions["ICANFrame"]["FrameName"] = propertyAction30;
      Action<XElement, IFBModelObject> propertyAction31 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node32 = nodeObject as ICANFrame;
        if (node32 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANFrame", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node32.Length = element1.ParseAttribute<int>("Length", null, issues);
      };
      loadPropertyActions["ICANFrame"]["Length"] = propertyAction31;
      Action<XElement, IFBModelObject> propertyAction32 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node33 = nodeObject as ICANFrame;
        if (node33 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANFrame", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node33.FDF = element1.ParseAttribute<int>("FDF", null, issues);
      };
      loadPropertyActions["ICANFrame"]["FDF"] = propertyAction32;
      Action<XElement, IFBModelObject> propertyAction33 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node34 = nodeObject as ICANFrame;
        if (node34 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANFrame", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node34.BRS = element1.ParseAttribute<int>("BRS", null, issues);
      };
      loadPropertyActions["ICANFrame"]["BRS"] = propertyAction33;
      if (!loadPropertyActions.ContainsKey("ICommonCoreApi"))
      {
        loadPropertyActions["ICommonCoreApi"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      Action<XElement, IFBModelObject> propertyAction34 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node35 = nodeObject as ICommonCoreApi;
        if (node35 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICommonCoreApi", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        node35.ID = element1.ParseAttribute<uint>("ID", null, issues);
      };
      loadPropertyActions["ICommonCoreApi"]["ID"] = propertyAction34;
      Action<XElement, IFBModelObject> propertyAction35 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node36 = nodeObject as ICommonCoreApi;
        if (node36 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICommonCoreApi", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // The XML tag here is "ContainedPdus", with a lowercase "dus", while IContainerPDU uses
        // "ContainedPDUs". XML names are case-sensitive, so each spelling must match exactly what
        // the matching Visit overload writes.
        var tagForList2 = element1.Element("ContainedPdus");
        issues.AddRange(tagForList2.YieldIssuesForUnknownTags(node36, "ContainedPDU"));
        if (tagForList2 != null)
        {
          var list2 = node36.ContainedPdus;
          if (list2 != null)
          {
            foreach (var listElement2 in tagForList2.Elements("ContainedPDU"))
            {
              var node157 = CANBindingTagModelFactory.CreateContainedPDU();
              Parse(node157, listElement2);
              list2.AddElement(node157);
            }
          }
        };
      };
      loadPropertyActions["ICommonCoreApi"]["ContainedPdus"] = propertyAction35;
      Action<XElement, IFBModelObject> propertyAction36 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node37 = nodeObject as ICommonCoreApi;
        if (node37 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICommonCoreApi", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        var tagForList3 = element1.Element("ContainerPdus");
        issues.AddRange(tagForList3.YieldIssuesForUnknownTags(node37, "ContainerPDU"));
        if (tagForList3 != null)
        {
          var list3 = node37.ContainerPdus;
          if (list3 != null)
          {
            foreach (var listElement3 in tagForList3.Elements("ContainerPDU"))
            {
              var node161 = CANBindingTagModelFactory.CreateContainerPDU();
              Parse(node161, listElement3);
              list3.AddElement(node161);
            }
          }
        };
      };
      loadPropertyActions["ICommonCoreApi"]["ContainerPdus"] = propertyAction36;
      Action<XElement, IFBModelObject> propertyAction37 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node38 = nodeObject as ICommonCoreApi;
        if (node38 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICommonCoreApi", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        var tagForList4 = element1.Element("MappedPDUs");
        issues.AddRange(tagForList4.YieldIssuesForUnknownTags(node38, "MappedPDU"));
        if (tagForList4 != null)
        {
          var list4 = node38.MappedPDUs;
          if (list4 != null)
          {
            foreach (var listElement4 in tagForList4.Elements("MappedPDU"))
            {
              var node165 = CANBindingTagModelFactory.CreateMappedPDU();
              Parse(node165, listElement4);
              list4.AddElement(node165);
            }
          }
        };
      };
      loadPropertyActions["ICommonCoreApi"]["MappedPDUs"] = propertyAction37;
      if (!loadPropertyActions.ContainsKey("ICANBindingApi"))
      {
        loadPropertyActions["ICANBindingApi"] = new Dictionary<string, Action<XElement, IFBModelObject>>();
      }
      Action<XElement, IFBModelObject> propertyAction38 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node39 = nodeObject as ICANBindingApi;
        if (node39 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANBindingApi", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // The root's CommonCore is a single child wrapped like the bit-timing phases, with one
        // CommonCoreApi element inside a "CommonCore" tag.
        var tagForElement2 = element1.Element("CommonCore");
        if (tagForElement2 == null)
        {
          return;
        }
        issues.AddRange(tagForElement2.YieldIssuesForUnknownTags(node39, "CommonCoreApi"));
        var subElementTag2 = tagForElement2.Element("CommonCoreApi");
        if (subElementTag2 != null)
        {
          var node170 = CANBindingTagModelFactory.CreateCommonCoreApi();
          node39.CommonCore = node170;
          Parse(node170, subElementTag2);
        }
      };
      loadPropertyActions["ICANBindingApi"]["CommonCore"] = propertyAction38;
      Action<XElement, IFBModelObject> propertyAction39 = delegate(XElement element1, IFBModelObject nodeObject) {
        var node40 = nodeObject as ICANBindingApi;
        if (node40 == null)
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.InvalidXmlAttributePathStructure, Description = "Element is not of correct type for its path, expected ICANBindingApi", AffectedElements = new List<IFBModelObject>() { nodeObject } });
          return;
        }
        // Each CANFrame child under the wrapper becomes a new frame that is parsed and appended to
        // CANFrameBindings.
        var tagForList5 = element1.Element("CANFrameBindings");
        issues.AddRange(tagForList5.YieldIssuesForUnknownTags(node40, "CANFrame"));
        if (tagForList5 != null)
        {
          var list5 = node40.CANFrameBindings;
          if (list5 != null)
          {
            foreach (var listElement5 in tagForList5.Elements("CANFrame"))
            {
              var node174 = CANBindingTagModelFactory.CreateCANFrame();
              Parse(node174, listElement5);
              list5.AddElement(node174);
            }
          }
        };
      };
      loadPropertyActions["ICANBindingApi"]["CANFrameBindings"] = propertyAction39;
    }
    /// <summary>
    /// Runs the IContainedPDU property delegates in a fixed order, then the shared Name and Comment
    /// handling, then the unknown-attribute check. No unknown-tag check is made for this element,
    /// because it has no child elements of its own.
    /// </summary>
    public void Parse(IContainedPDU node, XElement element)
    {
      loadPropertyActions["IContainedPDU"]["PDU"](element, node);
      loadPropertyActions["IContainedPDU"]["TxPduTrigger"](element, node);
      loadPropertyActions["IContainedPDU"]["TxPduSendTimeout"](element, node);
      loadPropertyActions["IContainedPDU"]["LongHeader"](element, node);
      loadPropertyActions["IContainedPDU"]["ShortHeader"](element, node);
      LoadFunctionBusObjectProperties(node, element);
      // Name and Comment are listed because LoadFunctionBusObjectProperties reads them. Any
      // attribute not in this array is reported by YieldIssuesForUnknownAttributes.
      var knownAttributesForElement = new String[] { "PDU", "TxPduTrigger", "TxPduSendTimeout", "LongHeader", "ShortHeader", "Name", "Comment" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
    }
    /// <summary>
    /// ContainedPDUs runs last among the property delegates, so the container's scalars are already
    /// set when its children are parsed.
    /// </summary>
    public void Parse(IContainerPDU node, XElement element)
    {
      loadPropertyActions["IContainerPDU"]["HeaderSize"](element, node);
      loadPropertyActions["IContainerPDU"]["TxTriggerMode"](element, node);
      loadPropertyActions["IContainerPDU"]["TxFirstPduTrigger"](element, node);
      loadPropertyActions["IContainerPDU"]["TxSizeThreshold"](element, node);
      loadPropertyActions["IContainerPDU"]["TxSendTimeout"](element, node);
      loadPropertyActions["IContainerPDU"]["TxConfirmationTimeout"](element, node);
      loadPropertyActions["IContainerPDU"]["QueueSize"](element, node);
      loadPropertyActions["IContainerPDU"]["ContainerName"](element, node);
      loadPropertyActions["IContainerPDU"]["Length"](element, node);
      loadPropertyActions["IContainerPDU"]["RxAcceptContainedPDU"](element, node);
      loadPropertyActions["IContainerPDU"]["ContainedPDUs"](element, node);
      LoadFunctionBusObjectProperties(node, element);
      var knownAttributesForElement = new String[] { "HeaderSize", "TxTriggerMode", "TxFirstPduTrigger", "TxSizeThreshold", "TxSendTimeout", "TxConfirmationTimeout", "QueueSize", "ContainerName", "Length", "RxAcceptContainedPDU", "Name", "Comment" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
      // The child list wrapper is the only tag allowed directly under ContainerPDU.
      var knownTagsForElement = new String[] { "ContainedPDUs" };
      issues.AddRange(element.YieldIssuesForUnknownTags(node, knownTagsForElement));
    }
    /// <summary>
    /// Two of the four properties here are cross references, so parsing one MappedPDU queues up to
    /// two deferred resolve actions.
    /// </summary>
    public void Parse(IMappedPDU node, XElement element)
    {
      loadPropertyActions["IMappedPDU"]["PDU"](element, node);
      loadPropertyActions["IMappedPDU"]["ContainerPDU"](element, node);
      loadPropertyActions["IMappedPDU"]["Offset"](element, node);
      loadPropertyActions["IMappedPDU"]["UpdateBitPosition"](element, node);
      LoadFunctionBusObjectProperties(node, element);
      var knownAttributesForElement = new String[] { "PDU", "ContainerPDU", "Offset", "UpdateBitPosition", "Name", "Comment" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
    }
    public void Parse(ICANBitTiming node, XElement element)
    {
      loadPropertyActions["ICANBitTiming"]["TSEG1"](element, node);
      loadPropertyActions["ICANBitTiming"]["TSEG2"](element, node);
      loadPropertyActions["ICANBitTiming"]["SJW"](element, node);
      loadPropertyActions["ICANBitTiming"]["QuarzFrequency"](element, node);
      LoadFunctionBusObjectProperties(node, element);
      var knownAttributesForElement = new String[] { "TSEG1", "TSEG2", "SJW", "QuarzFrequency", "Name", "Comment" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
    }
    /// <summary>
    /// Only Namespace is an attribute here. The two phases are child tags and are checked with the
    /// known-tags list instead.
    /// </summary>
    public void Parse(ICANChannelBitTiming node, XElement element)
    {
      loadPropertyActions["ICANChannelBitTiming"]["Namespace"](element, node);
      loadPropertyActions["ICANChannelBitTiming"]["ArbitrationPhase"](element, node);
      loadPropertyActions["ICANChannelBitTiming"]["DataPhase"](element, node);
      LoadFunctionBusObjectProperties(node, element);
      var knownAttributesForElement = new String[] { "Namespace", "Name", "Comment" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
      var knownTagsForElement = new String[] { "ArbitrationPhase", "DataPhase" };
      issues.AddRange(element.YieldIssuesForUnknownTags(node, knownTagsForElement));
    }
    /// <summary>
    /// The single property is a reference, so this element's content is otherwise just Name and
    /// Comment.
    /// </summary>
    public void Parse(IMappedPDUReference node, XElement element)
    {
      loadPropertyActions["IMappedPDUReference"]["MappedPDU"](element, node);
      LoadFunctionBusObjectProperties(node, element);
      var knownAttributesForElement = new String[] { "MappedPDU", "Name", "Comment" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
    }
    /// <summary>
    /// MappedPDUs is checked as a tag rather than an attribute, which is why it appears in the
    /// second known-names array and not the first.
    /// </summary>
    public void Parse(ICANFrame node, XElement element)
    {
      loadPropertyActions["ICANFrame"]["ID"](element, node);
      loadPropertyActions["ICANFrame"]["MappedPDUs"](element, node);
      loadPropertyActions["ICANFrame"]["FrameName"](element, node);
      loadPropertyActions["ICANFrame"]["Length"](element, node);
      loadPropertyActions["ICANFrame"]["FDF"](element, node);
      loadPropertyActions["ICANFrame"]["BRS"](element, node);
      LoadFunctionBusObjectProperties(node, element);
      var knownAttributesForElement = new String[] { "ID", "FrameName", "Length", "FDF", "BRS", "Name", "Comment" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
      var knownTagsForElement = new String[] { "MappedPDUs" };
      issues.AddRange(element.YieldIssuesForUnknownTags(node, knownTagsForElement));
    }
    /// <summary>
    /// All three lists are child tags, and ID is the only own attribute besides Name and Comment.
    /// </summary>
    public void Parse(ICommonCoreApi node, XElement element)
    {
      loadPropertyActions["ICommonCoreApi"]["ID"](element, node);
      loadPropertyActions["ICommonCoreApi"]["ContainedPdus"](element, node);
      loadPropertyActions["ICommonCoreApi"]["ContainerPdus"](element, node);
      loadPropertyActions["ICommonCoreApi"]["MappedPDUs"](element, node);
      LoadFunctionBusObjectProperties(node, element);
      var knownAttributesForElement = new String[] { "ID", "Name", "Comment" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
      var knownTagsForElement = new String[] { "ContainedPdus", "ContainerPdus", "MappedPDUs" };
      issues.AddRange(element.YieldIssuesForUnknownTags(node, knownTagsForElement));
    }
    /// <summary>
    /// The root gets its provider type and library part from this provider instead of from the XML.
    /// It does not call LoadFunctionBusObjectProperties, so it receives no Name, Comment or new Id
    /// here.
    /// </summary>
    public void Parse(ICANBindingApi node, XElement element)
    {
      node.ProviderType = ProviderType;
      node.Part = part;
      loadPropertyActions["ICANBindingApi"]["CommonCore"](element, node);
      loadPropertyActions["ICANBindingApi"]["CANFrameBindings"](element, node);
      // Provider and Creator are written on save and accepted here, so they raise no
      // unknown-attribute warning. This method does not read either value.
      var knownAttributesForElement = new String[] { "Provider", "Creator" };
      issues.AddRange(element.YieldIssuesForUnknownAttributes(node, knownAttributesForElement));
      var knownTagsForElement = new String[] { "CommonCore", "CANFrameBindings" };
      issues.AddRange(element.YieldIssuesForUnknownTags(node, knownTagsForElement));
    }
    /// <summary>
    /// Called by every Parse overload except the root's. Name and Comment come from attributes.
    /// </summary>
    private void LoadFunctionBusObjectProperties(IFunctionBusObject node, XElement element)
    {
      node.Name = element.ParseAttribute<String>("Name", issues);
      node.Comment = element.ParseAttribute<String>("Comment", issues);
      // The Id is not stored in the XML. Each load assigns a fresh value from IdGenerator, so the
      // same element gets a new Id on every load.
      node.Id = IdGenerator.GetNextId();
    }


    /// <summary>
    /// Writes nothing for an info object that is not an ICANBindingApi, but still returns OK along
    /// with a copy of the collected issues, and then clears the shared list.
    /// </summary>
    public FunctionBusLibraryResult StoreAdditionalInfoToFile(IProviderSpecificInfo node, XmlWriter xmlWriter, out List<IValidationIssue> issues)
    {
      if (node is ICANBindingApi)
      {
        Visit(node as ICANBindingApi, xmlWriter);
      }
      issues = new List<IValidationIssue>(this.issues);
      this.issues.Clear();
      return Vector.CANoe.FunctionBus.FunctionBusLibraryResult.OK;
    }

    /// <summary>
    /// Replaces the shared issues field for every phase, so later warnings from this provider,
    /// including those from saving, go into the caller's list or a new empty one.
    /// </summary>
    public IAdditionalInfoVisitor CreateVisitor(ILibraryVisitor visitor, VisitPhase phase, List<IValidationIssue> issues)
    {
      this.issues = issues != null ? issues : new List<IValidationIssue>();
      if (phase == VisitPhase.Remove)
      {
        // The Remove phase gets the list stored above, so a null passed in does not reach it.
        return new RemoveInvalidObjectsVisitor(visitor, this.issues);
      }
      // Reference reset does not take an issues list.
      if (phase == VisitPhase.ClearReferences)
      {
        return new ResetReferencesVisitor(visitor);
      }
      // Every other phase gets the issues argument exactly as passed in.
      return new SimpleVisitor(visitor, phase, issues);
    }

    /// <summary>
    /// Writes a ContainedPDU element with the PDU reference as a path attribute, followed by the
    /// int scalars and then Name and Comment. The element is closed here, so the caller only adds
    /// wrapper tags around it.
    /// </summary>
    public void Visit(IContainedPDU node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("ContainedPDU");
      var propertyValue0 = node.PDU;
      if (propertyValue0 != null)
      {
        // A reference can be stored only through the target's path. When the path is null, empty
        // or only spaces, the attribute is skipped and a PersistencyDataLoss warning names both
        // the target and this node. A null reference writes neither an attribute nor a warning.
        if(!string.IsNullOrWhiteSpace(propertyValue0.Path))
        {
          xmlWriter.WriteAttributeString("PDU", propertyValue0.Path);
        }
        else
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.PersistencyDataLoss, Description = node.ObjectName() + ": A cross reference cannot be persisted, because the target object does not have a path. Information is irrevocably lost.", AffectedElements = new List<IFBModelObject>() { propertyValue0, node } });
        }
      }
      xmlWriter.WriteAttributeString("TxPduTrigger", node.TxPduTrigger.ToInvariantString());
      xmlWriter.WriteAttributeString("TxPduSendTimeout", node.TxPduSendTimeout.ToInvariantString());
      xmlWriter.WriteAttributeString("LongHeader", node.LongHeader.ToInvariantString());
      xmlWriter.WriteAttributeString("ShortHeader", node.ShortHeader.ToInvariantString());
      WriteFunctionBusObjectProperties(node, xmlWriter);
      xmlWriter.WriteEndElement();
    }
    /// <summary>
    /// Attributes are written in the same names the IContainerPDU delegates read, so a saved
    /// container loads back through the same table.
    /// </summary>
    public void Visit(IContainerPDU node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("ContainerPDU");
      xmlWriter.WriteAttributeString("HeaderSize", node.HeaderSize.ToInvariantString());
      xmlWriter.WriteAttributeString("TxTriggerMode", node.TxTriggerMode.ToInvariantString());
      xmlWriter.WriteAttributeString("TxFirstPduTrigger", node.TxFirstPduTrigger.ToInvariantString());
      xmlWriter.WriteAttributeString("TxSizeThreshold", node.TxSizeThreshold.ToInvariantString());
      xmlWriter.WriteAttributeString("TxSendTimeout", node.TxSendTimeout.ToInvariantString());
      xmlWriter.WriteAttributeString("TxConfirmationTimeout", node.TxConfirmationTimeout.ToInvariantString());
      xmlWriter.WriteAttributeString("QueueSize", node.QueueSize.ToInvariantString());
      var propertyValue12 = node.ContainerName;
      // Skipping null and empty values here pairs with the loader, which simply finds the
      // attribute missing.
      if (propertyValue12 != null &&  propertyValue12 != "")
      {
        xmlWriter.WriteAttributeString("ContainerName", propertyValue12.ToInvariantString());
      }
      xmlWriter.WriteAttributeString("Length", node.Length.ToInvariantString());
      xmlWriter.WriteAttributeString("RxAcceptContainedPDU", node.RxAcceptContainedPDU.ToInvariantString());
      // All attributes, including Name and Comment, must be written before the first child
      // element, because an XmlWriter cannot add attributes to an element once its content has
      // started.
      WriteFunctionBusObjectProperties(node, xmlWriter);
      var list0 = node.ContainedPDUs;
      // An empty list writes no wrapper. On load, a missing wrapper adds nothing, so an empty list
      // round-trips as empty.
      if (list0.Any())
      {
        xmlWriter.WriteStartElement("ContainedPDUs");
        foreach (var element0 in list0)
        {
          // Null entries in the list are dropped from the output.
          if (element0 != null)
          {
            Visit(element0, xmlWriter);
          }
        }
        xmlWriter.WriteEndElement();
      }
      xmlWriter.WriteEndElement();
    }
    /// <summary>
    /// Both references follow the same path-or-warning rule. Each one can produce its own warning,
    /// so one MappedPDU can add two.
    /// </summary>
    public void Visit(IMappedPDU node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("MappedPDU");
      var propertyValue15 = node.PDU;
      if (propertyValue15 != null)
      {
        if(!string.IsNullOrWhiteSpace(propertyValue15.Path))
        {
          xmlWriter.WriteAttributeString("PDU", propertyValue15.Path);
        }
        else
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.PersistencyDataLoss, Description = node.ObjectName() + ": A cross reference cannot be persisted, because the target object does not have a path. Information is irrevocably lost.", AffectedElements = new List<IFBModelObject>() { propertyValue15, node } });
        }
      }
      var propertyValue16 = node.ContainerPDU;
      if (propertyValue16 != null)
      {
        if(!string.IsNullOrWhiteSpace(propertyValue16.Path))
        {
          xmlWriter.WriteAttributeString("ContainerPDU", propertyValue16.Path);
        }
        else
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.PersistencyDataLoss, Description = node.ObjectName() + ": A cross reference cannot be persisted, because the target object does not have a path. Information is irrevocably lost.", AffectedElements = new List<IFBModelObject>() { propertyValue16, node } });
        }
      }
      xmlWriter.WriteAttributeString("Offset", node.Offset.ToInvariantString());
      xmlWriter.WriteAttributeString("UpdateBitPosition", node.UpdateBitPosition.ToInvariantString());
      WriteFunctionBusObjectProperties(node, xmlWriter);
      xmlWriter.WriteEndElement();
    }
    /// <summary>
    /// Only int scalars and Name and Comment. This element has no children.
    /// </summary>
    public void Visit(ICANBitTiming node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("CANBitTiming");
      xmlWriter.WriteAttributeString("TSEG1", node.TSEG1.ToInvariantString());
      xmlWriter.WriteAttributeString("TSEG2", node.TSEG2.ToInvariantString());
      xmlWriter.WriteAttributeString("SJW", node.SJW.ToInvariantString());
      xmlWriter.WriteAttributeString("QuarzFrequency", node.QuarzFrequency.ToInvariantString());
      WriteFunctionBusObjectProperties(node, xmlWriter);
      xmlWriter.WriteEndElement();
    }
    /// <summary>
    /// Each phase is written as a wrapper tag holding one CANBitTiming element, which matches the
    /// nested lookup in the ArbitrationPhase and DataPhase delegates. A null phase writes no
    /// wrapper at all.
    /// </summary>
    public void Visit(ICANChannelBitTiming node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("CANChannelBitTiming");
      var propertyValue23 = node.Namespace;
      if (propertyValue23 != null &&  propertyValue23 != "")
      {
        xmlWriter.WriteAttributeString("Namespace", propertyValue23.ToInvariantString());
      }
      WriteFunctionBusObjectProperties(node, xmlWriter);
      if (node.ArbitrationPhase != null)
      {
        var element0 = node.ArbitrationPhase;
        if(element0 != null)
        {
          xmlWriter.WriteStartElement("ArbitrationPhase");
          Visit(element0, xmlWriter);
          xmlWriter.WriteEndElement();
        }
      }
      if (node.DataPhase != null)
      {
        var element1 = node.DataPhase;
        if(element1 != null)
        {
          xmlWriter.WriteStartElement("DataPhase");
          Visit(element1, xmlWriter);
          xmlWriter.WriteEndElement();
        }
      }
      xmlWriter.WriteEndElement();
    }
    /// <summary>
    /// Writes only the MappedPDU reference path, plus Name and Comment.
    /// </summary>
    public void Visit(IMappedPDUReference node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("MappedPDUReference");
      var propertyValue24 = node.MappedPDU;
      if (propertyValue24 != null)
      {
        if(!string.IsNullOrWhiteSpace(propertyValue24.Path))
        {
          xmlWriter.WriteAttributeString("MappedPDU", propertyValue24.Path);
        }
        else
        {
          issues.Add(new ValidationIssue() { Severity = SeverityLevel.Warning, Type = IssueType.PersistencyDataLoss, Description = node.ObjectName() + ": A cross reference cannot be persisted, because the target object does not have a path. Information is irrevocably lost.", AffectedElements = new List<IFBModelObject>() { propertyValue24, node } });
        }
      }
      WriteFunctionBusObjectProperties(node, xmlWriter);
      xmlWriter.WriteEndElement();
    }
    /// <summary>
    /// FrameName is optional like the other strings, while ID, Length, FDF and BRS are always
    /// written. The MappedPDUReference children follow the attributes inside a "MappedPDUs"
    /// wrapper.
    /// </summary>
    public void Visit(ICANFrame node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("CANFrame");
      xmlWriter.WriteAttributeString("ID", node.ID.ToInvariantString());
      var propertyValue26 = node.FrameName;
      if (propertyValue26 != null &&  propertyValue26 != "")
      {
        xmlWriter.WriteAttributeString("FrameName", propertyValue26.ToInvariantString());
      }
      xmlWriter.WriteAttributeString("Length", node.Length.ToInvariantString());
      xmlWriter.WriteAttributeString("FDF", node.FDF.ToInvariantString());
      xmlWriter.WriteAttributeString("BRS", node.BRS.ToInvariantString());
      WriteFunctionBusObjectProperties(node, xmlWriter);
      var list1 = node.MappedPDUs;
      if (list1.Any())
      {
        xmlWriter.WriteStartElement("MappedPDUs");
        foreach (var element1 in list1)
        {
          if (element1 != null)
          {
            Visit(element1, xmlWriter);
          }
        }
        xmlWriter.WriteEndElement();
      }
      xmlWriter.WriteEndElement();
    }
    /// <summary>
    /// The three lists are written in the order ContainedPdus, ContainerPdus, MappedPDUs, each
    /// under a wrapper with the exact spelling that Parse(ICommonCoreApi) and its delegates look
    /// for.
    /// </summary>
    public void Visit(ICommonCoreApi node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("CommonCoreApi");
      xmlWriter.WriteAttributeString("ID", node.ID.ToInvariantString());
      WriteFunctionBusObjectProperties(node, xmlWriter);
      var list2 = node.ContainedPdus;
      if (list2.Any())
      {
        xmlWriter.WriteStartElement("ContainedPdus");
        foreach (var element2 in list2)
        {
          if (element2 != null)
          {
            Visit(element2, xmlWriter);
          }
        }
        xmlWriter.WriteEndElement();
      }
      var list3 = node.ContainerPdus;
      if (list3.Any())
      {
        xmlWriter.WriteStartElement("ContainerPdus");
        foreach (var element3 in list3)
        {
          if (element3 != null)
          {
            Visit(element3, xmlWriter);
          }
        }
        xmlWriter.WriteEndElement();
      }
      var list4 = node.MappedPDUs;
      if (list4.Any())
      {
        xmlWriter.WriteStartElement("MappedPDUs");
        foreach (var element4 in list4)
        {
          if (element4 != null)
          {
            Visit(element4, xmlWriter);
          }
        }
        xmlWriter.WriteEndElement();
      }
      xmlWriter.WriteEndElement();
    }
    /// <summary>
    /// Root writer. It writes the Provider and Creator attributes, then CommonCore, then
    /// CANFrameBindings. Everything below is reached through the typed Visit overloads.
    /// </summary>
    public void Visit(ICANBindingApi node, XmlWriter xmlWriter)
    {
      xmlWriter.WriteStartElement("CANBindingApi");
      // The cast gives the argument the static type IProviderSpecificInfo, so overload resolution
      // picks the private attribute writer. Without it, this same overload would be chosen again
      // and would recurse without end.
      Visit(node as IProviderSpecificInfo, xmlWriter);
      if (node.CommonCore != null)
      {
        var element0 = node.CommonCore;
        if(element0 != null)
        {
          xmlWriter.WriteStartElement("CommonCore");
          Visit(element0, xmlWriter);
          xmlWriter.WriteEndElement();
        }
      }
      var list5 = node.CANFrameBindings;
      if (list5.Any())
      {
        xmlWriter.WriteStartElement("CANFrameBindings");
        foreach (var element5 in list5)
        {
          if (element5 != null)
          {
            Visit(element5, xmlWriter);
          }
        }
        xmlWriter.WriteEndElement();
      }
      xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Shared by every Visit overload except the root's. Each attribute is written only when it is
    /// non-null and non-empty.
    /// </summary>
    private void WriteFunctionBusObjectProperties(IFunctionBusObject node, XmlWriter xmlWriter)
    {
      var propertyValue31 = node.Name;
      if (propertyValue31 != null &&  propertyValue31 != "")
      {
        xmlWriter.WriteAttributeString("Name", propertyValue31.ToInvariantString());
      }
      var propertyValue32 = node.Comment;
      if (propertyValue32 != null &&  propertyValue32 != "")
      {
        xmlWriter.WriteAttributeString("Comment", propertyValue32.ToInvariantString());
      }
    }
    /// <summary>
    /// Writes only the two root attributes. It must be called right after the root start tag,
    /// before any child element.
    /// </summary>
    private void Visit(IProviderSpecificInfo info, XmlWriter xmlWriter)
    {
      xmlWriter.WriteAttributeString("Provider", info.ProviderType.ToInvariantString());
      xmlWriter.WriteAttributeString("Creator", info.Creator.ToInvariantString());
    }

    /// <summary>
    /// Merging is delegated entirely to CANBindingApiMerger. As in InitializeForLoad,
    /// objectsFromPath is converted with "as" and becomes null if it is not a
    /// MultiDictionary&lt;string, object&gt;.
    /// </summary>
    public IMerger CreateMerger(Dictionary<DefinitionProvider, IMerger> providerMergers, List<Action> actions, List<Action> laterActions, object objectsFromPath, Dictionary<object, string> pathFromObject, List<ConflictInfo> conflicts, List<IValidationIssue> issues)
    {
      return new CANBindingApiMerger(providerMergers, actions, laterActions, conflicts, issues, objectsFromPath as MultiDictionary<string, object>, pathFromObject);
    }

    /// <summary>
    /// A fixed value that Parse(ICANBindingApi) copies onto each loaded root.
    /// </summary>
    public DefinitionProvider ProviderType
    {
      get
      {
        return DefinitionProvider.CANBindingAPI;
      }
    }
  }
}
