/*
 * Base for client views. It holds the logic tier handed to the constructor, exposes it to
 * subclasses through Logic, and lets outside code run delegates against it through the
 * ILogicExecutor methods.
 */
#region Using directives

using Soldetix.Raldalor;
using CyroRo.Server;
using CyroRo.Server.ChangeLog;

#endregion

namespace CyroRo.App.Views
{
	public class ViewGeneric
		: RaldalorQuasiDisposable, ILogicExecutor
	{
		private ILogicTier logic;

		internal ViewGeneric(ILogicTier logic)
		{
			this.logic = logic;
		}

		protected ILogicTier Logic
		{
			get
			{
				return logic;
			}
		}

		protected override void DisposeManaged()
		{
			// After disposal, Logic returns null and every ExecuteLogic or ExecuteQuery call
			// passes null to the caller's delegate.
			logic = null;
			base.DisposeManaged();
		}

		// From ILogicExecutor

		public void ExecuteLogic(System.Action<ILogicTier> logicProc)
		{
			logicProc.Invoke(logic);
		}

		public IRaldalorErr ExecuteLogic(System.Func<ILogicTier, IRaldalorErr> logicProc)
		{
			return logicProc.Invoke(logic);
		}

		public T ExecuteQuery<T>(System.Func<ILogicTier, T> logicProc)
		{
			return logicProc.Invoke(logic);
		}
	}
}
