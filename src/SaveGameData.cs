/*
 * One read or write of a save file. The (path) constructor reads, the (path, data) constructor
 * writes. ExecuteSaveGame runs it, on a thread-pool thread; IsWorking stays true until it is done.
 */
public class SaveGameData
{
	public string saveGamePath;
	public byte[] data;
	public IOErrorCode status;
	public SaveGameOperation operation;

	private volatile bool isWorking;

	public SaveGameData(string path)
	{
		saveGamePath = path;
		operation = SaveGameOperation.Read;
		isWorking = true;
	}

	public SaveGameData(string path, byte[] data)
	{
		saveGamePath = path;
		this.data = data;
		operation = SaveGameOperation.Write;
		isWorking = true;
	}

	public bool IsWorking
	{
		get
		{
			return isWorking;
		}
	}

	public static void ExecuteSaveGame(object state)
	{
		SaveGameData saveGameData = (SaveGameData)state;
		try
		{
			if (saveGameData.operation == SaveGameOperation.Read)
				ProgressManager.TryReadBuffer(saveGameData);
			else
				ProgressManager.TryWriteBuffer(saveGameData);
		}
		finally
		{
			saveGameData.isWorking = false;
		}
	}
}
