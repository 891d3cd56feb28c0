/*
 * Reads primitive values from a stream with BinaryReader's behaviour unchanged.
 */
using System.IO;

public class GameBinaryReader : BinaryReader
{
	public GameBinaryReader(Stream stream) : base(stream)
	{
	}
}
