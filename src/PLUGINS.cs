/*
 * Five named constants, implicitly numbered zero through four in declaration order.
 */
using UnityEngine;

public enum PLUGINS
{
    MAKE_SELECTION,
    BACKGROUND_IMAGE_ACCESS,
    FPS_DISPLAY,
    LIGHT_WITH_LUMINANCE,
    NOTIFICATIONS
}
