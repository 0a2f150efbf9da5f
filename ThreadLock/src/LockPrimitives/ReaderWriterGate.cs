#define DEBUG
using System;
using System.Diagnostics;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using MessageSource;
using TrialCheck;

namespace LockPrimitives
{
	internal sealed partial class ReaderWriterGate : IDisposable
	{
		private int state;
		private Semaphore readerSemaphore;
		private Semaphore writerSemaphore;
		private bool disposed;
		private bool heldByWriter;

		// Bits 0-2: gate state.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static GateState GetGateState(int value)
			=> (GateState)(value & 0x7);
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void SetGateState(ref int value, GateState gateState)
			=> value = (value & ~0x7) | (int)gateState;
		// Bits 3-11: active readers.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetActiveReaders(int value)
			=> (value & 0xff8) >> 3;
		/// <summary>
		/// Active readers have 9 bits, so at most 511. One more carries into the waiting-readers
		/// field.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void AddActiveReaders(ref int value, int count)
			=> value += (1 << 3) * count;
		// Bits 12-20: waiting readers.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetWaitingReaders(int value)
			=> (value & 0x1ff000) >> 12;
		/// <summary>
		/// A negative count takes waiters off, as the release paths do.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void AddWaitingReaders(ref int value, int count)
			=> value += (1 << 12) * count;
		// Bits 21-29: waiting writers.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int GetWaitingWriters(int value)
			=> (value & 0x3fe00000) >> 21;
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static void AddWaitingWriters(ref int value, int count)
			=> value += (1 << 21) * count;
		// Any waiting readers or writers.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool HasWaiters(int value)
			=> (value & 0x3ffff000) != 0;

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static string FormatState(int value)
			=> string.Format(
				CultureInfo.InvariantCulture,
				Messages.It4T2pZ3iQ(0),
				GetGateState(value),
				GetActiveReaders(value),
				GetWaitingReaders(value),
				GetWaitingWriters(value));

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override string ToString()
			=> FormatState(state);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public ReaderWriterGate()
		{
			TrialChecker.CheckTrialPeriod();
			state = 0;
			// Both start with no permits, so WaitOne blocks until ReleaseLock hands over a permit.
			readerSemaphore = new Semaphore(0, int.MaxValue);
			writerSemaphore = new Semaphore(0, int.MaxValue);
			disposed = false;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private void Dispose(bool disposing)
		{
			// A second Dispose call does nothing.
			if (!disposed)
			{
				writerSemaphore.Close();
				writerSemaphore = null;
				readerSemaphore.Close();
				readerSemaphore = null;
				disposed = true;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Dispose()
			=> Dispose(true);

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AcquireLock(bool writer)
		{
			// A woken writer tries again and may be queued once more if another thread changed the
			// gate first.
			if (writer)
				// Loop till the writer gets the gate.
				while (EnterOrQueueWriter(ref state))
					writerSemaphore.WaitOne();
			else
				// A woken reader was already counted active by the releasing writer.
				if (EnterOrQueueReader(ref state))
					readerSemaphore.WaitOne();
			// ReleaseLock reads this to pick the writer or the reader exit path.
			heldByWriter = writer;
		}

		// Returns true if the writer was queued and has to wait.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool EnterOrQueueWriter(ref int gate)
		{
			// Each retry starts from the value CompareExchange returned, so a failed attempt needs
			// no fresh read of the gate.
			int observed = gate;
			while (true)
			{
				int expected = observed;
				int updated = expected;
				bool queued = false;
				switch (GetGateState(updated))
				{
					// WriterHandoff means a releasing holder already took this writer off the
					// waiting count, so the woken writer claims the gate without queuing again.
					case GateState.Free:
					case GateState.WriterHandoff:
						SetGateState(ref updated, GateState.WriterHeld);
						break;
					case GateState.WriterHeld:
						AddWaitingWriters(ref updated, 1);
						queued = true;
						break;
					// Marking that a writer waits makes new readers queue, so a steady flow of
					// readers cannot keep the writer out for ever.
					case GateState.ReadersHeld:
					case GateState.ReadersHeldWriterWaiting:
						SetGateState(ref updated, GateState.ReadersHeldWriterWaiting);
						AddWaitingWriters(ref updated, 1);
						queued = true;
						break;
					default:
						Debug.Assert(false, Messages.It4T2pZ3iQ(70));
						break;
				}

				// The new state is only taken if nobody changed the gate meanwhile.
				observed = Interlocked.CompareExchange(ref gate, updated, expected);
				if (observed == expected)
					return queued;
			}
		}

		// Release the lock.
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ReleaseLock()
		{
			int wake;
			if (heldByWriter)
			{
				Debug.Assert(GetGateState(state) == GateState.WriterHeld && GetActiveReaders(state) == 0);
				wake = ExitWriter(ref state);
			}
			else
			{
				Debug.Assert(GetGateState(state) == GateState.ReadersHeld
							 || GetGateState(state) == GateState.ReadersHeldWriterWaiting);
				wake = ExitReader(ref state);
			}

			// -1 hands the gate to one writer, a positive count wakes that many readers.
			if (wake == -1)
				writerSemaphore.Release();
			else if (wake > 0)
				readerSemaphore.Release(wake);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int ExitWriter(ref int gate)
		{
			int observed = gate;
			while (true)
			{
				int expected = observed;
				int updated = expected;
				int wake;
				if (!HasWaiters(updated))
				{
					SetGateState(ref updated, GateState.Free);
					wake = 0;
				}
				else if (GetWaitingWriters(updated) > 0)
				{
					SetGateState(ref updated, GateState.WriterHandoff);
					AddWaitingWriters(ref updated, -1);
					wake = -1;
				}
				else
				{
					// All waiting readers are taken off the count and woken together. They are
					// counted as active here, so each one holds the gate as soon as it wakes.
					wake = GetWaitingReaders(updated);
					Debug.Assert(wake > 0);
					SetGateState(ref updated, GateState.ReadersHeld);
					AddWaitingReaders(ref updated, -wake);
					AddActiveReaders(ref updated, wake);
				}

				observed = Interlocked.CompareExchange(ref gate, updated, expected);
				if (observed == expected)
					return wake;
			}
		}

		// Returns true if the reader was queued and has to wait.
		[MethodImpl(MethodImplOptions.NoInlining)]
		private static bool EnterOrQueueReader(ref int gate)
		{
			int observed = gate;
			while (true)
			{
				int expected = observed;
				int updated = expected;
				bool queued = false;
				switch (GetGateState(updated))
				{
					case GateState.Free:
						SetGateState(ref updated, GateState.ReadersHeld);
						AddActiveReaders(ref updated, 1);
						break;
					case GateState.ReadersHeld:
						AddActiveReaders(ref updated, 1);
						break;
					case GateState.WriterHeld:
					case GateState.ReadersHeldWriterWaiting:
					// Readers also queue during a handoff so they cannot take the gate before the
					// woken writer does.
					case GateState.WriterHandoff:
						AddWaitingReaders(ref updated, 1);
						queued = true;
						break;
					default:
						Debug.Assert(false, Messages.It4T2pZ3iQ(70));
						break;
				}

				// The new state is only taken if nobody changed the gate meanwhile.
				observed = Interlocked.CompareExchange(ref gate, updated, expected);
				if (observed == expected)
					return queued;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static int ExitReader(ref int gate)
		{
			int observed = gate;
			while (true)
			{
				int expected = observed;
				int updated = expected;
				int wake;
				AddActiveReaders(ref updated, -1);
				// Other readers still hold the gate, so nobody is woken.
				if (GetActiveReaders(updated) > 0)
				{
					wake = 0;
				}
				else if (!HasWaiters(updated))
				{
					SetGateState(ref updated, GateState.Free);
					wake = 0;
				}
				else
				{
					// The last reader leaves while a writer waits.
					Debug.Assert(GetWaitingWriters(updated) > 0);
					SetGateState(ref updated, GateState.WriterHandoff);
					AddWaitingWriters(ref updated, -1);
					wake = -1;
				}

				observed = Interlocked.CompareExchange(ref gate, updated, expected);
				if (observed == expected)
					return wake;
			}
		}
	}
}
