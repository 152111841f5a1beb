using System;
using System.Runtime.CompilerServices;

namespace Soldetix.Raldalor
{
	/// <summary>
	/// Like RaldalorDisposable but without a finalizer or native cleanup step; only managed cleanup
	/// runs, once.
	/// </summary>
	public abstract class RaldalorQuasiDisposable : IRaldalorDisposable, System.IDisposable
	{
		bool isDisposed;
		EventHandler disposingHandler;

		public event EventHandler Disposing { [MethodImpl(MethodImplOptions.Synchronized)]add { disposingHandler += value; }
											  [MethodImpl(MethodImplOptions.Synchronized)]remove { disposingHandler -= value; } }


		protected RaldalorQuasiDisposable()
		{
			// Empty default constructor (required by the compiler as prolog for subclasses)
		}


		protected virtual void OnDisposing()
		{
			if (disposingHandler != null)
			{
				disposingHandler(this, EventArgs.Empty);
			}
		}


		public void Dispose()
		{
			if (isDisposed)
			{
				return;
			}

			OnDisposing();
			DisposeManaged();

			// Set after cleanup, so a handler or DisposeManaged that throws leaves the object not
			// disposed and Dispose can run again.
			isDisposed = true;
		}

		protected virtual void DisposeManaged()
		{
			// Empty
		}


		public void EnsureNotDisposed()
		{
			if (isDisposed)
			{
				SignalDisposedState();
			}
		}

		public void EnsureNotDisposed(string info)
		{
			if (isDisposed)
			{
				SignalDisposedState(info);
			}
		}


		protected virtual void SignalDisposedState()
		{
			throw new ObjectDisposedException(GetType().FullName);
		}

		protected virtual void SignalDisposedState(string info)
		{
			// A null info is replaced by an empty message.
			throw new ObjectDisposedException(GetType().FullName, (info != null) ? info : string.Empty);
		}
	}
}
