namespace Vector.CANoe.FunctionBus.CANBindingApi.Persistency
{
    /// <summary>
    /// ExtensionMethods for FB Model Objects
    /// </summary>
    internal static class ExtensionMethods
    {
        /// <summary>
        /// Gets the name of the object.
        /// </summary>
        public static string ObjectName(this IFBModelObject obj)
        {
            // This returns the runtime type name, not any name stored on the object, so all
            // objects of one type give the same result.
            return obj.GetType().Name;
        }
    }
}
