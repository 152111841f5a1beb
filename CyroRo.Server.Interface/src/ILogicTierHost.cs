using Soldetix.Raldalor;
using System;

namespace CyroRo.Server
{
    /// <summary>
    /// Owns the lifetime of the logic tier; Logic is meant for use only while IsOpen is true.
    /// </summary>
    public interface ILogicTierHost : IDisposable
    {
        Boolean IsOpen { get; }
        String Name { get; }
        ILogicTier Logic { get; }

        event EventHandler LogicTierOpened;
        event EventHandler LogicTierClosed;

        void Close();
        /// <summary>
        /// Opens the SQL CE database file at the path given and reports failure through IRaldalorErr.
        /// </summary>
        IRaldalorErr Open(String sqlCeDatabasePath);
    }
}
