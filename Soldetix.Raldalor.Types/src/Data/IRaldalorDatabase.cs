#region ns
using Soldetix.Raldalor.Types;
#endregion

namespace Soldetix.Raldalor.Data
{
    /// <summary>
    /// An abstract database representation.
    /// </summary>
    public interface IRaldalorDatabase
    {
        /// <summary>
        /// Creates a command instance to be used for data manipulation with this database instance.
        /// </summary>
        /// <param name="commandText">The command text.</param>
        /// <returns>A command instance to use to build actual SQL commands.</returns>
        IRaldalorCommand CreateCommand(string commandText);

        /// <summary>
        /// Gets the identity value of the last INSERT operation executed on this database instance.
        /// </summary>
        /// <returns>Generated identity value.</returns>
        RaldalorInt GetIdentity();

        /// <summary>
        /// Opens a new transaction context.
        /// </summary>
        /// <returns>A transaction context object to be used with commands to execute.</returns>
        IRaldalorTransaction OpenTransaction();
    }
}
