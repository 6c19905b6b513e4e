// Stand-in for the host program's function-bus library (not the real host): the editing model's
// base types, and the host's own PDU and library part that it hands to the plug-in. See README.md.
using System.Collections.Generic;

namespace Vector.CANoe.FunctionBus.Editing
{
    /// <summary>
    /// A named object of the function-bus model.
    /// </summary>
    public interface IFunctionBusObject : IFBModelObject
    {
        string Name { get; set; }
        string Comment { get; set; }
        long Id { get; set; }
        /// <summary>
        /// The path under which the object is registered and referenced: its name.
        /// </summary>
        string Path { get; }
    }

    /// <summary>
    /// Information that one provider plug-in keeps in a library part.
    /// </summary>
    public interface IProviderSpecificInfo : IFBModelObject
    {
        DefinitionProvider ProviderType { get; set; }
        string Creator { get; }
        ILibraryPart Part { get; set; }
    }

    /// <summary>
    /// A PDU of the host's model, the target of PDU references.
    /// </summary>
    public interface IPDUFEP : IFunctionBusObject
    {
    }

    /// <summary>
    /// A part (file) of a function-bus library.
    /// </summary>
    public interface ILibraryPart
    {
    }

    /// <summary>
    /// A function-bus library.
    /// </summary>
    public interface IFunctionBusLibrary
    {
    }

    /// <summary>
    /// The provider plug-ins that keep their own information in a library.
    /// </summary>
    public enum DefinitionProvider
    {
        CANBindingAPI
    }

    /// <summary>
    /// An ordered list of model objects.
    /// </summary>
    public interface IEditableList<T> : IEnumerable<T>
    {
        uint Size { get; }
        T GetElement(uint index);
        void AddElement(T element);
        void RemoveElement(T element);
    }

    /// <summary>
    /// The host's PDU.
    /// </summary>
    public class Pdu : IPDUFEP
    {
        public string Name { get; set; }
        public string Comment { get; set; }
        public long Id { get; set; }
        public string Path
        {
            get { return Name; }
        }
    }

    /// <summary>
    /// The host's library part.
    /// </summary>
    public class LibraryPart : ILibraryPart
    {
    }
}
