/*
 * Lists three function-block kinds: EF, EFB and DFB.
 */
namespace SOCUtility.Constants
{
    public enum FBTypes
    {
        EF,
        EFB,
        DFB
    }
}
