/*
 * Chooses the short or long form of axis and value labels.
 */
namespace OMVISUALLib
{
    public enum MD_LABEL_TYPES
    {
        MD_LABEL_SHORT = 1,
        MD_LABEL_LONG = 2,
    }
}
