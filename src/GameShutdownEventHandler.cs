/// <summary>
/// Parameterless callback type used by the GameShutdown event of IPlatform.
/// </summary>
public delegate void GameShutdownEventHandler();
