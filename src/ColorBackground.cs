/*
 * Inspector attribute that carries a category plus color, spacing and line settings for the field
 * it decorates.
 */
using UnityEngine;

public class ColorBackground : PropertyAttribute
{
    public enum ColorType
    {
        None,
        DebugOnly,
        ModelDependent,
        GUI,
        Susla
    }

    public enum MaterialColor
    {
        None,
        RED,
        PINK,
        PURPLE,
        DEEP_PURPLE,
        INDIGO,
        BLUE,
        LIGHT_BLUE,
        CYAN,
        TEAL,
        GREEN,
        LIGHT_GREEN,
        LIME,
        YELLOW,
        AMBER,
        ORANGE,
        DEEP_ORANGE,
        BROWN,
        GREY,
        BLUE_GREY
    }

    public MaterialColor materialColor;
    public ColorType type;
    public float spaceHeight;
    public float lineHeight;
    public float lineWidth;
    public Color lineColor = Color.red;

    /// <summary>
    /// Only the type is set here; the other public fields are given as named arguments where the
    /// attribute is applied.
    /// </summary>
    public ColorBackground(ColorType _type)
    {
        type = _type;
    }
}
