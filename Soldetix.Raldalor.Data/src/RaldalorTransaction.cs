namespace Soldetix.Raldalor.Data
{
	/// <summary>
	/// Simple transaction class that can be used to scope a transaction
	/// through out a block of code. It uses the IDisposable pattern to
	/// automatically roll back the transaction at the end of a block of
	/// code.
	/// </summary>
	public sealed class RaldalorTransaction : RaldalorQuasiDisposable, IRaldalorTransaction
	{
		#region RaldalorTransaction
		/// <summary>
		/// The transaction itself lives in the database. This object only scopes it.
		/// </summary>
		private RaldalorDatabase raldalorDatabase;
		private bool rollbackOnDispose;

		internal RaldalorTransaction(RaldalorDatabase raldalorDatabase)
		{
			if (null == raldalorDatabase)
			{
				throw RaldalorAssert.ParameterIsNull("RaldalorTransaction.RaldalorTransaction", "raldalorDatabase");
			}
			this.raldalorDatabase = raldalorDatabase;
			// The default is rollback, so leaving a using block without Commit undoes the changes.
			rollbackOnDispose = true;
		}

		/// <summary>
		/// Disposes the transaction - means any pending database changes are
		/// rolled back, unless Commit() has been called explicitely.
		/// </summary>
		protected override void DisposeManaged()
		{
			if (rollbackOnDispose)
			{
				// If Commit threw, the flag is still set, so a rollback is attempted here too.
				raldalorDatabase.RollbackTransaction();
				// Prevents a second rollback when disposed again.
				rollbackOnDispose = false;
			}
			base.DisposeManaged();
		}

		/// <summary>
		/// Commits any pending database changes.
		/// </summary>
		public void Commit()
		{
			// The flag is cleared only after a successful commit.
			raldalorDatabase.CommitTransaction();
			rollbackOnDispose = false;
		}
		#endregion
	}
}
