/*
 * Declares a figure that adds nothing to BaseFigure's inherited members.
 */
using UnityEngine;

public class ObviviaFigure : BaseFigure
{

}
