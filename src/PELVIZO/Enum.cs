/*
 * Names the move states; each member carries a lowercase Description text.
 */
using System.ComponentModel;

namespace PELVIZO
{
    public enum EnumMoveType
    {
        [Description("source")] Source,
        [Description("inprogress")] InProgress,
        [Description("complete")] Complete,
        [Description("error")] Error,
    }
}
