// Stand-in for the host program's function-bus library (not the real host): the persistency
// helpers that a provider plug-in uses to read XML, resolve paths and carry visitor data.
// See README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Vector.CANoe.FunctionBus.Persistency.Helpers
{
    /// <summary>
    /// A map that keeps several values under one key, in the order they were added.
    /// </summary>
    public class MultiDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, List<TValue>> mValues = new Dictionary<TKey, List<TValue>>();

        /// <summary>
        /// Adds a value under the key, after those already there; a value already there stays
        /// where it is.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            List<TValue> values;
            if (!mValues.TryGetValue(key, out values))
            {
                values = new List<TValue>();
                mValues[key] = values;
            }
            if (!values.Contains(value))
            {
                values.Add(value);
            }
        }

        /// <summary>
        /// Gets the values under the key, none if there are none.
        /// </summary>
        public IEnumerable<TValue> Get(TKey key)
        {
            List<TValue> values;
            return mValues.TryGetValue(key, out values) ? values : Enumerable.Empty<TValue>();
        }
    }

    /// <summary>
    /// Helpers for reading XML and resolving paths.
    /// </summary>
    public static class PersistencyExtensions
    {
        /// <summary>
        /// Finds the object of type T registered latest under the path. A null or empty path gives
        /// null; a path with no such object gives null and a warning that names the label and the
        /// path.
        /// </summary>
        public static T Resolve<T>(this MultiDictionary<string, object> objectsFromPath, string path, IFBModelObject context, string label, List<IValidationIssue> issues) where T : class
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            var found = objectsFromPath.Get(path).OfType<T>().LastOrDefault();
            if (found == null)
            {
                issues.Add(Warning(IssueType.UnresolvedReference, label + ": the path '" + path + "' names no " + typeof(T).Name + ".", context));
            }
            return found;
        }

        /// <summary>
        /// Reads an attribute in the invariant culture. A missing attribute gives the type's
        /// default; a value that does not convert gives the default and a warning.
        /// </summary>
        public static T ParseAttribute<T>(this XElement element, string name, List<IValidationIssue> issues)
        {
            return element.ParseAttribute<T>(name, null, issues);
        }

        /// <summary>
        /// Reads an attribute with the given format, or the invariant culture when it is null.
        /// </summary>
        public static T ParseAttribute<T>(this XElement element, string name, IFormatProvider formatProvider, List<IValidationIssue> issues)
        {
            var attribute = element.Attribute(name);
            if (attribute == null)
            {
                return default(T);
            }
            try
            {
                return (T)Convert.ChangeType(attribute.Value, typeof(T), formatProvider ?? CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                issues.Add(Warning(IssueType.InvalidAttributeValue, "Attribute '" + name + "' of element '" + element.Name + "' has the value '" + attribute.Value + "', which is no " + typeof(T).Name + "; the default is taken.", null));
                return default(T);
            }
        }

        /// <summary>
        /// Gives one warning for each child element whose name is not known. A null element gives
        /// none.
        /// </summary>
        public static IEnumerable<IValidationIssue> YieldIssuesForUnknownTags(this XElement element, IFBModelObject node, params string[] known)
        {
            return element == null ? Enumerable.Empty<IValidationIssue>() : Unknown(element.Elements().Select(child => child.Name), "child element", IssueType.UnknownElement, element, node, known);
        }

        /// <summary>
        /// Gives one warning for each attribute whose name is not known.
        /// </summary>
        public static IEnumerable<IValidationIssue> YieldIssuesForUnknownAttributes(this XElement element, IFBModelObject node, params string[] known)
        {
            return Unknown(element.Attributes().Select(attribute => attribute.Name), "attribute", IssueType.UnknownAttribute, element, node, known);
        }

        /// <summary>
        /// Writes a value in the invariant culture.
        /// </summary>
        public static string ToInvariantString(this object value)
        {
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static IEnumerable<IValidationIssue> Unknown(IEnumerable<XName> names, string kind, IssueType type, XElement element, IFBModelObject node, string[] known)
        {
            return names.Where(name => !known.Contains(name.ToString())).Select(name => Warning(type, "Unknown " + kind + " '" + name + "' in element '" + element.Name + "' is ignored.", node)).ToList();
        }

        private static IValidationIssue Warning(IssueType type, string description, IFBModelObject node)
        {
            return new ValidationIssue { Severity = SeverityLevel.Warning, Type = type, Description = description, AffectedElements = node == null ? new List<IFBModelObject>() : new List<IFBModelObject> { node } };
        }
    }

    /// <summary>
    /// The data of a ClearReferences walk: the visitor queues into Actions one re-link for each
    /// reference, which resolves through ObjectsFromPath and reports into Issues.
    /// </summary>
    public class ResetReferencesData
    {
        public ResetReferencesData(List<Action> actions, MultiDictionary<string, object> objectsFromPath, List<IValidationIssue> issues)
        {
            Actions = actions;
            ObjectsFromPath = objectsFromPath;
            Issues = issues;
        }

        public List<Action> Actions { get; private set; }
        public MultiDictionary<string, object> ObjectsFromPath { get; private set; }
        public List<IValidationIssue> Issues { get; private set; }
    }

    /// <summary>
    /// The data of a Remove walk: the verdict on the object under visit, the objects removed so
    /// far, and the path of the object under visit for the messages.
    /// </summary>
    public class RemoveIncompleteObjectsData
    {
        public bool isObjectIncomplete;
        public string lastInvalidMember;
        public HashSet<object> removedObjects = new HashSet<object>();
        public string currentObjectPath;
        private readonly Stack<string> mLastPaths = new Stack<string>();

        /// <summary>
        /// Starts at the path of the object that is checked.
        /// </summary>
        public RemoveIncompleteObjectsData(string startPath)
        {
            currentObjectPath = startPath;
        }

        public void AddRemovedObject(object obj)
        {
            removedObjects.Add(obj);
        }

        /// <summary>
        /// Steps into the child held in the member.
        /// </summary>
        public void UpdateCurrentPath(object obj, string member)
        {
            mLastPaths.Push(currentObjectPath);
            currentObjectPath += "." + member;
        }

        /// <summary>
        /// Steps into the child at the index of the list held in the member.
        /// </summary>
        public void UpdateCurrentPath(object obj, string member, uint index)
        {
            UpdateCurrentPath(obj, member + "[" + index + "]");
        }

        /// <summary>
        /// Steps back out of the child last stepped into.
        /// </summary>
        public void RestoreLastPath()
        {
            currentObjectPath = mLastPaths.Pop();
        }
    }
}
