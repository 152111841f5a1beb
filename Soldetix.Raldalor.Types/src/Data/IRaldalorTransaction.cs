#region ns
using System;
#endregion

namespace Soldetix.Raldalor.Data
{
    /// <summary>
    /// Represents an abstract transaction context.
    /// </summary>
    public interface IRaldalorTransaction : IDisposable
    {
        /// <summary>
        /// Commits the transaction to the underlaying database.
        /// </summary>
        void Commit();
    }
}
