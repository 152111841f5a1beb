using System;

namespace Soldetix.Raldalor
{
    /// <summary>
    /// Raldalor objects that require proper disposal must implement this interface for automatic disposal.
    /// </summary>
    public interface IRaldalorDisposable : IDisposable
    {
        /// <summary>
        /// Signals the event that occurs when the object is disposed.
        /// </summary>
        event EventHandler Disposing;
    }
}
