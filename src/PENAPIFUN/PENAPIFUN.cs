/*
 * Defines pen mode codes and three pen widths; the mode values skip from 7 to 16, 32 and 100.
 */
namespace PENAPIFUN
{
    public enum enPenMode
    {
        enpmGB = 1,
        enpmQB = 2,
        enpmMB = 3,
        enpmHS = 4,
        enpmLB = 5,
        enpmMK = 6,
        enpmFB = 7,
        enpmXP = 16,
        enpmHS1 = 32,
        enpmFillFullScreen = 100
    }

    public enum enPenWidth
    {
        enpwMin = 1,
        enpwMid = 2,
        enpwBig = 3
    }
}
