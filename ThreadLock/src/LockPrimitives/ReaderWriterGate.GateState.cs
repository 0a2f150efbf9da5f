namespace LockPrimitives
{
	// Missing from the first commit: the gate states, written from the code that packs them.
	internal sealed partial class ReaderWriterGate
	{
		// Held in bits 0-2 of the gate value, so every value is below 8; a new gate holds 0, Free.
		private enum GateState
		{
			Free = 0,
			WriterHandoff = 1,
			WriterHeld = 2,
			ReadersHeld = 3,
			ReadersHeldWriterWaiting = 4
		}
	}
}
