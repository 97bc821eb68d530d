/*
 * Banner placement and size enums numbered from 1, so a default zero value matches no member.
 */
using System;
using UnityEngine;

public enum IronSourceBannerPosition
{
    TOP = 1,
    BOTTOM = 2
}

public enum IronSourceBannerSize
{
    BANNER = 1,
    LARGE_BANNER = 2,
    RECTANGLE_BANNER = 3,
    [Obsolete]TABLET_BANNER = 4,
    SMART_BANNER = 5
}
