/*
 * Base class for the dispose pattern. Dispose raises Disposing, runs managed cleanup and then
 * native cleanup, suppresses finalization and marks the object disposed, while the finalizer runs
 * only native cleanup. Subclasses override the two hooks and guard their entry points with
 * EnsureNotDisposed.
 */
using System;
using System.Runtime.CompilerServices;

namespace Soldetix.Raldalor
{
	public abstract class RaldalorDisposable : IRaldalorDisposable, System.IDisposable
	{
		bool isDisposed;
		EventHandler disposingHandler;

		/// <summary>
		/// Synchronized accessors lock the instance while the handler list changes.
		/// </summary>
		public event EventHandler Disposing { [MethodImpl(MethodImplOptions.Synchronized)]add { disposingHandler += value; }
											  [MethodImpl(MethodImplOptions.Synchronized)]remove { disposingHandler -= value; } }


		protected RaldalorDisposable()
		{
			// Empty default constructor (required by the compiler as prolog for subclasses)
		}


		~RaldalorDisposable()
		{
			// Only native cleanup runs here, because managed fields may already have been
			// finalized.
			this.DisposeNative();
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
			DisposeNative();

			GC.SuppressFinalize(this);
			// The flag is set only after every step succeeds. If a hook throws, the object stays
			// undisposed and a later Dispose runs all steps again.
			isDisposed = true;
		}
		
		public void EnsureNotDisposed()
		{
			if (isDisposed)
			{
				SignalDisposedState();
			}
		}


		protected virtual void SignalDisposedState()
		{
			throw new ObjectDisposedException(GetType().FullName);
		}


		protected virtual void DisposeManaged()
		{
			// Empty
		}


		protected virtual void DisposeNative()
		{
			// Empty
		}
	}
}
