/*
 * Four corner constants, implicitly valued zero to three in declaration order.
 */
namespace mset {

  public enum Corner {
    TopLeft,
    TopRight,
    BottomLeft,
    BottomRight,
  }

}
