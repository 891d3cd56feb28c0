/*
 * Declares a figure type that adds nothing to BaseFigure.
 */
using UnityEngine;

public class LadyGagaFigure : BaseFigure {
}
