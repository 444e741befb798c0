/*
 * Supplies building blocks for a 128-bit digest: a four-word state seeded from the enum values,
 * and bit helpers that rotate and byte-swap 32-bit words. It also defines event-argument types
 * that carry their own copy of the input bytes and, when finished, the fingerprint string.
 */
using System;

namespace GalvaTix.scripts.scores
{
	public enum MD5InitializerConstant : uint
	{
		A = 1732584193,
		B = 4023233417,
		C = 2562383102,
		D = 271733878
	}
	
	public sealed class Digest
	{
		public uint A;
		public uint B;
		public uint C;
		public uint D;

		public Digest()
		{
			A = (uint)MD5InitializerConstant.A;
			B = (uint)MD5InitializerConstant.B;
			C = (uint)MD5InitializerConstant.C;
			D = (uint)MD5InitializerConstant.D;
		}
		
		/// <summary>
		/// Byte-swaps each word before printing it as eight hex digits, giving 32 characters; e.g.
		/// the word 0x11223344 prints as 44332211.
		/// </summary>
		public override string ToString()
		{
			return MD5Helper.ReverseByte(A).ToString("X8") +
                             MD5Helper.ReverseByte(B).ToString("X8") +
                             MD5Helper.ReverseByte(C).ToString("X8") +
                             MD5Helper.ReverseByte(D).ToString("X8");
		}
	}
	
	public sealed class MD5Helper
	{
		private MD5Helper(){}
		
		public static uint RotateLeft (uint uiNumber, ushort shift) {
			// C# masks shift counts to 0..31, so a shift of 0 returns the input unchanged; e.g.
			// RotateLeft(0x80000001, 1) gives 0x00000003.
			return ((uiNumber >> (32 - shift)) | (uiNumber << shift));
		}
		
		public static uint ReverseByte(uint uiNumber) {
			return (((((uiNumber) & 0xff) << 24) | ((uiNumber) >> 24) |((uiNumber) & 0xff0000) >> 8) | (((uiNumber) & 0xff00) <<8));
		}
	}
	
	public class MD5ChangingEventArgs : System.EventArgs
	{
		public readonly byte[] NewData;
		
		public MD5ChangingEventArgs(byte[] data)
		{
			byte[] Chunk = new byte[data.Length];
			for (int i = 0; i<data.Length; i++)
				Chunk[i] = data[i];
			NewData = Chunk;
		}
		
		public MD5ChangingEventArgs(string data)
		{
			// Casting each char to byte keeps only its low 8 bits; e.g. 'A' becomes 65.
			byte[] Chunk = new byte[data.Length];
			for (int i = 0; i<data.Length; i++)
				Chunk[i] = (byte)data[i];		
			NewData = Chunk;
		}
	}
	
	public class MD5ChangedEventArgs : System.EventArgs
	{
		public readonly byte[] NewData;
		public readonly string FingerPrint;
		
		public MD5ChangedEventArgs(byte[] data, string HashedValue)
		{
			byte[] Chunk = new byte[data.Length];
			for (int i = 0; i<data.Length; i++)
				Chunk[i] = data[i];
			NewData = Chunk;
			FingerPrint = HashedValue;
		}
		
		public MD5ChangedEventArgs(string data, string HashedValue)
		{
			byte[] Chunk = new byte[data.Length];
			for (int i = 0; i<data.Length; i++)
				Chunk[i] = (byte)data[i];
			NewData = Chunk;
			FingerPrint = HashedValue;			
		}
	}
}
