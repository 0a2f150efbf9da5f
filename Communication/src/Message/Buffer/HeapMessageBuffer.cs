/*
 * Backs a message buffer with one fixed managed byte array, whose length is the capacity. Reads
 * and writes copy bytes at absolute indexes into and out of that array. Array() hands out the same
 * array, so the caller shares its storage.
 */
using System;

namespace Communication.Message.Buffer {
	internal abstract class HeapMessageBuffer : AbstractMessageBuffer {
		protected readonly byte[] array;

		/// <summary>
		/// Makes an empty buffer: reader and writer both start at 0, so a length of 16 gives
		/// capacity 16 and nothing to read.
		/// </summary>
		public HeapMessageBuffer(int length) : this(new byte[length], 0, 0) {
		}
		
		/// <summary>
		/// Wraps an existing array as already written: the writer index is array.Length, so every
		/// byte can be read.
		/// </summary>
		public HeapMessageBuffer(byte[] array) : this(array, 0, array.Length) {
		}

		protected HeapMessageBuffer(byte[] array, int readerIndex, int writerIndex) {
			if (array == null) {
				throw new ArgumentNullException("array");
			}
			this.array = array;
			SetIndex(readerIndex, writerIndex);
		}

		public override int Capacity() {
			return array.Length;
		}

		public override byte GetByte(int index) {
			if (index < 0 || !(index < array.Length)) {
				throw new ArgumentNullException();
			}
			return array[index];
		}

		public override void SetByte(int index, byte b) {
			array[index] = b;
		}

		public override void GetBytes(int index, byte[] dst, int dstIndex, int length) {
			System.Array.Copy(array, index, dst, dstIndex, length);
		}

		public override void SetBytes(int index, byte[] src, int srcIndex, int length) {
			System.Array.Copy(src, srcIndex, array, index, length);
		}

		public override void SetBytes(int index, MessageBuffer src, int srcIndex, int length) {
			// A heap source copies straight from its array; any other buffer is asked to copy into
			// this buffer's array instead.
			if (src is HeapMessageBuffer) {
				SetBytes(index, ((HeapMessageBuffer) src).array, srcIndex, length);
			} else {
				src.GetBytes(srcIndex, array, index, length);
			}
		}

		public override byte[] Array() {
			return array;
		}
	}
}
