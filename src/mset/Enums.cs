/*
 * Enumerations for quality, color-mode and texture-size options.
 */
namespace mset {

  public enum Quality {
    ultra,
    high,
    medium,
    low,
    custom,
  }

  public enum ColorModeLabel {
    LDR,
    HDR,
  }

  public enum ColorMode {
    RGB8,
    RGBM8,
    RGBE8,
  }
  
  public enum TexSize {
    /// <summary>
    /// Values count up from 4, so each equals the base-two exponent of its size: _1024 is 10.
    /// </summary>
    _16 = 4,
    _32,
    _64,
    _128,
    _256,
    _512,
    _1024,
  }

}
