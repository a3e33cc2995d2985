using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Colour held as hue in whole degrees and saturation, lightness and alpha as floats, with
/// conversion from and to Unity Color.
/// </summary>
public class ColorHsl
{
    private int _h;
    // [0,360]
    private float _s; // [0,1]
    private float _l; // [0,1]
    private float _a; // [0,1]

    // Constructors

    /// <summary>
    /// Constructs the classic Color type with the hsl (hue, saturation, lumninance) values.
    /// </summary>
    /// <param name="_h">Is the color position on the rainbow, expressed as an angle [0,360].</param>
    /// <param name="s">[0,1] - Is the percentage of gray of the color [0,1], with 0.0 being the opposite of gray, and 1.0 the normal color.</param>
    /// <param name="l">The color brightness [0,1].</param>
    /// <param name="a">[0,1] - Opacity/Alpha of the color</param>
    public ColorHsl()
    {
        this._h = 0;
        this._s = this._l = 0f;
        this._a = 1f;
    }
    /// <summary>
    /// Constructors store values as given; only the property setters clamp them.
    /// </summary>
    public ColorHsl(int _h, float _s, float _l)
    {
        this._h = _h;
        this._s = _s;
        this._l = _l;
        this._a = 1f;
    }

    public ColorHsl(int _h, float _s, float _l, float _a) : this(_h, _s, _l)
    {
        this._a = _a;
    }

    public ColorHsl(ColorHsl c)
    {
        this._h = c._h;
        this._s = c._s;
        this._l = c._l;
        this._a = c._a;
    }

    public ColorHsl(Color c)
    {
        this._a = c.a;
        // Only the max and min are taken from this array, so the order of its entries does not
        // matter.
        float[] rgbVal = {c.r, c.b, c.g};
        float maxRgb = Mathf.Max(rgbVal);
        float minRgb = Mathf.Min(rgbVal);
        float chroma = maxRgb - minRgb;
        this._l = (maxRgb + minRgb)/2;
        float hue = 0f;
        if (chroma == 0)
        {
            hue = 0f;
        }
        else if (maxRgb == c.r)
        {
            // A negative result here is moved into [0,6) by the check below.
            hue = ((c.g - c.b)/chroma)%6;
        }
        else if (maxRgb == c.g)
        {
            hue = ((c.b - c.r)/chroma) + 2;
        }
        else if (maxRgb == c.b)
        {
            hue = ((c.r - c.g)/chroma) + 4;
        }
        if (hue < 0)
        {
            hue += 6;
        }

        // Hue is truncated to whole degrees; for example 0.999 × 60 gives 59.
        this._h = (int) (60f*hue);
        if (chroma == 0)
        {
            this._s = 0;
        }
        else
        {
            // For pure red (1,0,0): the difference is 1, l is 0.5, so s = 1 / (1 - 0) = 1.
            this._s = (chroma)/(1 - Mathf.Abs((2*_l) - 1));
        }
    }


    // Accessors
    public int h
    {
        get { return this._h; }
        set
        {
            // Each setter clamps its value into its range instead of rejecting it.
            if (value > 360) value = 360;
            if (value < 0) value = 0;
            this._h = value;
        }
    }

    public float s
    {
        get { return this._s; }
        set
        {
            if (value > 1) value = 1;
            if (value < 0) value = 0;
            this._s = value;
        }
    }
    public float l
    {
        get { return this._l; }
        set
        {
            if (value > 1) value = 1;
            if (value < 0) value = 0;
            this._l = value;
        }
    }
    public float a
    {
        get { return this._a; }
        set
        {
            if (value > 1) value = 1;
            if (value < 0) value = 0;
            this._a = value;
        }
    }

    // Methods

    /// <summary>
    /// Returns the classic Color (rgba) object with the same hsl values.
    /// </summary>
    /// <returns> Return the color parse in RGBA</returns>
    public Color getRGBColor()
    {
        float c = _s * (1 - Mathf.Abs(2*_l - 1));
        // A hue of 360 is the same as 0.
        float h1 = (_h % 360)/60f;
        float x = c * (1 - Mathf.Abs(h1 % 2 - 1));
        float r1 = 0, g1 = 0, b1 = 0;
        if (h1 < 1)
        {
            r1 = c;
            g1 = x;
        }
        else if (h1 < 2)
        {
            r1 = x;
            g1 = c;
        }
        else if (h1 < 3)
        {
            g1 = c;
            b1 = x;
        }
        else if (h1 < 4)
        {
            g1 = x;
            b1 = c;
        }
        else if (h1 < 5)
        {
            r1 = x;
            b1 = c;
        }
        else if (h1 < 6)
        {
            r1 = c;
            b1 = x;
        }
        // m lifts all channels so that their average of max and min equals l; for example s=1,
        // l=0.5 gives c=1 and m=0.
        float m = _l - .5f*c;
        float r2 = r1 + m;
        float g2 = g1 + m;
        float b2 = b1 + m;
        return new Color(r2, g2, b2, _a);
    }

    public override string ToString()
    {
        return string.Format("HSL({0:F3}, {1:F3}, {2:F3}, {3:F3})", _h, _s, _l, _a);
    }
}
