/// <summary>
/// Callback type that receives the integer id of a clicked movie UI button.
/// </summary>
public delegate void OnMovieUIButtonClick(int id);
