/// <summary>
/// A figure that adds nothing to BaseFigure and inherits all its behaviour unchanged.
/// </summary>
public class ABBAFigure : BaseFigure
{
}
