/*
 * Writes primitive values to a stream with BinaryWriter's behaviour unchanged.
 */
using System.IO;

public class GameBinaryWriter : BinaryWriter
{
	public GameBinaryWriter(Stream stream) : base(stream)
	{
	}
}
