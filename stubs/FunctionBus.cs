// Stand-in for the host program's function-bus library (not the real host): the root types and the
// id generator that the plug-in uses. See README.md.
using System.Threading;

namespace Vector.CANoe.FunctionBus
{
    /// <summary>
    /// Any object of the host's function-bus model.
    /// </summary>
    public interface IFBModelObject
    {
    }

    /// <summary>
    /// The outcome of a library operation.
    /// </summary>
    public enum FunctionBusLibraryResult
    {
        OK
    }
}

namespace Vector.CANoe.FunctionBus.ApiImpl
{
    /// <summary>
    /// Hands out object ids, a new one on each call.
    /// </summary>
    public static class IdGenerator
    {
        private static long sLastId;

        /// <summary>
        /// Returns an id that no earlier call returned.
        /// </summary>
        public static long GetNextId()
        {
            return Interlocked.Increment(ref sLastId);
        }
    }
}
