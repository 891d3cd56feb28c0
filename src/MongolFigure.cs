/*
 * Declares a BaseFigure subclass that adds no members or overrides of its own.
 */
using UnityEngine;

public class MongolFigure : BaseFigure {
}
